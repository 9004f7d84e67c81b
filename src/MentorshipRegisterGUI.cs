/*
 * Shows the mentorship registration window: one scrollable list of registered masters, one of
 * registered apprentices, a detail panel for the selected row, and buttons that change depending
 * on whether and how the local player is registered. InitData rebuilds both lists from a server
 * message and works out the player's own entry. FinishRegister, CancelRegister and
 * FinsishApprentice then edit the lists in place through the remembered iRegisterIndex. Window
 * draws every frame and sends clicks through GUIEvent, which opens dialogs or calls
 * PlayerManager.mentorshipManager. Init must run before Open, Action or Draw, because it creates
 * the resource, the lists and the two Slide scrollers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class MentorshipRegisterGUI : IGUI
{
    private MentorshipRegisterGUI()
    {
    }

    /// <summary>
    /// Lazily creates the single shared instance. Close clears the static field, so the next call
    /// builds a new object that needs Init again.
    /// </summary>
    public static MentorshipRegisterGUI Instance()
    {
        if (mentorshipRegisterGUI == null)
        {
            mentorshipRegisterGUI = new MentorshipRegisterGUI();
        }
        return mentorshipRegisterGUI;
    }

    /// <summary>
    /// The message holds a short count of master records followed by the records, then a short
    /// count of apprentice records and theirs. The fields are read strictly in sequence, so the
    /// order and width of every Get call must match the sender exactly.
    /// </summary>
    public MentorshipRegisterGUI InitData(Message msg)
    {
        // Both lists are rebuilt from scratch, and the registration state is reset before reading,
        // so a refresh that no longer contains the local player reads as not registered.
        int num = msg.GetShort();
        masters.Clear();
        hadRegister = false;
        isRegisterMaster = false;
        iRegisterIndex = 0;
        if (num > 0)
        {
            for (int i = 0; i < num; i++)
            {
                Mentorship mentorship = new Mentorship();
                mentorship.Role = msg.GetInt();
                mentorship.strName = msg.GetString();
                mentorship.iLevel = msg.GetInt();
                mentorship.Profession = msg.GetInt();
                // The online flag is a single byte, and only the value 1 counts as online.
                mentorship.isOnline = msg.GetByte() == 1;
                mentorship.iGraduteCount = msg.GetInt();
                mentorship.strDes = msg.GetString();
                // isMaster is set only on master records. The detail panel and GUIEvent use it to
                // choose between the apprentice and recruit requests.
                mentorship.isMaster = true;
                masters.Add(mentorship);
                // Registration flags are cleared before the lists are read and set here only when
                // the refreshed list contains the local player.
                if (mentorship.isLocalPlayer)
                {
                    hadRegister = true;
                    isRegisterMaster = true;
                    iRegisterIndex = i;
                }
            }
            // The scroll range is the row count times the row height. For example, 12 masters with
            // 40-pixel rows give a MaxLength of 480.
            masterSlide.MaxLength = masters.Count * guiRes.rects[5].height;
        }
        prentice.Clear();
        int num2 = msg.GetShort();
        if (num2 > 0)
        {
            for (int j = 0; j < num2; j++)
            {
                Mentorship mentorship2 = new Mentorship();
                mentorship2.Role = msg.GetInt();
                mentorship2.strName = msg.GetString();
                mentorship2.iLevel = msg.GetInt();
                // The apprentice record reads profession as one byte and carries no graduate
                // count, unlike the master record above.
                mentorship2.Profession = msg.GetByte();
                mentorship2.isOnline = msg.GetByte() == 1;
                mentorship2.strDes = msg.GetString();
                prentice.Add(mentorship2);
                // Apprentice entries leave isRegisterMaster untouched; it stays whatever an
                // earlier master entry in this message set.
                if (mentorship2.isLocalPlayer)
                {
                    hadRegister = true;
                    iRegisterIndex = j;
                }
            }
            prenticeSlide.MaxLength = prentice.Count * guiRes.rects[8].height;
        }
        // Returns the shared instance so the caller can chain calls onto it.
        return mentorshipRegisterGUI;
    }

    /// <summary>
    /// Sets up the window data, the resource and the scrollers. It then calls InitSelfMentorship
    /// and requests the summary data, and the lists stay empty until InitData is given a message.
    /// </summary>
    public void Init()
    {
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_MentorshipRegisterGUI;
        guiData.isSingleUI = true;
        guiRes = new GUIResource("MentorshipRegisterGUI", true, -1, -1);
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        // The Slide gets the list area shifted by half the gap between screen size and window
        // size. For example, with a 1280-wide screen and an 800-wide window, x moves by 240. The
        // subtraction and halving are integer operations, done before the cast to float.
        masterSlide = new Slide(OffsetRect(guiRes.rects[10], new Vector2((float)((Screen.width - guiData.width) / 2), (float)((Screen.height - guiData.height) / 2))), Control.inputManager, guiRes.rects[5].height, SlideType.UpDown, 1000f);
        prenticeSlide = new Slide(OffsetRect(guiRes.rects[11], new Vector2((float)((Screen.width - guiData.width) / 2), (float)((Screen.height - guiData.height) / 2))), Control.inputManager, guiRes.rects[8].height, SlideType.UpDown, 1000f);
        masters = new List<Mentorship>();
        prentice = new List<Mentorship>();
        // The lists are still empty here, so both scroll ranges start at 0.
        masterSlide.MaxLength = masters.Count * guiRes.rects[5].height;
        prenticeSlide.MaxLength = prentice.Count * guiRes.rects[8].height;
        PlayerManager.mentorshipManager.InitSelfMentorship();
        PlayerManager.mentorshipManager.HandleGetRoundupData(true, null);
    }

    /// <summary>
    /// Moves a rect by pos and keeps its size unchanged. The list drawers use it to place every
    /// cell at its row's offset.
    /// </summary>
    private Rect OffsetRect(Rect rect, Vector2 pos)
    {
        return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
    }

    public void Open()
    {
        guiData.isShow = true;
    }

    /// <summary>
    /// Clears guiData and the static instance, so Action and Draw become no-ops on any reference
    /// still held, and Instance() afterwards returns a fresh object.
    /// </summary>
    public void Close()
    {
        FreeIcons();
        guiData.isShow = false;
        mentorshipRegisterGUI = null;
        guiData = null;
        guiRes.Free();
    }

    public void Action()
    {
        // Scrolling input is only processed while the window exists and is shown.
        if (guiData == null || !guiData.isShow)
        {
            return;
        }
        // Each Slide updates its own CurrSlidePos, which ShowMasterList and ShowPrenticeList read
        // when placing rows.
        masterSlide.Update();
        prenticeSlide.Update();
    }

    public void Draw()
    {
        if (guiData != null && guiData.isShow)
        {
            guiData.OnStatus();
            GUI.Window(guiData.id, new Rect((float)guiData.x, (float)guiData.y, (float)guiData.width, (float)guiData.height), Window, string.Empty, GUIStyle.none);
        }
    }

    /// <summary>
    /// Draws the static frame and column headers, then both lists, then the detail panel. After
    /// that come the buttons, whose style and action depend on hadRegister, the MentorshipManager
    /// permission flags and the selected entry.
    /// </summary>
    private void Window(int windowId)
    {
        Graphics.DrawUIGB(0);
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        GUI.Label(guiRes.rects[100], "师徒登记", CommonText.str22middleStyles[0]);
        GUI.Label(guiRes.rects[3], "登记的师父列表", CommonText.str18middleStyles[12]);
        GUI.Label(guiRes.rects[1], "登记的徒弟列表", CommonText.str18middleStyles[12]);
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[111], guiRes.images[111]);
        GUI.DrawTexture(guiRes.rects[112], guiRes.images[112]);
        GUI.DrawTexture(guiRes.rects[113], guiRes.images[113]);
        GUI.DrawTexture(guiRes.rects[114], guiRes.images[114]);
        GUI.DrawTexture(guiRes.rects[115], guiRes.images[115]);
        GUI.DrawTexture(guiRes.rects[62], guiRes.images[62]);
        GUI.DrawTexture(guiRes.rects[117], guiRes.images[117]);
        GUI.DrawTexture(guiRes.rects[118], guiRes.images[118]);
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
        GUI.DrawTexture(guiRes.rects[43], guiRes.images[43]);
        GUI.DrawTexture(guiRes.rects[58], guiRes.images[58]);
        GUI.Label(guiRes.rects[61], "名称", CommonText.str18middleStyles[12]);
        GUI.DrawTexture(guiRes.rects[13], guiRes.images[35]);
        GUI.Label(guiRes.rects[63], "等级", CommonText.str18middleStyles[12]);
        GUI.DrawTexture(guiRes.rects[64], guiRes.images[35]);
        GUI.Label(guiRes.rects[79], "带徒数量", CommonText.str18middleStyles[12]);
        GUI.DrawTexture(guiRes.rects[80], guiRes.images[35]);
        GUI.Label(guiRes.rects[81], "职业", CommonText.str18middleStyles[12]);
        GUI.DrawTexture(guiRes.rects[16], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[21], guiRes.images[111]);
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[112]);
        GUI.DrawTexture(guiRes.rects[23], guiRes.images[113]);
        GUI.DrawTexture(guiRes.rects[24], guiRes.images[114]);
        GUI.DrawTexture(guiRes.rects[26], guiRes.images[115]);
        GUI.DrawTexture(guiRes.rects[27], guiRes.images[62]);
        GUI.DrawTexture(guiRes.rects[28], guiRes.images[117]);
        GUI.DrawTexture(guiRes.rects[29], guiRes.images[118]);
        GUI.DrawTexture(guiRes.rects[30], guiRes.images[58]);
        GUI.Label(guiRes.rects[42], "名称", CommonText.str18middleStyles[12]);
        GUI.DrawTexture(guiRes.rects[44], guiRes.images[35]);
        GUI.Label(guiRes.rects[45], "等级", CommonText.str18middleStyles[12]);
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[35]);
        GUI.Label(guiRes.rects[54], "职业", CommonText.str18middleStyles[12]);
        // Both lists are drawn before the detail panel below, so a click in a row during this
        // frame already fills in the details.
        ShowMasterList();
        ShowPrenticeList();
        GUI.DrawTexture(guiRes.rects[60], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[65], guiRes.images[111]);
        GUI.DrawTexture(guiRes.rects[66], guiRes.images[112]);
        GUI.DrawTexture(guiRes.rects[67], guiRes.images[113]);
        GUI.DrawTexture(guiRes.rects[68], guiRes.images[114]);
        GUI.DrawTexture(guiRes.rects[72], guiRes.images[115]);
        GUI.DrawTexture(guiRes.rects[74], guiRes.images[62]);
        GUI.DrawTexture(guiRes.rects[75], guiRes.images[117]);
        GUI.DrawTexture(guiRes.rects[77], guiRes.images[118]);
        GUI.DrawTexture(guiRes.rects[78], guiRes.images[58]);
        GUI.DrawTexture(guiRes.rects[82], guiRes.images[58]);
        GUI.DrawTexture(guiRes.rects[83], guiRes.images[58]);
        GUI.Label(guiRes.rects[84], "名称：", CommonText.str18leftStyles[12]);
        GUI.Label(guiRes.rects[86], "等   级：", CommonText.str18leftStyles[12]);
        GUI.Label(guiRes.rects[88], "职业：", CommonText.str18leftStyles[12]);
        GUI.Label(guiRes.rects[90], "个人介绍：", CommonText.str18leftStyles[12]);
        // The detail labels are filled only when a row is selected.
        if (selectedMentorship != null)
        {
            GUI.Label(guiRes.rects[85], selectedMentorship.strName, CommonText.str18middleStyles[2]);
            GUI.Label(guiRes.rects[87], string.Empty + selectedMentorship.iLevel, CommonText.str18middleStyles[2]);
            GUI.Label(guiRes.rects[89], selectedMentorship.strProfession, CommonText.str18middleStyles[2]);
            GUI.Label(guiRes.rects[91], selectedMentorship.strDes, CommonText.str18middleStyles[2]);
        }
        GUI.DrawTexture(guiRes.rects[92], guiRes.images[92]);
        // Once registered, the player only gets the unregister button in the shared slot.
        // Otherwise the two register buttons are active or grey depending on canRegisterMaster and
        // canRegisterPrentice.
        if (hadRegister)
        {
            if (GUI.Button(guiRes.rects[6], "解除登记", CommonStyle.buttonStyle2))
            {
                GUIEvent(2);
            }
        }
        else if (MentorshipManager.canRegisterMaster)
        {
            if (GUI.Button(guiRes.rects[6], "登记收徒", CommonStyle.buttonStyle2))
            {
                // iRegisterType records which kind of registration was chosen. Register reads it
                // later, when the input box returns the introduction text.
                iRegisterType = 1;
                GUIEvent(3);
            }
            // While master registration is allowed, the apprentice registration button is always
            // grey and only shows a tip.
            if (GUI.Button(guiRes.rects[93], "登记拜师", CommonStyle.buttonGrayStyle2))
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "等级不满足要求或者已存在师徒关系！", false));
            }
        }
        else
        {
            if (GUI.Button(guiRes.rects[6], "登记收徒", CommonStyle.buttonGrayStyle2))
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "等级或者官职未达到要求！", false));
            }
            if (MentorshipManager.canRegisterPrentice)
            {
                if (GUI.Button(guiRes.rects[93], "登记拜师", CommonStyle.buttonStyle2))
                {
                    iRegisterType = 0;
                    GUIEvent(3);
                }
            }
            else if (GUI.Button(guiRes.rects[93], "登记拜师", CommonStyle.buttonGrayStyle2))
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "等级不满足要求或者已存在师徒关系！", false));
            }
        }
        if (GUI.Button(guiRes.rects[97], "刷新", CommonStyle.buttonStyle2))
        {
            GUIEvent(5);
        }
        // On another player's entry the action button sends an apprentice request to a master or a
        // recruit request to an apprentice. On the player's own entry, and when nothing is
        // selected, a grey button with no handler is drawn.
        if (selectedMentorship != null)
        {
            if (!selectedMentorship.isLocalPlayer)
            {
                if (selectedMentorship.isMaster)
                {
                    if (MentorshipManager.canRegisterPrentice)
                    {
                        if (GUI.Button(guiRes.rects[95], "拜师", CommonStyle.buttonStyle2))
                        {
                            GUIEvent(4);
                        }
                    }
                    else if (GUI.Button(guiRes.rects[95], "拜师", CommonStyle.buttonGrayStyle2))
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "等级不满足要求或者已存在师徒关系！", false));
                    }
                }
                else if (MentorshipManager.canRegisterMaster)
                {
                    if (GUI.Button(guiRes.rects[95], "收徒", CommonStyle.buttonStyle2))
                    {
                        GUIEvent(4);
                    }
                }
                else if (GUI.Button(guiRes.rects[95], "收徒", CommonStyle.buttonGrayStyle2))
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "等级或者官职未达到要求！", false));
                }
            }
            else if (selectedMentorship.isMaster)
            {
                GUI.Button(guiRes.rects[95], "拜师", CommonStyle.buttonGrayStyle2);
            }
            else
            {
                GUI.Button(guiRes.rects[95], "收徒", CommonStyle.buttonGrayStyle2);
            }
        }
        else
        {
            GUI.Button(guiRes.rects[95], "拜师", CommonStyle.buttonGrayStyle2);
        }
        Graphics.DrawUIGBElement(0, guiData.width, guiData.height);
        // The close button goes through GUIEvent like the others, so it is also subject to the
        // focus and input check.
        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(1);
        }
    }

    /// <summary>
    /// Draws the master rows inside a group clipped to the list area. The offset starts at minus
    /// the first row's position plus the scroll position, so rows begin at the group origin and
    /// move with the Slide. Each drawn row then moves the offset down by one row height.
    /// </summary>
    private void ShowMasterList()
    {
        if (masters.Count > 0)
        {
            Vector2 zero = Vector2.zero;
            zero.x = -guiRes.rects[5].x;
            zero.y = masterSlide.CurrSlidePos - guiRes.rects[5].y;
            GUI.BeginGroup(guiRes.rects[10]);
            int num = 0;
            for (int i = 0; i < masters.Count; i++)
            {
                // Null entries are skipped without taking up a row or changing the stripe count.
                if (masters[i] == null)
                {
                    continue;
                }
                // num counts drawn rows, and every second one gets a background stripe. For
                // example, rows 1, 3 and 5 are striped.
                if (num % 2 != 0)
                {
                    GUI.DrawTexture(OffsetRect(guiRes.rects[5], zero), guiRes.images[58]);
                }
                GUI.Label(OffsetRect(guiRes.rects[17], zero), masters[i].strName, CommonText.str18middleStyles[2]);
                GUI.Label(OffsetRect(guiRes.rects[18], zero), "LV" + masters[i].iLevel, CommonText.str18middleStyles[2]);
                GUI.Label(OffsetRect(guiRes.rects[20], zero), masters[i].strProfession, CommonText.str18middleStyles[2]);
                GUI.Label(OffsetRect(guiRes.rects[19], zero), string.Empty + masters[i].iGraduteCount, CommonText.str18middleStyles[2]);
                // An invisible button over the whole row acts as the click target for selecting
                // it.
                if (GUI.Button(OffsetRect(guiRes.rects[5], zero), string.Empty, GUIStyle.none))
                {
                    // Master rows are stored in the selection index as their plain list index.
                    iSelectedMentorship = i;
                    selectedMentorship = masters[i];
                }
                if (i == iSelectedMentorship)
                {
                    // The toggle only draws the highlight frame on the selected row, and its
                    // return value is ignored.
                    GUI.Toggle(OffsetRect(guiRes.rects[5], zero), true, string.Empty, CommonStyle.rectEmptyButtonStyle);
                }
                num++;
                zero.y += guiRes.rects[5].height;
            }
            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Works like ShowMasterList but uses the apprentice row rects and scroller, and shows no
    /// graduate count column.
    /// </summary>
    private void ShowPrenticeList()
    {
        if (prentice.Count > 0)
        {
            Vector2 zero = Vector2.zero;
            zero.x = -guiRes.rects[8].x;
            zero.y = prenticeSlide.CurrSlidePos - guiRes.rects[8].y;
            GUI.BeginGroup(guiRes.rects[11]);
            int num = 0;
            for (int i = 0; i < prentice.Count; i++)
            {
                if (prentice[i] == null)
                {
                    continue;
                }
                if (num % 2 != 0)
                {
                    GUI.DrawTexture(OffsetRect(guiRes.rects[8], zero), guiRes.images[58]);
                }
                GUI.Label(OffsetRect(guiRes.rects[55], zero), prentice[i].strName, CommonText.str18middleStyles[2]);
                GUI.Label(OffsetRect(guiRes.rects[56], zero), "LV" + prentice[i].iLevel, CommonText.str18middleStyles[2]);
                GUI.Label(OffsetRect(guiRes.rects[59], zero), prentice[i].strProfession, CommonText.str18middleStyles[2]);
                if (GUI.Button(OffsetRect(guiRes.rects[8], zero), string.Empty, GUIStyle.none))
                {
                    // Apprentice rows are stored with 10000 added, so both lists share one
                    // selection field. For example, master row 3 is stored as 3 and apprentice row
                    // 3 as 10003.
                    iSelectedMentorship = i + 10000;
                    selectedMentorship = prentice[i];
                }
                if (i + 10000 == iSelectedMentorship)
                {
                    GUI.Toggle(OffsetRect(guiRes.rects[8], zero), true, string.Empty, CommonStyle.rectEmptyButtonStyle);
                }
                zero.y += guiRes.rects[8].height;
                num++;
            }
            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Removes the local player's entry at iRegisterIndex, which assumes the list has not been
    /// reordered since InitData or FinishRegister set that index. The selection is cleared first if
    /// it points at the entry being removed.
    /// </summary>
    public void CancelRegister()
    {
        if (hadRegister)
        {
            if (isRegisterMaster)
            {
                if (masters[iRegisterIndex] != null && masters[iRegisterIndex].isLocalPlayer)
                {
                    selectedMentorship = null;
                    iSelectedMentorship = -1;
                }
                masters.RemoveAt(iRegisterIndex);
            }
            else
            {
                if (prentice[iRegisterIndex] != null && prentice[iRegisterIndex].isLocalPlayer)
                {
                    selectedMentorship = null;
                    iSelectedMentorship = -1;
                }
                prentice.RemoveAt(iRegisterIndex);
            }
            hadRegister = false;
            isRegisterMaster = false;
        }
    }

    /// <summary>
    /// Adds the local player's entry to the end of the chosen list from the player's current data
    /// and records its position in iRegisterIndex. No new data from InitData is needed to show the
    /// registration.
    /// </summary>
    public void FinishRegister(string des, bool isMaster)
    {
        Mentorship mentorship = new Mentorship();
        mentorship.Role = (int)PlayerManager.player.id;
        mentorship.iLevel = PlayerManager.player.iLevel;
        mentorship.strName = PlayerManager.player.strName;
        mentorship.Profession = PlayerManager.player.iGeneralType;
        mentorship.strDes = des;
        hadRegister = true;
        if (isMaster)
        {
            isRegisterMaster = true;
            mentorship.isMaster = true;
            masters.Add(mentorship);
            iRegisterIndex = masters.Count - 1;
        }
        else
        {
            prentice.Add(mentorship);
            iRegisterIndex = prentice.Count - 1;
        }
    }

    /// <summary>
    /// When registered as a master, the entry is removed only once no apprentice slots remain
    /// (SurplusPrentice &lt;= 0), and master registration is then turned off. An apprentice entry
    /// is always removed. hadRegister is cleared in every case that gets past the first check.
    /// </summary>
    public void FinsishApprentice()
    {
        if (!hadRegister)
        {
            return;
        }
        if (isRegisterMaster)
        {
            if (MentorshipManager.SurplusPrentice <= 0)
            {
                if (masters[iRegisterIndex] != null && masters[iRegisterIndex].isLocalPlayer)
                {
                    selectedMentorship = null;
                    iSelectedMentorship = -1;
                }
                masters.RemoveAt(iRegisterIndex);
                MentorshipManager.canRegisterMaster = false;
            }
        }
        else
        {
            if (prentice[iRegisterIndex] != null && prentice[iRegisterIndex].isLocalPlayer)
            {
                selectedMentorship = null;
                iSelectedMentorship = -1;
            }
            prentice.RemoveAt(iRegisterIndex);
        }
        hadRegister = false;
    }

    /// <summary>
    /// Callback for the introduction input box. It sends a master or an apprentice registration
    /// depending on iRegisterType, which was set when the register button was clicked.
    /// </summary>
    private void Register(string des)
    {
        if (iRegisterType == 1)
        {
            PlayerManager.mentorshipManager.HandleRegisterMaster(true, des, null);
        }
        else
        {
            PlayerManager.mentorshipManager.HandleRegisterPrentice(true, des, null);
        }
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

    /// <summary>
    /// currentGUIStatusType is updated for every event, even when it is then ignored. Events only
    /// act while this window has focus and Control.inputManager.GetState() returns true.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if (!guiData.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        switch (eventType)
        {
            // Event codes: 1 closes the window, 2 asks to confirm unregistering, 3 starts
            // registration, 4 sends a request to the selected player, and 5 refreshes the lists.
            case 1:
                Control.guiManager.CloseGUI();
                break;
            case 2:
                // The question object receives isRegisterMaster as it is when the dialog opens, so
                // it knows which kind of registration to cancel.
                QuestionGUI questionGUI = new QuestionGUI("解除登记后将没有任何召募记录,确认解除?", new CancelRegisterMentorshipQuestion(isRegisterMaster), null, -1f);
                Control.guiManager.OpenGUI(questionGUI);
                break;
            case 3:
                // Master registration with no apprentice slots left shows a tip instead of the
                // input box. Apprentice registration always reaches the input box, which takes at
                // most 50 characters and passes the text to Register.
                if (iRegisterType == 1 && MentorshipManager.SurplusPrentice <= 0)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前未出师徒弟数量已达上限!", false));
                }
                else
                {
                    InputBoxGUI inputBoxGUI = new InputBoxGUI(Register, "请输入个人介绍", 50, false, string.Empty, string.Empty);
                    Control.guiManager.OpenGUI(inputBoxGUI);
                }
                break;
            case 4:
                if (selectedMentorship != null)
                {
                    if (selectedMentorship.isMaster)
                    {
                        // The request targets the selected entry's Role value. A master entry gets
                        // an apprentice request and any other entry gets a recruit request.
                        PlayerManager.mentorshipManager.HandleApprentice(true, selectedMentorship.Role, null);
                    }
                    else
                    {
                        PlayerManager.mentorshipManager.HandleRecruit(true, selectedMentorship.Role, null);
                    }
                }
                break;
            case 5:
                PlayerManager.mentorshipManager.HandleGetRoundupData(true, null);
                break;
            default:
                break;
        }
    }

    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }

    private void FreeIcons()
    {
    }

    private GuiData guiData;
    private GUIResource guiRes;
    private List<Mentorship> masters;
    private List<Mentorship> prentice;
    private Slide masterSlide;
    private Slide prenticeSlide;
    /// <summary>
    /// -1 means nothing is selected. Otherwise it holds a master index, or an apprentice index plus
    /// 10000.
    /// </summary>
    private int iSelectedMentorship = -1;
    private Mentorship selectedMentorship;
    /// <summary>
    /// True while the local player has an entry in one of the lists. It decides which register
    /// buttons Window shows.
    /// </summary>
    private bool hadRegister;
    /// <summary>
    /// Tells whether iRegisterIndex points into masters (true) or into prentice.
    /// </summary>
    private bool isRegisterMaster;
    /// <summary>
    /// 1 means registering as a master and 0 as an apprentice. Window sets it just before opening
    /// the input box.
    /// </summary>
    private int iRegisterType;
    /// <summary>
    /// Position of the local player's own entry in the list chosen by isRegisterMaster. It is only
    /// meaningful while hadRegister is true.
    /// </summary>
    private int iRegisterIndex = 0;

    private static MentorshipRegisterGUI mentorshipRegisterGUI;
}
