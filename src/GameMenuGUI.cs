/*
 * Shows a vertical list of buttons next to an optional related GUI and turns a click into a
 * GameMenuItem.Call. The constructor clamps y so the list fits on screen. Init builds the GuiData
 * and must run before Open, Draw, SetFoucs or SetGUIDataY. Each frame, Draw moves the menu to the
 * right edge of the related GUI. Init, Open, Close, Action and focus changes are also passed on to
 * the related GUI.
 */
using System;
using UnityEngine;


using Object = UnityEngine.Object;

/// <summary>
/// 菜单。
/// </summary>
public class GameMenuGUI : IGUI
{
    GuiData gdata = null;

    IMenuItem menuItem = null;

    IGUI gui = null;
    //菜单子项。
    string[] itemName;

    /// <summary>
    /// Parallel to itemName: each entry is the code sent when that button is clicked. A code of -1
    /// disables the button, and any other negative code is passed as its absolute value without
    /// closing the menu.
    /// </summary>
    int [] types;

    //菜单坐标。
    int x;

    int y;


    //菜单深度。
    int depth;
    int index;
    
    /// <summary>
    /// Example at scale 1: each button is 38 high with 4 between buttons, so three items need
    /// 3*42-4 = 122 pixels.
    /// </summary>
    int MENU_WIDTH = (int)(110 * Utils.scaleX);
    int MENU_HEIGHT = (int)(38 * Utils.scaleX);
    int MENU_SPACE = (int)(4 * Utils.scaleY);

    bool isclick = false;


    public GameMenuGUI(IGUI gui,int x = 0, int y = 0, string[] items = null, int[] types = null )
    {
        menuItem = new GameMenuItem();
        this.gui = gui;
        this.itemName = items;
        this.types = types;
        this.x = x;
        this.y = y;
        if (itemName != null)
        {
            // Example: y 400 with three items on a 480-high screen would end at 522, so y becomes
            // 480-126-4 = 350.
            this.y = (y + itemName.Length * (MENU_HEIGHT + MENU_SPACE) - MENU_SPACE > Screen.height ? Screen.height - itemName.Length * (MENU_HEIGHT + MENU_SPACE) - MENU_SPACE : y);
        }
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.x = x;
        gdata.y = y;
        gdata.width = MENU_WIDTH;
        gdata.height = 0;//菜单高度跟数量有关系。
      

        if (itemName != null)
            gdata.height = itemName.Length * (MENU_HEIGHT + MENU_SPACE) - MENU_SPACE;

        gdata.id = GUIDef.GUI_GameMenuGUI;

        if (gui != null)
        {
            gui.Init();
        }
    }

    public void Open()
    {
        if (gdata != null)
        {
            gdata.isShow = true;

            if (gui != null)
            {
                gui.Open();
            }
        }
    }

    public void Close()
    {
        if (gui != null)
        {
            gui.Close();
        }
        types = null;
        itemName = null;
        menuItem = null;
        gdata = null;
    }

    public void Action()
    {
        if (gui != null)
        {
            gui.Action();
        }
    }
    public void Draw()
    {
        if (gdata != null && gdata.isShow == true)
        {
            if (gui != null)
            {
                // While this menu lacks focus, the related GUI is drawn disabled.
                GUI.enabled = gdata.isFocus;
                gui.Draw();
                GUI.enabled = true;
                gdata.x = gui.GetGUIData().x + gui.GetGUIData().width;
            }

            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), MenuWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    void MenuWindow(int windowID)
    {
        // index and isclick are reset on every pass, so GUIEvent acts only on a click from the
        // current pass.
        isclick = false;
        index = -1;
        if (itemName == null) return;
        int w = 0;
        for (int i = 0; i < itemName.Length; i++)
        {
            if (types[i] == -1 || !gdata.isFocus)
                GUI.enabled = false;
            else
                GUI.enabled = true;

            // On a click the loop returns at once, so the buttons after it are not drawn in that
            // pass.
            if (GUI.Button(new Rect(0, w, MENU_WIDTH, MENU_HEIGHT), itemName[i], CommonStyle.selectionGridStyle2))
            {
                isclick = true;
                index = types[i];
                // Passes the button's position, not its code, so both filters compare positions.
                // The code travels separately in index.
                GUIEvent(i);
                return;
            }
            GUI.enabled = true;
            w += MENU_HEIGHT + MENU_SPACE;
        }

    }

    public IGUI GetRelationGUI()
    {
        return gui;
    }


    public int CurrentClickButton()
    {
        return 0;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    { }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    public void GUIEvent(int eventType)
    {
        // Both filters use -1 to mean no filter; any other value lets only that one event through.
        if (gdata.filterEvent != -1 && gdata.filterEvent != eventType)
            return;
        if (Control.guiManager.currentGUIFilterEventType != -1 && eventType != Control.guiManager.currentGUIFilterEventType)
            return;
        Control.guiManager.currentGUIStatusType = eventType;
        if (isclick)
        {
            if (menuItem != null)
            {
                // Example: code -302 calls Call(302) and leaves the menu open, while code 302
                // calls Call(302) and then closes the menu.
                menuItem.Call(index < 0 ? -index : index);
            }    
            if (index >= 0)
                Control.guiManager.CloseGUI(gdata.id);
        }
    }

    /// <summary>
    /// 设置焦点。
    /// </summary>
    /// <param name="ok"></param>
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
        if (gui != null)
        {
            gui.SetFoucs(ok);
        }
    }

    public void SetGUIDataY(float y)
    { 
        gdata.y = (int)y;
    }

    public void UpdateMenu(string[] items, int[] types)
    {
        this.itemName = items;
        this.types = types;

        if (itemName != null)
        {
            // Only gdata.height is updated here. The clamped value goes into the y field, which
            // Init copies into gdata.y.
            gdata.height = itemName.Length * (MENU_HEIGHT + MENU_SPACE) - MENU_SPACE;
            y = (y + itemName.Length * (MENU_HEIGHT + MENU_SPACE) - MENU_SPACE > Screen.height ? Screen.height - itemName.Length * (MENU_HEIGHT + MENU_SPACE) - MENU_SPACE : y);
        }

    }
}
