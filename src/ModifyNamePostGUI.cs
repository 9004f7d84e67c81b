/*
 * Shows a scrollable board of name-change records from PlayerManager.lModifyNameRecord, with three
 * inputs for asking for a new role, zhandui or juntuan name. Init creates the GuiData, loads the
 * layout into guiRes and builds the SliderControl over the list area rects[11]. Close releases
 * guiRes and drops gdata and sliderControl. Each focused frame, Action turns the record count into
 * fTotalHeight and a scroll offset fSliderY, which ShowWindow reads to place rows. Buttons go
 * through GUIEvent, which closes the window, asks for the record list, or checks the inputs and
 * opens a confirmation QuestionGUI.
 */
using UnityEngine;

public class ModifyNamePostGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;
    /// <summary>
    /// Per-field results of Utils.CheckRoleName. They are recomputed only when GUIEvent handles the
    /// confirm button and are not read while drawing.
    /// </summary>
    private bool isUserNameTrue = false;
    private bool isZhanDuiTrue = false;
    private bool isJunTuanTrue = false;

    /// <summary>
    /// Text typed into the three inputs, each capped at 12 characters by its TextArea. An empty
    /// string means the field is unused, which is how GUIEvent counts how many names were entered.
    /// </summary>
    private string userName = string.Empty;
    private string zhanduiName = string.Empty;
    private string juntuanName = string.Empty;

    private SliderControl sliderControl;
    /// <summary>
    /// Vertical offset of the scrolled record group, produced by sliderControl in Action from
    /// fTotalHeight.
    /// </summary>
    private float fSliderY;
    /// <summary>
    /// Combined height of all record rows. It is only recalculated while the list has entries, so
    /// with an empty or missing list it keeps its previous value.
    /// </summary>
    private float fTotalHeight;

    public ModifyNamePostGUI()
    {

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
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_ModifyNamePostGUI;
        guiRes = new GUIResource("ModifyNamePostGUI", true, -1, -1);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        // Centres the window on screen; for example, a 600-wide window on a 1280-wide screen gets
        // x = (1280 - 600) / 2 = 340.
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;

        // The slider scrolls the list area rects[11] and reads the shared input manager; SetFoucs
        // forwards focus changes to it.
        sliderControl = new SliderControl(guiRes.rects[11], Control.inputManager);
    }
    void Free()
    {
        // guiRes is checked and then nulled, so a second Free does not free the resource twice;
        // gdata and sliderControl are simply dropped.
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
        sliderControl = null;
    }
    public void Action()
    {
        // Scrolling only updates while the window is shown and focused, so an unfocused board
        // keeps its scroll position.
        if (gdata != null && gdata.isShow && gdata.isFocus)
        {
            if (PlayerManager.lModifyNameRecord != null && PlayerManager.lModifyNameRecord.Count > 0)
            {
                // One row per record at the height of rects[12]; for example, 10 records with
                // 40-pixel rows give fTotalHeight = 400.
                fTotalHeight = PlayerManager.lModifyNameRecord.Count * guiRes.rects[12].height;
            }
            // The slider turns the content height into the offset fSliderY, which ShowWindow
            // applies to the inner group.
            fSliderY = sliderControl.SliderUpDown(fTotalHeight, 0f);
        }
    }
    public void Draw()
    {
        if (gdata != null && gdata.isShow == true)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowWindow, string.Empty, GUIStyle.none);
            // Called on every Draw, so the board stays above other windows while it is shown.
            GUI.BringWindowToFront(gdata.id);
        }
    }
    private void ShowWindow(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);

        GUI.DrawTexture(guiRes.rects[46], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);

        GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);
        GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);

        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
        GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);
        GUI.DrawTexture(guiRes.rects[15], guiRes.images[15]);
        GUI.DrawTexture(guiRes.rects[18], guiRes.images[54]);
        GUI.DrawTexture(guiRes.rects[19], guiRes.images[19]);

        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
        GUI.DrawTexture(guiRes.rects[43], guiRes.images[43]);

        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);

        // Returning right after the close event skips drawing the rest of the window in this pass.
        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
            return;
        }
        GUI.DrawTexture(guiRes.rects[30], guiRes.images[30]);
        GUI.Label(guiRes.rects[17], "更名公告板", CommonText.str22middleStyles[0]);

        if (PlayerManager.lModifyNameRecord != null && PlayerManager.lModifyNameRecord.Count > 0)
        {
            // The outer group clips to the list area. The inner group, as tall as all rows and
            // shifted by fSliderY, is the part that scrolls.
            GUI.BeginGroup(guiRes.rects[11]);
            GUI.BeginGroup(new Rect(0f, fSliderY, guiRes.rects[11].width, fTotalHeight));
            for (int i = 0; i < PlayerManager.lModifyNameRecord.Count; i++)
            {
                if (PlayerManager.lModifyNameRecord[i] == null)
                {
                    // Null entries are skipped but still keep their row slot, because each row's
                    // position comes from its index i.
                    continue;
                }
                // Row rects are laid out in window coordinates, so the group origin rects[11] is
                // subtracted and i row heights are added. With rects[11].y = 100, rects[22].y =
                // 110 and 40-pixel rows, row 2's label sits at 110 + 80 - 100 = 90 inside the
                // group.
                float offsetY = i * guiRes.rects[12].height - guiRes.rects[11].y;
                float offsetX = -guiRes.rects[11].x;
                GUI.Label(new Rect(guiRes.rects[22].x + offsetX, guiRes.rects[22].y + offsetY, guiRes.rects[22].width, guiRes.rects[22].height), PlayerManager.lModifyNameRecord[i].strType + ":" + PlayerManager.lModifyNameRecord[i].strOldName, CommonText.str18leftStyles[0]);
                GUI.Label(new Rect(guiRes.rects[7].x + offsetX, guiRes.rects[7].y + offsetY, guiRes.rects[7].width, guiRes.rects[7].height), "更名为", CommonText.str18leftStyles[14]);
                GUI.Label(new Rect(guiRes.rects[6].x + offsetX, guiRes.rects[6].y + offsetY, guiRes.rects[6].width, guiRes.rects[6].height), PlayerManager.lModifyNameRecord[i].strNewName, CommonText.str18leftStyles[10]);
                GUI.DrawTexture(new Rect(guiRes.rects[8].x + offsetX, guiRes.rects[8].y + offsetY, guiRes.rects[8].width, guiRes.rects[8].height), guiRes.images[8]);
            }
            GUI.EndGroup();
            GUI.EndGroup();

            // While records are listed, the refresh button is drawn grey and its click result is
            // ignored. A working refresh is only offered when the list is empty or missing.
            GUI.Button(guiRes.rects[3], "刷新", CommonStyle.buttonGrayStyle2);
        }
        else
        {
            if (GUI.Button(guiRes.rects[3], "刷新", CommonStyle.buttonStyle2))
            {
                GUIEvent(1);
            }
        }


        GUI.Label(guiRes.rects[2], "角色：", CommonText.str18leftStyles[0]);
        GUI.DrawTexture(guiRes.rects[16], guiRes.images[16]);
        // Inputs are drawn and editable only while the window has focus. The placeholder check
        // below is outside this block, so an empty field still shows its hint.
        if (gdata != null && gdata.isFocus == true)
        {
            userName = GUI.TextArea(guiRes.rects[25], userName, 12, CommonText.str18leftStyles[2]);
        }
        // The placeholder text is drawn over the empty input area.
        if (userName.Length == 0)
        {
            GUI.Label(guiRes.rects[25], "请输入你想更改的名称", CommonText.str18leftStyles[1]);
        }
        GUI.Label(guiRes.rects[10], "需求：角色改名卡", CommonText.str18leftStyles[14]);

        GUI.Label(guiRes.rects[29], "战队：", CommonText.str18leftStyles[0]);
        GUI.DrawTexture(guiRes.rects[13], guiRes.images[16]);
        if (gdata != null && gdata.isFocus == true)
        {
            zhanduiName = GUI.TextArea(guiRes.rects[14], zhanduiName, 12, CommonText.str18leftStyles[2]);
        }
        if (zhanduiName.Length == 0)
        {
            GUI.Label(guiRes.rects[14], "请输入你想更改的名称", CommonText.str18leftStyles[1]);
        }
        GUI.Label(guiRes.rects[28], "需求：战队改名卡、队长操作", CommonText.str18leftStyles[14]);


        GUI.Label(guiRes.rects[50], "军团：", CommonText.str18leftStyles[0]);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[16]);
        if (gdata != null && gdata.isFocus == true)
        {
            juntuanName = GUI.TextArea(guiRes.rects[42], juntuanName, 12, CommonText.str18leftStyles[2]);
        }
        if (juntuanName.Length == 0)
        {
            GUI.Label(guiRes.rects[42], "请输入你想更改的名称", CommonText.str18leftStyles[1]);
        }
        GUI.Label(guiRes.rects[48], "需求：军团改名卡、团长操作", CommonText.str18leftStyles[14]);

        // The three inputs are checked in GUIEvent case 2, not while drawing.
        if (GUI.Button(guiRes.rects[53], "确定改名", CommonStyle.buttonGreenStyle2))
        {
            GUIEvent(2);
        }
    }

    public int CurrentClickButton()
    {
        return 0;
    }
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }
    /// <summary>
    /// 得到此页面的数据
    /// </summary>
    /// <returns></returns>
    public GuiData GetGUIData()
    {
        return gdata;
    }
    /// <summary>
    /// 页面的点击事件
    /// </summary>
    /// <param name="eventType"></param>
    public void GUIEvent(int eventType)
    {
        // The status type is stored before the focus and input checks, so it is recorded even when
        // the click is then ignored.
        Control.guiManager.currentGUIStatusType = eventType;
        if (gdata.isFocus == false || !Control.inputManager.GetState())
        {
            return;
        }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji");
        // Any open tips window is closed first, so a tip from an earlier click is not left next to
        // a new one.
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        switch (eventType)
        {
            case 0:
                Control.guiManager.CloseGUI(GUIDef.GUI_ModifyNamePostGUI);
                break;
            case 1:
                // Asks the player manager for the record list; later frames read the list from
                // PlayerManager.lModifyNameRecord.
                Control.playerManager.RequestModifyNameList(true, null);
                break;
            case 2:
                isUserNameTrue = Utils.CheckRoleName(userName);
                isZhanDuiTrue = Utils.CheckRoleName(zhanduiName);
                isJunTuanTrue = Utils.CheckRoleName(juntuanName);

                // Counts the non-empty inputs, and exactly one must be filled. For example, a role
                // name plus a juntuan name gives number = 2, so only the general tip is shown.
                int number = 0;
                if (userName.Length > 0)
                {
                    number++;
                }
                if (zhanduiName.Length > 0)
                {
                    number++;
                }
                if (juntuanName.Length > 0)
                {
                    number++;
                }
                // With one input filled, fields are tried in the order role, zhandui, juntuan. A
                // valid field opens a confirmation, while a non-empty invalid field shows its own
                // hint and ends the chain before later fields are checked.
                if (number != 1)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TYPE_STRING, (int)TipsCommon.POWER, "每次只能修改一种名称，且要保证您的输入是正确的！", CommonText.textColors[9], false));
                }
                else if (isUserNameTrue)
                {
                    ModifyNameQuestion fEvent = new ModifyNameQuestion();
                    // The first SetData argument tells ModifyNameQuestion which name is being
                    // changed: 1 for the role name here, and 2 and 3 in the branches below.
                    fEvent.SetData(1, userName);
                    QuestionGUI gui = new QuestionGUI(string.Format("改名是一件大事，确定将角色名称修改为：\n{0}？", userName), fEvent);
                    // Nothing is sent from here; the request is left to the ModifyNameQuestion
                    // attached to the confirmation window.
                    Control.guiManager.OpenGUI(gui);
                }
                else if (userName.Length > 0)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TYPE_STRING, (int)TipsCommon.HINT, "角色名称长度不符或存在非法字符！", CommonText.textColors[9], false));
                }
                else if (isZhanDuiTrue)
                {
                    ModifyNameQuestion fEvent = new ModifyNameQuestion();
                    fEvent.SetData(2, zhanduiName);
                    QuestionGUI gui = new QuestionGUI(string.Format("改名是一件大事，确定将战队名称修改为：\n{0}？", zhanduiName), fEvent);
                    Control.guiManager.OpenGUI(gui);
                }
                else if (zhanduiName.Length > 0)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TYPE_STRING, (int)TipsCommon.HINT, "战队名称长度不符或存在非法字符！", CommonText.textColors[9], false));
                }
                else if (isJunTuanTrue)
                {
                    ModifyNameQuestion fEvent = new ModifyNameQuestion();
                    fEvent.SetData(3, juntuanName);
                    QuestionGUI gui = new QuestionGUI(string.Format("改名是一件大事，确定将军团名称修改为：\n{0}？", juntuanName), fEvent);
                    Control.guiManager.OpenGUI(gui);
                }
                else if (juntuanName.Length > 0)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TYPE_STRING, (int)TipsCommon.HINT, "军团名称长度不符或存在非法字符！", CommonText.textColors[9], false));
                }

                break;
        }
    }
    /// <summary>
    /// 设置界面的点击状态
    /// </summary>
    /// <param name="ok"></param>
    public void SetFoucs(bool ok)
    {
        // Focus is copied into the slider so that scrolling follows the window's focus.
        gdata.isFocus = ok;
        sliderControl.SetFoucs(ok);
    }
}
