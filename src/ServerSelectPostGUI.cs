/*
 * Shows the system announcement in a window centred on the screen, with a close button. Init sizes
 * and centres the window from its layout resource and rewrites the shared announcement text in
 * MessageHandler.serverList. ShowWindow then reads that text every frame as a single label. The
 * close button goes through GUIEvent, which asks the GUI manager to close this window; Close frees
 * the resource and nulls gdata so Draw stops.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerSelectPostGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;
    private List<string> listPostContents;
    public ServerSelectPostGUI()
    {
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_ServerSelectPostGUI;
        guiRes = new GUIResource("ServerSelectPostGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        // Centred using the screen size at Init time, so the position is not updated if the screen
        // size changes later.
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;
        // Rewrites the shared announcement in place, turning each '|' into a blank-line break.
        if (MessageHandler.serverList.ServerAnnouncement.Length > 0)
        {
            listPostContents = new List<string>();
            string[] ss = MessageHandler.serverList.ServerAnnouncement.Split('|');
            // Only a text that still holds a '|': once rewritten it has none, so a later Init keeps it.
            if(ss.Length>1)
            {
                MessageHandler.serverList.ServerAnnouncement = string.Empty;
                for(int i =0; i< ss.Length;i++)
                {
                    // Every piece, the last one included, gets two newlines appended: "A|B"
                    // becomes "A\n\nB\n\n".
                    MessageHandler.serverList.ServerAnnouncement += ss[i] + "\n\n";
                }
            }
        }
    }

    private void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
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
        if (gdata != null && gdata.isShow)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }
    private void ShowWindow(int id)
    {
        GUI.DrawTexture(guiRes.rects[0x11], guiRes.images[0x11]);
        GUI.DrawTexture(guiRes.rects[0x2A], guiRes.images[0x2A]);
        GUI.Label(guiRes.rects[0x2B], "系统公告", CommonText.str18middleStyles[0]);
        GUI.DrawTexture(guiRes.rects[0x2C], guiRes.images[0x2C]);
        GUI.DrawTexture(guiRes.rects[0x2D], guiRes.images[0x2C]);
        GUI.DrawTexture(guiRes.rects[0x01], guiRes.images[0x2A]);
        GUI.DrawTexture(guiRes.rects[0x6F], guiRes.images[0x6F]);
        GUI.DrawTexture(guiRes.rects[0x70], guiRes.images[0x70]);
        GUI.DrawTexture(guiRes.rects[0x71], guiRes.images[0x71]);
        GUI.DrawTexture(guiRes.rects[0x73], guiRes.images[0x73]);
        GUI.DrawTexture(guiRes.rects[0x27], guiRes.images[0x27]);
        GUI.DrawTexture(guiRes.rects[0x75], guiRes.images[0x75]);
        GUI.DrawTexture(guiRes.rects[0x76], guiRes.images[0x76]);
        GUI.DrawTexture(guiRes.rects[0x72], guiRes.images[0x72]);
        // The label reads the shared string every frame, so it shows whatever Init left there.
        GUI.Label(guiRes.rects[0x28], MessageHandler.serverList.ServerAnnouncement, CommonText.str18upperleftStyles[8]);
        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((int)SERVERSELECTPOST_BUTTON.QUIT_BUTTON);
        }
    }
    public void GUIEvent(int eventType)
    {
        // Recorded before the focus and input checks, so even an ignored click sets the status.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        Control.audioManager.PlayUISound("ui/sg_yx_dianji");

        // Event 0 closes this window by its id through the GUI manager; any other value only plays
        // the click sound.
        if (eventType == 0)
        {
            Control.guiManager.CloseGUI(GUIDef.GUI_ServerSelectPostGUI);
        }
    }
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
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
}
