/*
 * Hosts up to two child windows, left and right, inside one full-screen window, and forwards
 * lifecycle, input and focus calls to whichever of them is not null. The constructor only stores
 * the children; Init sets this window's bounds and initialises them, Open shows everything, and
 * Close closes both and drops every reference. SetLeftIGUI and SetRightGUI swap panels later, and
 * each swap, like Init, links a package panel on one side to the panel on the other. When this
 * window loses focus while the manager's mask flag is set, a darkening overlay covers the screen.
 */
using UnityEngine;

public class FullScreenGUI : IGUI
{
    GuiData gdata;
    IGUI LeftGUI;
    IGUI RightGUI;
    public FullScreenGUI(IGUI leftGUI, IGUI rightGUI)
    {
        LeftGUI = leftGUI;
        RightGUI = rightGUI;
    }
    public void Open()
    {
        gdata.isShow = true;

        if (LeftGUI != null)
        {
            LeftGUI.Open();
        }
        if (RightGUI != null)
        {
            RightGUI.Open();
        }
    }
    public void Close()
    {
        Free();
    }
    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_FullScreenGUI;

        int width = Screen.width;
        int height = Screen.height;
        int x = 0;
        int y = 0;

        // On 4:3 screens the window takes the GUI manager's design size, centred on the screen: a
        // screen 1024 wide with guiWidth 960 gives x = (1024 - 960) / 2 = 32. Otherwise it covers
        // the whole screen from 0,0.
        if (GUIManager.is43Screen)
        {
            width = (int)GUIManager.guiWidth;
            height = (int)GUIManager.guiHeight;
            x = (Screen.width - width) / 2;
            y = (Screen.height - height) / 2;
        }

        gdata.x = x;
        gdata.y = y;
        gdata.width = width;
        gdata.height = height;

