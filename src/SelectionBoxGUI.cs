/*
 * A modal list picker: it shows a title and a scrollable list of strings, lets the user highlight
 * one, and on confirm passes the index to a callback. The constructor used decides which of the
 * two callback forms is stored. Init builds the layout and the Slide, so it must run before Open,
 * Action or Draw. Action drives the slide, while DrawWindow draws the rows at the slide position,
 * updates m_nCurrSelect and sends the buttons to GUIEvent.
 */
using UnityEngine;
using System;

public class SelectionBoxGUI : IGUI
{
    /// <summary>
    /// The plain form receives only the chosen index.
    /// </summary>
    public delegate void SelectionGUICallBack(int id);

    /// <summary>
    /// The extended form also gets back the id and tip arrays given to the constructor.
    /// </summary>
    public delegate void SelectionGUICallBackEx(int id, int[] id_list, string[] tip_list);	

    private GuiData guiData;
    private GUIResource guiRes;

    private string m_sTitle = string.Empty;

    private SelectionBoxGUI.SelectionGUICallBack m_SelectionCallBackFuc;
    private SelectionBoxGUI.SelectionGUICallBackEx m_SelectionCallBackFucEx;

    private int[] m_aIDList;
    private string[] m_aTipList;
    private Slide slide;
    /// <summary>
    /// -1 means no row has been picked. Confirming while it is -1 closes the box without calling
    /// back.
    /// </summary>
    private int m_nCurrSelect = -1;

    public SelectionBoxGUI(string title, SelectionBoxGUI.SelectionGUICallBack selection_call_back, string[] tip_list)
    {
        m_sTitle = title;
        m_SelectionCallBackFuc = selection_call_back;

        m_aTipList = tip_list;
    }
    public SelectionBoxGUI(string title, SelectionBoxGUI.SelectionGUICallBackEx selection_call_back_EX,  int[] id_list, string[] tip_list)
    {
        m_sTitle = title;
        m_SelectionCallBackFucEx = selection_call_back_EX;

        m_aIDList = id_list;
        m_aTipList = tip_list;
    }

    public void Init()
    {
        guiRes = new GUIResource("SelectionBoxGUI", true, 0, 0);
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_SelectionBoxGUI;

        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        // The box is centered once, using the screen size at Init time.
        guiData.x = (Screen.width - guiData.width) / 2;
        guiData.y = (Screen.height - guiData.height) / 2;		

        // The Slide covers list area rects[8] in screen coordinates and moves one row height,
        // rects[7].height, per step.
        slide = new Slide(new Rect(guiData.x + guiRes.rects[8].x, guiData.y + guiRes.rects[8].y, guiRes.rects[8].width, guiRes.rects[8].height), Control.inputManager, guiRes.rects[7].height, SlideType.UpDown);
    }

    public void Open()
    {
        guiData.isShow = true;
    }

    public void Close()
    {
        guiData.isShow = false;

        // Layout resources are freed, but guiData is kept.
        guiRes.Free();
    }

    public void Action()
    {
        // A null or empty list closes the box from inside Action, so it is never left with nothing
        // to choose.
        if (null == m_aTipList || m_aTipList.Length < 1)
        {
            Control.guiManager.CloseGUI(this);
            return;
        }

        // The list scrolls only while the box has focus.
        slide.Enable = guiData.isFocus;
        slide.Update();
    }

    public void Draw()
    {
        if (guiData != null)
        {
            if (guiData.isShow)
            {
                // GUI.enabled is saved and restored, so an unfocused box draws disabled without
                // disabling GUIs drawn after it.
                bool bIsEnable = GUI.enabled;

                GUI.enabled = guiData.isFocus;

                GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), DrawWindow, string.Empty, GUIStyle.none);
                GUI.BringWindowToFront(guiData.id);

                GUI.enabled = bIsEnable;
            }
        }
    }

    private void DrawWindow(int id)
    {
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);

        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);

        GUI.Label(guiRes.rects[22], m_sTitle, CommonText.str18leftStyles[(int)GUIColor.Yellow]);

        if (null != m_aTipList && m_aTipList.Length > 0)
        {
            GUI.BeginGroup(guiRes.rects[8]);

            // Layout rects are made relative to the group, and the scroll position is added. For
            // example, rects[8].y 50, rects[1].y 60 and CurrSlidePos 0 place the first row
            // background at y 10, and each row adds rects[7].height.
            Vector2 posOffset = new Vector2(-guiRes.rects[8].x, slide.CurrSlidePos - guiRes.rects[8].y);
            for (int i = 0; i < m_aTipList.Length; i++)
            {
                int nIndexColor = (int)GUIColor.WillPurple;

                if (i == m_nCurrSelect)
                {
                    nIndexColor = (int)GUIColor.White;
                    GUI.DrawTexture(OffsetRect(guiRes.rects[1], posOffset), guiRes.images[1]);
                }
                else
                {
                    GUI.DrawTexture(OffsetRect(guiRes.rects[1], posOffset), guiRes.images[2]);
                }

                GUI.Label(OffsetRect(guiRes.rects[3], posOffset), m_aTipList[i], CommonText.str18leftStyles[nIndexColor]);

                // Row buttons exist only while the box has focus.
                if (guiData.isFocus && GUI.Button(OffsetRect(guiRes.rects[7], posOffset), string.Empty, CommonStyle.rectEmptyButtonStyle))
                {
                    m_nCurrSelect = i;
                }

                posOffset.y += guiRes.rects[7].height;
            }

            // The content height is set while drawing. For example, 5 tips with 40-unit rows give
            // 200.
            slide.MaxLength = m_aTipList.Length * guiRes.rects[7].height;

            slide.DrawSlideBar(new Rect(guiRes.rects[8].width - 10 * Utils.scaleX, 0, 10 * Utils.scaleX, guiRes.rects[8].height), null);

            GUI.EndGroup();
        }

        if (GUI.Button(guiRes.rects[52], "取消", CommonStyle.buttonStyle2))
        {
            GUIEvent((int)ButtonEvent.BTN_QUIT);
            return;
        }

        if (GUI.Button(guiRes.rects[5], "确定", CommonStyle.buttonGreenStyle2))
        {
            GUIEvent((int)ButtonEvent.BTN_CONFIM);
            return;
        }

        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((int)ButtonEvent.BTN_QUIT);
            return;
        }
    }

    private Rect OffsetRect(Rect rect, Vector2 pos)
    {
        Rect rectTemp = new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
        return rectTemp;
    }

    public int CurrentClickButton()
    {
        return -1;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }

    public GuiData GetGUIData()
    {
        return guiData;
    }

    public void GUIEvent(int eventType)
    {		
        Control.guiManager.currentGUIStatusType = eventType;
        // The status type is recorded even when the event is then ignored for lack of focus or
        // input.
        if (!guiData.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        switch(eventType)
        {
            case (int)ButtonEvent.BTN_QUIT:
                Control.guiManager.CloseGUI(this);
                break;
            case (int)ButtonEvent.BTN_CONFIM:
                // Only an in-range pick calls back, using the plain callback if set and otherwise
                // the extended one. The box closes either way.
                if (m_nCurrSelect > -1 && m_nCurrSelect < m_aTipList.Length)
                {
                    if (m_SelectionCallBackFuc!=null)
                    {
                        m_SelectionCallBackFuc(m_nCurrSelect);
                    }
                    else if (m_SelectionCallBackFucEx != null)
                    {
                        m_SelectionCallBackFucEx(m_nCurrSelect, m_aIDList, m_aTipList);
                    }
                }
                Control.guiManager.CloseGUI(this);
                break;
        }
    }

    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }
}
