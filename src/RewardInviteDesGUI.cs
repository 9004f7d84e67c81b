/*
 * Shows a fixed help panel, centred on screen, that explains the invite-code rules using
 * hard-coded Chinese text and textures picked by index from the "RewardInviteDesGUI" layout
 * resource. Init builds the GuiData and loads the resource, and Open only makes the panel visible.
 * While it is visible, Draw renders an IMGUI window whose contents come from ShowWindow. The close
 * button sends its click through GUIEvent, which asks the GUI manager to close this panel by its
 * id. Close frees the resource and drops gdata, and that stops Draw.
 */
using UnityEngine;
using System;

//邀请
public class RewardInviteDesGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;

    //帮助界面
    public RewardInviteDesGUI()
        : base()
    {
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_RewardInviteDesGUI;
        guiRes = new GUIResource(@"RewardInviteDesGUI", true, -1, -1);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        // Centres the panel, e.g. a 1280-wide screen and a 600-wide layout give x = (1280 - 600) /
        // 2 = 340.
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;
    }

    private void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        // Once gdata is null, Draw renders nothing, so Init must run again before Open, GUIEvent
        // or SetFoucs can be used.
        gdata = null;
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        Free();
    }

    public void Action()
    {
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow == true)
        {
            // The empty title and GUIStyle.none mean the window draws no frame of its own;
            // everything visible comes from ShowWindow.
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowWindow, string.Empty, GUIStyle.none);
            // This is called every frame the panel is shown, so the help panel stays above other
            // IMGUI windows.
            GUI.BringWindowToFront(gdata.id);
        }
    }

    private void ShowWindow(int id)
    {
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);
        GUI.DrawTexture(guiRes.rects[42], guiRes.images[42]);
        GUI.Label(guiRes.rects[43], "说明", CommonText.str18middleStyles[0]);
        GUI.DrawTexture(guiRes.rects[44], guiRes.images[44]);
        // Rect 45 reuses texture 44 rather than a texture of its own.
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[44]);
        GUI.DrawTexture(guiRes.rects[111], guiRes.images[111]);
        GUI.DrawTexture(guiRes.rects[112], guiRes.images[112]);
        GUI.DrawTexture(guiRes.rects[113], guiRes.images[113]);
        GUI.DrawTexture(guiRes.rects[115], guiRes.images[115]);

        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[117], guiRes.images[117]);
        GUI.DrawTexture(guiRes.rects[118], guiRes.images[118]);
        GUI.DrawTexture(guiRes.rects[114], guiRes.images[114]);

        GUI.Label(guiRes.rects[1], "邀请好友一起玩，双方均可获得奖励！", CommonText.str22middleStyles[10]);
        GUI.Label(guiRes.rects[2], "1）输入他人的邀请码，可立刻获得一份奖励！（仅限一次）", CommonText.str18leftStyles[8]);
        GUI.Label(guiRes.rects[3], "2）邀请好友进入游戏，并让其输入【我的邀请码】；", CommonText.str18leftStyles[8]);
        GUI.Label(guiRes.rects[4], "3）当好友升至一定等级时，你就能领取丰厚的奖励啦！", CommonText.str18leftStyles[8]);
        GUI.Label(guiRes.rects[8], "4）奖励的物品将变为已绑定状态；", CommonText.str18leftStyles[8]);
        GUI.Label(guiRes.rects[5], "5）我的邀请码不能被同一个角色重复使用；", CommonText.str18leftStyles[8]);
        GUI.Label(guiRes.rects[6], "6）我的邀请码不能被我同账号下的角色使用；", CommonText.str18leftStyles[8]);
        GUI.Label(guiRes.rects[7], "7）暂不支持跨服使用邀请码。", CommonText.str18leftStyles[8]); 

        //关闭按钮
        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            // The click is routed through GUIEvent so that the focus and input checks there decide
            // whether the panel really closes.
            GUIEvent(GUIEventType.CLOSE_WINDOW);
        }
    }

    public void GUIEvent(int eventType)
    {
        // The status type is recorded even when the checks below reject the event.
        Control.guiManager.currentGUIStatusType = eventType;
        // The event acts only while this panel has focus and the input manager's state is true;
        // otherwise the click just updates the status type.
        if (gdata.isFocus && Control.inputManager.GetState())
        {
            Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
            switch (eventType)
            {
                case GUIEventType.CLOSE_WINDOW:
                    Control.guiManager.CloseGUI(GUIDef.GUI_RewardInviteDesGUI);
                    break;
            }
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }

    public int CurrentClickButton()
    { return 0; }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }

    public GuiData GetGUIData()
    {
        return gdata;
    }
}