        if (LeftGUI != null)
        {
            LeftGUI.Init();
        }
        if (RightGUI != null)
        {
            RightGUI.Init();
        }
        // Runs after both children are initialised, so their GuiData ids can be read.
        SetPackageRelationGUI();
    }

    /// <summary>
    /// After this the children are gone, so calling Init and Open again shows an empty frame until
    /// SetLeftIGUI or SetRightGUI supplies panels.
    /// </summary>
    void Free()
    {
        if (LeftGUI != null)
        {
            LeftGUI.Close();
        }

        if (RightGUI != null)
        {
            RightGUI.Close();
        }

        LeftGUI = null;
        RightGUI = null;
        gdata = null;
        Graphics.FreeFlyIconAndString();
    }

    /// <summary>
    /// Forwarded even while this window is hidden; each child applies its own visibility guard.
    /// </summary>
    public void Action()
    {
        if (LeftGUI != null)
        {
            LeftGUI.Action();
        }

        if (RightGUI != null)
        {
            RightGUI.Action();
        }
    }

    public void Draw()
    {
        if (gdata == null || !gdata.isShow)
            return;
        gdata.OnStatus();
        GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowFullWindow, string.Empty, GUIStyle.none);
        // Called on every drawn frame so this window stays in front of other windows.
        GUI.BringWindowToFront(gdata.id);
    }

    private void ShowFullWindow(int iWindowID)
    {
        // Children draw inside this window's callback, left before right, so the right panel
        // paints over any overlap.
        if (LeftGUI != null)
        {
            LeftGUI.Draw();
        }

        if (RightGUI != null)
        {
            RightGUI.Draw();
        }

        // Fly strings are drawn after both panels so they appear above them.
        Graphics.DrawFlyString();

        if (gdata != null && !gdata.isFocus && Control.guiManager.maskFlag)
        {
            FadeInOut.DrawAlpha(new Rect(0f, 0f, Screen.width, Screen.height), -1f);
        }
    }

    public int CurrentClickButton()
    {
        return 0;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    public void GUIEvent(int eventType)
    {
		Control.guiManager.currentGUIStatusType = eventType;
        // Events are ignored without focus or while the input manager's state is false, though the
        // status type has already been recorded.
        if (!gdata.isFocus || !Control.inputManager.GetState()) return;
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        switch (eventType)
        {
            // Event 0 closes this window by its own id.
            case 0:
                Control.guiManager.CloseGUI(GUIDef.GUI_FullScreenGUI);
                break;
        }
    }

    /// <summary>
    /// Focus is pushed to both children so their own GUIEvent focus checks follow this window.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;

        if (LeftGUI != null)
        {
            LeftGUI.SetFoucs(ok);
        }

        if (RightGUI != null)
        {
            RightGUI.SetFoucs(ok);
        }
    }

    public void SetLeftIGUI(IGUI newGUI)
    {
        // The old panel is closed before the new one is initialised; passing null only removes the
        // current panel.
        if (LeftGUI != null)
        {
            LeftGUI.Close();
            LeftGUI = null;
        }

        LeftGUI = newGUI;
        if (LeftGUI != null)
        {
            // Init comes first because Open and SetFoucs use the GuiData it creates; the package
            // link is refreshed last so it sees the new id.
            LeftGUI.Init();
            LeftGUI.Open();
            LeftGUI.SetFoucs(true);
            SetPackageRelationGUI();
        }
    }

    public void SetRightGUI(IGUI newGUI)
    {
        if (RightGUI != null)
        {
            RightGUI.Close();
            RightGUI = null;
        }

        RightGUI = newGUI;
        if (RightGUI != null)
        {
            RightGUI.Init();
            RightGUI.Open();
            RightGUI.SetFoucs(true);
            SetPackageRelationGUI();
        }
    }

    public IGUI GetLeftGUI()
    {
        return LeftGUI;
    }

    public IGUI GetRightGUI()
    {
        return RightGUI;
    }

    /// <summary>
    /// Returns -1 for no panel or a closed one whose GuiData was cleared; no GUIDef id is negative.
    /// </summary>
    public int GetLeftGUIID()
    {
        if (LeftGUI != null && LeftGUI.GetGUIData() != null)
        {
            return LeftGUI.GetGUIData().id;
        }
        return -1;
    }

    public int GetRightGUIID()
    {
        if (RightGUI != null && RightGUI.GetGUIData() != null)
        {
            return RightGUI.GetGUIData().id;
        }
        return -1;
    }

    private void SetPackageRelationGUI()
    {
        // Links only when a side is the package window; if both are, only the left one is linked,
        // to the right panel.
        if (GetLeftGUIID() != GUIDef.GUI_PackageGUI && GetRightGUIID() != GUIDef.GUI_PackageGUI)
        {
            return;
        }

        if (GetLeftGUIID() == GUIDef.GUI_PackageGUI)
        {
            ((PackageGUI)GetLeftGUI()).SetRelationGUI(RightGUI);
        }
        else if (GetRightGUIID() == GUIDef.GUI_PackageGUI)
        {
            ((PackageGUI)GetRightGUI()).SetRelationGUI(LeftGUI);
        }
    }

    /// <summary>
    /// 获取PackageGUI(优先右侧)
    /// </summary>
    /// <returns></returns>
    public PackageGUI GetPackageGUI()
    {
        if (RightGUI != null && RightGUI.GetGUIData() != null && RightGUI.GetGUIData().id == GUIDef.GUI_PackageGUI)
        {
            return (PackageGUI)RightGUI;
        }

        if (LeftGUI != null && LeftGUI.GetGUIData() != null && LeftGUI.GetGUIData().id == GUIDef.GUI_PackageGUI)
        {
            return (PackageGUI)LeftGUI;
        }

        return null;
    }

    /// <summary>
    /// Left is checked first, so if both sides carry the id the left panel is returned.
    /// </summary>
    public IGUI GetGUIByID(int guiID)
    {
        if (LeftGUI != null && LeftGUI.GetGUIData() != null && LeftGUI.GetGUIData().id == guiID)
        {
            return LeftGUI;
        }

        if (RightGUI != null && RightGUI.GetGUIData() != null && RightGUI.GetGUIData().id == guiID)
        {
            return RightGUI;
        }
        return null;
    }
}
