using System;
using UnityEngine;

/// <summary>
/// Settings-free panel that lists the device's hardware and graphics capabilities read from Unity's
/// SystemInfo, with one button back to login.
/// </summary>
public class SystemInformationGUI : IGUI
{
    //---资源变量---
    private GuiData gdata;
    public SystemInformationGUI()
    {
        this.Start();
    }

    void Start()
    {
        gdata = new GuiData();
        gdata.isShow = false;

        // Centres an 800x480 window using the screen size at construction time; a later resolution
        // change does not move it. On a 1280x720 screen x = 240 and y = 120.
        gdata.x = (Screen.width - 800) / 2;
        gdata.y = (Screen.height - 480) / 2;
        gdata.width = 800;
        gdata.height = 480;
        // The id is stored in gdata, but the window is drawn with id 0 in OnGUI, not with this
        // value.
        gdata.id = GUIDef.GUI_SystemInformationGUI;
    }

    void Update()
    {
    }
    
    /// <summary>
    /// 函数名：OnGUI()
    /// 功能：显示窗口
    /// </summary>
    void OnGUI()
    {
        if (gdata.isShow)
        {
            // Drawn only while isShow is true, so Open(false), Close() or the return button hides
            // it from the next Draw call on.
            GUI.Window(0, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), DoMyWindow, "系统信息");
        }
    }
    public void Open(bool _isopen)
    {
        gdata.isShow = _isopen;
    }

    /// <summary>
    /// 函数名：DoMyWindow(int windowID)
    /// 功能：显示窗口
    /// 参数：窗口ID
    /// </summary>
    void DoMyWindow(int windowID)
    {
        // The return button is laid out first and anchored 100px from the window's right edge at
        // y=420, which leaves room for the 15 info rows above it.
        if (GUI.Button(new Rect(gdata.width - 100, 420, 100f, 40f), string.Empty, CommonStyle.returnButtonStyle2))
        {
            // The status type is set before the login panel opens, and this panel hides itself
            // first so both are never shown together.
            Control.guiManager.currentGUIStatusType = 1;
            gdata.isShow = false;
            Control.guiManager.OpenGUI(new UserLoginGUI());//创建账号登陆界面
        }
        // Each row is 25px high starting at y=30, so row n sits at 30 + 25*n. Row 14, the last,
        // ends at 30 + 350 + 25 = 405, just above the button at 420.
        GUI.Label(new Rect(50, 30, gdata.width - 50, 25f), "内存(systemMemorySize)：" + SystemInfo.systemMemorySize + "MB", CommonText.SystemInfoStyle);
        GUI.Label(new Rect(50, 30 + 25, gdata.width - 50, 25f), "显存(graphicsMemorySize)：" + SystemInfo.graphicsMemorySize + "MB", CommonText.SystemInfoStyle);
        GUI.Label(new Rect(50, 30 + 25 * 2, gdata.width - 50, 25f), "显卡着色能力(graphicsShaderLevel)：" + SystemInfo.graphicsShaderLevel, CommonText.SystemInfoStyle);
        GUI.Label(new Rect(50, 30 + 25 * 3, gdata.width - 50, 25f), "像素填充速率(graphicsPixelFillrate)/s：" + SystemInfo.graphicsPixelFillrate, CommonText.SystemInfoStyle);
        GUI.Label(new Rect(50, 30 + 25 * 4, gdata.width - 50, 25f), "支持阴影(supportsShadows)：" + SystemInfo.supportsShadows, CommonText.SystemInfoStyle);
        GUI.Label(new Rect(50, 30 + 25 * 5, gdata.width - 50, 25f), "支持纹理(supportsRenderTextures)：" + SystemInfo.supportsRenderTextures, CommonText.SystemInfoStyle);
        GUI.Label(new Rect(50, 30 + 25 * 6, gdata.width - 50, 25f), "支持图形效应(supportsImageEffects)：" + SystemInfo.supportsImageEffects, CommonText.SystemInfoStyle);
        GUI.Label(new Rect(50, 30 + 25 * 7, gdata.width - 50, 25f), "CPU处理器数(processorCount)：" + SystemInfo.processorCount, CommonText.SystemInfoStyle);
        GUI.Label(new Rect(50, 30 + 25 * 8, gdata.width - 50, 25f), "机器配置(processorType)：" + SystemInfo.processorType, CommonText.SystemInfoStyle);
        GUI.Label(new Rect(50, 30 + 25 * 9, gdata.width - 50, 25f), "操作系统(operatingSystem)：" + SystemInfo.operatingSystem, CommonText.SystemInfoStyle);
        GUI.Label(new Rect(50, 30 + 25 * 10, gdata.width - 50, 25f), "图形设备（显卡）名称(graphicsDeviceName)：" + SystemInfo.graphicsDeviceName, CommonText.SystemInfoStyle);
        GUI.Label(new Rect(50, 30 + 25 * 11, gdata.width - 50, 25f), "图形设备（显卡）ID(graphicsDeviceID)：" + SystemInfo.graphicsDeviceID, CommonText.SystemInfoStyle);
        GUI.Label(new Rect(50, 30 + 25 * 12, gdata.width - 50, 25f), "图形设备（显卡）提供商(graphicsDeviceVendor)：" + SystemInfo.graphicsDeviceVendor, CommonText.SystemInfoStyle);
        GUI.Label(new Rect(50, 30 + 25 * 13, gdata.width - 50, 25f), "图形设备（显卡）提供商ID(graphicsDeviceVendorID)：" + SystemInfo.graphicsDeviceVendorID, CommonText.SystemInfoStyle);
        GUI.Label(new Rect(50, 30 + 25 * 14, gdata.width - 50, 25f), "支持图形版本(graphicsDeviceVersion)：" + SystemInfo.graphicsDeviceVersion, CommonText.SystemInfoStyle);
    }

    #region IGUI 成员

    public void Init()
    {
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        gdata.isShow = false;
    }

    public void Action()
    {
        this.Update();
    }

    public void Draw()
    {
        this.OnGUI();
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    public int CurrentClickButton()
    {
        return -1;
    }

    /// <summary>
    /// Only records the status type in the GUI manager; this panel reacts to no events, so the
    /// focus check has no effect.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus) {
            return;
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }


    #endregion
}
