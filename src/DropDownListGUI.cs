/*
 * Shows a popup list of menu strings at a position the caller gives, with each row coloured by an
 * index into the shared middle-aligned text styles. Init must run first to build the layout and
 * slider. Action scrolls while focused and closes the list on any press outside its window.
 * Clicking a row stores its index and GUIEvent hands it to the auction main GUI, then closes the
 * list.
 */
using UnityEngine;

public class DropDownListGUI : IGUI {

    private GUIResource guiRes = null;
    private GuiData gdata = null;

    private int startPositionX;
    private int startPositionY;

    private string[] strMenus;
    private int[] iMenusColor;

    private int iPerPix;

    private SliderControl sliderControl;
    private float sliderY;

    private int selectIndex;
    
    private Rect rectWindow;


    //参数menus菜单数量，用x,y开启位置
    public DropDownListGUI(int x ,int y ,string[] menus)
    {
        startPositionX = x;
        startPositionY = y;
        strMenus = menus;
        // Every row defaults to colour style 2.
        iMenusColor = new int[menus.Length];
        for (int i = 0 ; i < iMenusColor.Length ; i++)
        {
            iMenusColor[i] = 2;
        }
    }

    public DropDownListGUI(int x , int y , string[] menus , int[] menusColor)
    {
        startPositionX = x;
        startPositionY = y;
        strMenus = menus;
        // The colour array is taken as given and indexed once per menu row, so it must be at least
        // as long as the menus.
        iMenusColor = menusColor;
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        Free();
    }

    public void Init()
    {
        //数据赋值
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_DropDownListGUI;

        guiRes = new GUIResource("DropDownListGUI", true, -1, -1);
        //坐标，宽，高
        gdata.x = startPositionX;
        gdata.y = startPositionY;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        // Action tests presses against this rectangle to close the list when the user clicks
        // outside it.
        rectWindow = new Rect(gdata.x, gdata.y, gdata.width, gdata.height);

        // Row height; content height is the row count times this value.
        iPerPix = (int)guiRes.rects[30].height;

        
        // The slider gets screen coordinates: window origin plus the list area, rect 16.
        sliderControl = new SliderControl(new Rect(gdata.x + guiRes.rects[16].x,
                            gdata.y + guiRes.rects[16].y, guiRes.rects[16].width, guiRes.rects[16].height),
                            Control.inputManager);
    }

    //释放数据
    public void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;

        // sliderControl is used without a check, so Free expects Init to have run.
        sliderControl.Free();
        sliderControl = null;
    }

    public void Action()
    {
        if (gdata.isFocus && gdata.isShow)
        {
            // The content height is menus times row height: 6 menus at 30 pixels give 180.
            sliderY = sliderControl.SliderUpDown(strMenus.Length * iPerPix, iPerPix, true);
        }

        // The outside-press check runs whether or not the list has focus.
        Vector2 tempPoint = Control.inputManager.GetTruePosition();
        if (Control.inputManager.GetMouseButtonDown(0))
        {
            if (!rectWindow.Contains(tempPoint))
            {
				GUIEvent((int)DropDownListStatue.CLOSE_THIS);
				return;
            }
        }
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowListWindow, string.Empty);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    private void ShowListWindow(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[61], guiRes.images[61]);
        GUI.DrawTexture(guiRes.rects[111], guiRes.images[111]);
        GUI.DrawTexture(guiRes.rects[112], guiRes.images[112]);
        GUI.DrawTexture(guiRes.rects[113], guiRes.images[113]);
        GUI.DrawTexture(guiRes.rects[114], guiRes.images[114]);
        GUI.DrawTexture(guiRes.rects[115], guiRes.images[115]);
        GUI.DrawTexture(guiRes.rects[62], guiRes.images[62]);
        GUI.DrawTexture(guiRes.rects[117], guiRes.images[117]);
        GUI.DrawTexture(guiRes.rects[118], guiRes.images[118]);

		GUI.BeginGroup(guiRes.rects[16]);
        // The inner group moves by sliderY, which scrolls the rows inside the clipped rect 16.
        GUI.BeginGroup(new Rect(0, sliderY, guiRes.rects[16].width, strMenus.Length * iPerPix));
        for (int i = 0; i < strMenus.Length; i++)
        {
            // Rows are spaced by the rect 30 height, the same value as iPerPix, so drawing agrees
            // with the slider's content height.
            float tempJ = i * guiRes.rects[30].height;
            GUI.DrawTexture(new Rect(0, tempJ, guiRes.rects[1].width, guiRes.rects[1].height), guiRes.images[1]);
            GUI.Label(new Rect(0, tempJ, guiRes.rects[1].width, guiRes.rects[1].height), strMenus[i], CommonText.str18middleStyles[(int)(iMenusColor[i])]);

            if (GUI.Button(new Rect(0, tempJ, guiRes.rects[1].width, guiRes.rects[1].height), string.Empty, CommonStyle.rectEmptyButtonStyle))
            {
                // A row counts as selected only when the slider reports IsClick.
                if (sliderControl.IsClick)
                {
                    selectIndex = i;
                    GUIEvent((int)DropDownListStatue.LEFT_MOUSE_BUTTON_CLICK);
					// Returning at once, after closing both groups, skips drawing the remaining rows
					// for this frame, since the list has just been closed.
					GUI.EndGroup();
					GUI.EndGroup();
					return;
                }
            }
        }
        GUI.EndGroup();
		if(sliderControl != null)
		{
			sliderControl.DrawFlashingArrow(false);
		}
        GUI.EndGroup();
        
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
        if (!gdata.isFocus || !Control.inputManager.GetState()) return;
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        if (eventType == (int)DropDownListStatue.LEFT_MOUSE_BUTTON_CLICK)
        {
            // The selection is passed on only when the auction main GUI is found; the list is
            // closed only in that case.
            AuctionMainGUI gui = (AuctionMainGUI)(Control.guiManager.FindGUI(GUIDef.GUI_AuctionMainGUI));
            if (gui != null)
            {
                gui.SetDropDownListSelect(selectIndex);
                Control.guiManager.CloseGUI(GUIDef.GUI_DropDownListGUI);
            }
        }
        else if (eventType == (int)DropDownListStatue.CLOSE_THIS)
        {
            Control.guiManager.CloseGUI(GUIDef.GUI_DropDownListGUI);
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
        sliderControl.SetFoucs(ok);
    }
}
