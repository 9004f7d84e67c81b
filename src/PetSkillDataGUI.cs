/*
 * Shows a windowed pet skill library with three tabs, a scrollable left list and a paged grid of
 * skill icons in two rows of six. Instance returns the shared object and resets the selection
 * state. Init then loads layout rects, builds the grid cells and, while the universal table is
 * empty, parses the skill data file into static tables keyed by pet name or skill type. Tab and
 * list clicks go through GUIEvent to SetSelectedTag or SetShowSkill, which swap the shown list,
 * free the old list's icons and load the new ones. Most selection and data state is static, so it
 * survives Free and is reused by the next Init.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IGUI. One object is kept in petSkillDataGUI and the constructor is private, so
/// callers go through Instance.
/// </summary>
public class PetSkillDataGUI : IGUI {
	/// <summary>
	/// Tab labels for the SelectionGrid. SetSelectedTag handles index 0, 1 and 2 as inborn,
	/// universal and passive skills.
	/// </summary>
	private string[] tagContent = new string[]{ "天生技能","通用技能","被动技能"};

    /// <summary>
    /// Index of the tab whose list is shown. It is -1 after Instance, so the next SetSelectedTag
    /// always acts.
    /// </summary>
    private static int iSelectedTag = 0;
    /// <summary>
    /// Tab asked for by the last click or by Instance. SetSelectedTag compares it with
    /// iSelectedTag.
    /// </summary>
    private static int iClickTag = 0;
	private Slide petSlide;
    /// <summary>
    /// Row clicked in the left list, kept for the SELECTED_LABEL event.
    /// </summary>
    private int iClickLeftTag;
    /// <summary>
    /// Selected row of the left list. It indexes allPet on tab 0 and allUniversalSkillType on tab
    /// 1.
    /// </summary>
    private static int iSelectedLeftTag = 0;

    /// <summary>
    /// Left-list row remembered for each tab. It is swapped with iSelectedLeftTag when the tab
    /// changes, so returning to a tab restores its row.
    /// </summary>
    private static int iLastSelectedPet = 0;
    private static int iLastSelectedSkillType = 0;

    private GuiData guiData;
	private GUIResource guiRes;

    private Rect[] skillTexRects;
    private Rect[] skillNameRects;
    private Rect[] skillNameBgRects;

    /// <summary>
    /// Page count and current page (1-based) of the skill grid. SetShowSkill sets them and the page
    /// events move them.
    /// </summary>
    private static int iMaxPage = 0;
    private static int iCurrPage;

    private static PetSkillDataGUI petSkillDataGUI = null;

    enum PetSkillTyee
    {
        /// <summary>
        /// Values match the byte read for each record. Any other byte leaves the skill out of every
        /// table.
        /// </summary>
        EInborn = 1,
        EUniversal = 2,
        EPassive = 3
    }

    /// <summary>
    /// One record of the skill file. Its icon stays null until LoadSkillIcon runs on a list that
    /// holds it.
    /// </summary>
    private class PetSkill
    {
        public int iSkillId;
        public PetSkillTyee iBigType;
        public int iSmallType;
        public string strSmallType;
        public string strName;
        public string strDes;
        public string strIcon;
		public Texture2D icon;
    }

    /// <summary>
    /// The list being shown. It is the same list object stored in one of the dictionaries, not a
    /// copy.
    /// </summary>
    private static List<PetSkill> showSkills;
    private static string[] showLeftTags;
    /// <summary>
    /// Absolute index into showSkills of the highlighted skill, or -1 for none.
    /// </summary>
    private static int iSelectedSkill;
    private string strSkillDes;

    /// <summary>
    /// Set by Init. While false, a tab change only shows a load-failure alert.
    /// </summary>
    private static bool hadLoadSkillData = false;
    /// <summary>
    /// Index of the first skill on the current page. It moves from 0 in steps of 12.
    /// </summary>
    private static int iStartSkillIndex = 0;

    /// <summary>
    /// The inborn and passive tables are keyed by pet name; the universal table is keyed by
    /// small-type name.
    /// </summary>
    private static Dictionary<string, List<PetSkill>> inBornSkills; // 宠物天生技能
    private static Dictionary<string, List<PetSkill>> passiveSkills; // 宠物被动技能
    private static Dictionary<string, List<PetSkill>> universalSkills; // 宠物通用技能

    /// <summary>
    /// Pet names and universal small-type names in first-seen order. These fill the left list.
    /// </summary>
    private static string[] allPet;
    private static string[] allUniversalSkillType;

    private PetSkillDataGUI() { }

    /// <summary>
    /// Selection is reset on every call, not just the first. An iSelectedTag of -1 makes Init's
    /// SetSelectedTag switch to the requested tab.
    /// </summary>
    public static PetSkillDataGUI Instance(int tag = 0)
    {
        if (petSkillDataGUI == null)
        {
            petSkillDataGUI = new PetSkillDataGUI();
        }

        iSelectedTag = -1;
        iClickTag = tag;
		iSelectedLeftTag = 0;
		iLastSelectedPet = 0;
		iLastSelectedSkillType = 0;

        return petSkillDataGUI;
    }

    public void Init()
    {
        // All positions below come from this resource's rects and images by fixed index.
        guiRes = new GUIResource("PetSkillDataGUI");
        guiData = new GuiData();
        guiData.isShow = false;

        guiData.id = GUIDef.GUI_PetSkillDataGUI;
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        guiData.isSingleUI = true;

		// The slide covers the left list area in screen coordinates (rects[45] shifted by the
		// window origin) and steps by one row, rects[51].height.
		petSlide = new Slide(OffsetRect(guiRes.rects[45], new Vector2(guiData.x, guiData.y)), Control.inputManager, guiRes.rects[51].height, SlideType.UpDown, 1000f);

        skillTexRects = new Rect[12];
        skillNameBgRects = new Rect[12];
        skillNameRects = new Rect[12];
        // Cell i sits in column i % 6 and row i / 6, stepped by the size of rects[2]. For i = 7
        // the icon rect is rects[11] moved right by one rects[2].width and down by one
        // rects[2].height.
        for (int i = 0; i < 12; i++)
        {
            skillTexRects[i] = new Rect(guiRes.rects[11].x + i % 6 * guiRes.rects[2].width
                                      , guiRes.rects[11].y + i / 6 * guiRes.rects[2].height
                                      , guiRes.rects[11].width
                                      , guiRes.rects[11].height);
            skillNameRects[i] = new Rect(guiRes.rects[10].x + i % 6 * guiRes.rects[2].width
                                       , guiRes.rects[10].y + i / 6 * guiRes.rects[2].height
                                       , guiRes.rects[10].width
                                       , guiRes.rects[10].height);
            skillNameBgRects[i] = new Rect(guiRes.rects[40].x + i % 6 * guiRes.rects[2].width
                                         , guiRes.rects[40].y + i / 6 * guiRes.rects[2].height
                                         , guiRes.rects[40].width
                                         , guiRes.rects[40].height);
        }

        showSkills = new List<PetSkill>();
        iSelectedSkill = -1;
        strSkillDes = string.Empty;

        // SetSelectedTag runs only after a successful load. On failure iSelectedTag stays -1 and
        // no tab is selected.
        if (InitPetSkillData())
        {
            hadLoadSkillData = true;
            SetSelectedTag();
			// Row height times row count gives the scroll length. For example, 10 pets with
			// 40-pixel rows give 400.
			petSlide.MaxLength = guiRes.rects[51].height * showLeftTags.Length;
        }
        else
        {
            hadLoadSkillData = false;
        }
    }

    private bool InitPetSkillData()
    {
        // The tables are static, so the file is parsed once and reused by later Init calls. A file
        // with no universal records leaves this table empty, so it is parsed again each time.
        if (universalSkills == null || universalSkills.Count <= 0)
        {
            List<string> _allPet = new List<string>();
            List<string> _allUniversalSkillType = new List<string>();

            universalSkills = new Dictionary<string, List<PetSkill>>();
            passiveSkills = new Dictionary<string, List<PetSkill>>();
            inBornSkills = new Dictionary<string, List<PetSkill>>();

            FileIO file = new FileIO("d", "ti_chongwu_jineng.dat", true);
            if (file.CheckFile())
            {
                try
                {
                    // Record layout, in read order: a short count, then for each record an int id,
                    // the name, the icon id as a decimal string, the description, a byte big type,
                    // an int small type, the small-type name and a pet list string.
                    int iLen = file.GetShort();
                    for (int i = 0; i < iLen; i++)
                    {
                        PetSkill skill = new PetSkill();
                        skill.iSkillId = file.GetInt();
                        skill.strName = file.GetString();
                        // int.Parse throws on a non-numeric icon id, and that lands in the catch
                        // below.
                        skill.strIcon = Control.skillManager.GetResource(int.Parse(file.GetString()));
                        skill.strDes = file.GetString();
                        skill.iBigType = (PetSkillTyee)file.GetByte();
                        skill.iSmallType = file.GetInt();
                        skill.strSmallType = file.GetString();
                        string strGenPet = file.GetString();

                        // Universal skills are grouped by small-type name; their pet list is not
                        // used.
                        if (skill.iBigType == PetSkillTyee.EUniversal)
                        {
                            if (!_allUniversalSkillType.Contains(skill.strSmallType))
                            {
                                _allUniversalSkillType.Add(skill.strSmallType);
                            }

                            if (!universalSkills.ContainsKey(skill.strSmallType))
                            {
                                universalSkills.Add(skill.strSmallType, new List<PetSkill>());
                            }
                            universalSkills[skill.strSmallType].Add(skill);
                        }
                        else if (skill.iBigType == PetSkillTyee.EInborn)
                        {
                            // Pet list entries are split by '|' and fields by ','. The second
                            // field is the pet name, and entries with fewer than two fields are
                            // skipped. For "3,Foo|x|5,Bar" the skill goes to Foo and Bar.
                            string[] kindIds = strGenPet.Split('|');
                            if (kindIds != null && kindIds.Length > 0)
                            {
                                for (int j = 0; j < kindIds.Length; j++)
                                {
                                    string[] kind_name = kindIds[j].Split(',');
                                    if (kind_name.Length < 2)
                                    {
                                        continue;
                                    }
                                    string _petName = kind_name[1];
                                    if (!_allPet.Contains(_petName))
                                    {
                                        _allPet.Add(_petName);
                                    }
                                    if (!inBornSkills.ContainsKey(_petName))
                                    {
                                        inBornSkills.Add(_petName, new List<PetSkill>());
                                    }
                                    // A skill already listed for this pet under the same id is not
                                    // added again, so a repeated pet entry yields one copy.
                                    bool isExist = false;
                                    foreach (PetSkill _skill in inBornSkills[_petName])
                                    {
                                        if (skill.iSkillId == _skill.iSkillId)
                                        {
                                            isExist = true;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                    if (!isExist)
                                    {
                                        inBornSkills[_petName].Add(skill);
                                    }
                                }
                            }

                        }
                        else if (skill.iBigType == PetSkillTyee.EPassive)
                        {
                            // Same pet list parsing as for inborn skills, but without the id
                            // check, so a pet listed twice gets the skill twice.
                            string[] kindIds = strGenPet.Split('|');
                            if (kindIds != null && kindIds.Length > 0)
                            {
                                for (int j = 0; j < kindIds.Length; j++)
                                {
                                    string[] kind_name = kindIds[j].Split(',');
                                    if (kind_name.Length < 2)
                                    {
                                        continue;
                                    }
                                    string _petName = kind_name[1];
                                    if (!_allPet.Contains(_petName))
                                    {
                                        _allPet.Add(_petName);
                                    }
                                    if (!passiveSkills.ContainsKey(_petName))
                                    {
                                        passiveSkills.Add(_petName, new List<PetSkill>());
                                    }
                                    passiveSkills[_petName].Add(skill);
                                }
                            }
                        }
                    }
                    // The arrays are built only when the whole loop succeeds. After an exception
                    // the universal table is cleared so the file is parsed again, and the method returns false.
                    allPet = _allPet.ToArray();
                    allUniversalSkillType = _allUniversalSkillType.ToArray();
                    // The left list starts on the pet names.
                    showLeftTags = allPet;
					petSlide.MaxLength = guiRes.rects[51].height * showLeftTags.Length;
                }
                catch (System.Exception)
                {
                    universalSkills.Clear();
                    return false;
                }
            }
            else
            {
                // A missing file shows an alert and reports false.
                Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TYPE_STRING, TipsInfoType.MessageThenClose, "宠物技能库数据加载失败!请重新登录再试!"));
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Loads a 60x60 icon for each skill with a non-empty icon name. A null list is ignored.
    /// </summary>
    private static void LoadSkillIcon(List<PetSkill> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (PetSkill skill in list)
        {
			if (skill.strIcon != string.Empty)
			{
				skill.icon = Resource.GetIcon(skill.strIcon, 60, 60);
			}
        }
    }

    /// <summary>
    /// Releases icons loaded by LoadSkillIcon and clears the reference. Skills whose icon is null
    /// or whose icon name is empty are skipped.
    /// </summary>
    private static void FreeSkillIcon(List<PetSkill> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (PetSkill skill in list)
        {
			if (skill.strIcon != string.Empty && skill.icon != null)
			{
				Resource.FreeIcon(skill.strIcon);
				skill.icon = null;
			}
        }
    }

    /// <summary>
    /// Walks only the universal and inborn tables. The passive tab never reaches SetShowSkill, so
    /// passive lists get no icons from this class.
    /// </summary>
    private void FreeAllSkillIcon()
    {
        foreach (List<PetSkill> skills in universalSkills.Values)
        {
            foreach (PetSkill skill in skills)
            {
                if (skill.strIcon != string.Empty && skill.icon != null)
                {
                    Resource.FreeIcon(skill.strIcon);
                    skill.icon = null;
                }
            }
        }
        foreach (List<PetSkill> skills in inBornSkills.Values)
        {
            foreach (PetSkill skill in skills)
            {
                if (skill.strIcon != string.Empty && skill.icon != null)
                {
                    Resource.FreeIcon(skill.strIcon);
                    skill.icon = null;
                }
            }
        }
    }

    /// <summary>
    /// Clears the singleton, so the next Instance builds a new object, but the static tables, page
    /// and selection fields are kept.
    /// </summary>
    public void Free()
    {
        guiRes.Free();
        guiRes = null;
        petSkillDataGUI = null;
        FreeAllSkillIcon();
    }

    public void Open()
    {
        guiData.isShow = true;
    }

    public void Close()
    {
        guiData.isShow = false;
        // Closing also releases guiRes, so reopening needs Instance and Init again.
        Free();
    }

    public void Draw()
    {
        if (guiData != null && guiData.isShow)
        {
            // Draws only while shown, with ShowWindow as the window callback, no title and no
            // style.
            GUI.Window(guiData.id
                     , new Rect(guiData.x
                              , guiData.y
                              , guiData.width
                              , guiData.height)
                     , ShowWindow
                     , string.Empty
                     , GUIStyle.none);
        }
    }

    private void ShowWindow(int iWindowID)
    {
        // Controls respond only while this window has focus; the flag is set back to true at the
        // end.
        GUI.enabled = guiData.isFocus;
        Graphics.DrawUIGB(0);
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]); // 左边大背景
        GUI.DrawTexture(guiRes.rects[106], guiRes.images[106]); // 左边列表背景
        DrawLeftTags();
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]); // 中间下方说明背景
        GUI.Label(guiRes.rects[7], "说明", CommonText.str18middleStyles[2]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]); // 中间下方描述文字背景
        GUI.DrawTexture(guiRes.rects[9], guiRes.images[8]); // 中间标题背景
        // SelectionGrid returns the passed index unless a tab is clicked this frame, so the event
        // below fires once per click.
        iClickTag = GUI.SelectionGrid(guiRes.rects[84], iSelectedTag, tagContent, tagContent.Length, CommonStyle.selectionGridStyle2);
        if (iClickTag != iSelectedTag)
        {
             GUIEvent(GUIEventType.SELECTED_GRID);
        }

        DrawSkills();
        
        if (GUI.Button(guiRes.rects[58], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(GUIEventType.CLOSE_SELF);
            return;
        }

        GUI.enabled = true;
    }

    /// <summary>
    /// Switches the shown tab to iClickTag when it differs from iSelectedTag. Failing branches
    /// return before iSelectedTag changes, so the grid keeps showing the old tab.
    /// </summary>
    private static void SetSelectedTag()
    {
        if (iClickTag != iSelectedTag)
        {
            if (!hadLoadSkillData)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TYPE_STRING, TipsInfoType.MessageThenClose, "宠物技能库数据加载失败!请重新登录再试!"));
                return;
            }
            switch (iClickTag)
            {
                case 0: // 天生技能
                    if (allPet == null || allPet.Length < 1)
                    {
                        Control.guiManager.OpenGUI(new ShowInfoGUI(false, "数据读取错误,请重启后再试!"));
                        return;
                    }
                    // Stores the universal tab's row and restores the last pet row before allPet
                    // is indexed.
                    iLastSelectedSkillType = iSelectedLeftTag;
                    iSelectedLeftTag = iLastSelectedPet;
                    string _allPet = allPet[iSelectedLeftTag];
                    if (!inBornSkills.ContainsKey(_allPet))
                    {
                        inBornSkills.Add(_allPet, new List<PetSkill>());
                    }
                    SetShowSkill(inBornSkills[_allPet]);

                    showLeftTags = allPet;
                    break;
                case 1: // 通用技能
                    // An empty universal table shows a message instead of switching.
                    if (universalSkills == null || universalSkills.Count < 1)
                    {
                        Control.guiManager.OpenGUI(new ShowInfoGUI(false, "暂未开放,敬请期待"));
                        return;
                    }
                    // Reverse of the swap in case 0: stores the pet row and restores the last
                    // skill-type row.
                    iLastSelectedPet = iSelectedLeftTag;
                    iSelectedLeftTag = iLastSelectedSkillType;
                    string _allUniversalSkillType = allUniversalSkillType[iSelectedLeftTag];
                    if (!universalSkills.ContainsKey(_allUniversalSkillType))
                    {
                        return;
                    }
                    SetShowSkill(universalSkills[_allUniversalSkillType]);
                    showLeftTags = allUniversalSkillType;
                    break;
                case 2: // 被动技能
                    // The passive tab always shows a message and returns, so it is never selected.
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "暂未开放,敬请期待"));
                    return;
            }
            iSelectedTag = iClickTag;
        }
    }

    /// <summary>
    /// Frees the old list's icons before replacing it, resets to page 1 with no selection, then
    /// loads the new icons.
    /// </summary>
    private static void SetShowSkill(List<PetSkill> list)
    {
        FreeSkillIcon(showSkills);
        showSkills = list;
        iStartSkillIndex = 0;

        iCurrPage = 1;
        // Pages are the count divided by 12, rounded up, with at least one. 25 skills give 25 / 12
        // + 1 = 3, 24 give 2, and 0 give 1.
        if (showSkills.Count <= 12)
        {
            iMaxPage = 1;
        }
        else if ((showSkills.Count % 12) == 0)
        {
            iMaxPage = showSkills.Count / 12;
        }
        else
        {
            iMaxPage = showSkills.Count / 12 + 1;
        }
        
        iSelectedSkill = -1;
        LoadSkillIcon(showSkills);
    }

    private void DrawLeftTags()
    {
        // With no tags it draws an empty label in the description area and stops.
        if (showLeftTags == null || showLeftTags.Length < 1)
        {
			GUI.Label(guiRes.rects[20], string.Empty, CommonText.str18middleStyles[2]);
            return;
        }

        // Resource rects are shifted by minus rects[51]'s origin plus the slide offset. Each row
        // then moves down by one rects[51].height.
        Vector2 slidePos = new Vector2(-guiRes.rects[51].x, petSlide.CurrSlidePos - guiRes.rects[51].y);
        GUI.BeginGroup(guiRes.rects[45]);
		for (int i = 0; i < showLeftTags.Length; i++)
		{
            // The selected row uses images 108 and 114; the others use 110 and 125.
            if (i == iSelectedLeftTag)
            {
                GUI.DrawTexture(OffsetRect(guiRes.rects[108], slidePos), guiRes.images[108]);
                GUI.DrawTexture(OffsetRect(guiRes.rects[114], slidePos), guiRes.images[114]);
            }
            else
            {
                GUI.DrawTexture(OffsetRect(guiRes.rects[108], slidePos), guiRes.images[110]);
                GUI.DrawTexture(OffsetRect(guiRes.rects[114], slidePos), guiRes.images[125]);
            }
            
            GUI.Label(OffsetRect(guiRes.rects[109], slidePos), showLeftTags[i], CommonText.str18leftStyles[2]);
			if (GUI.Button(OffsetRect(guiRes.rects[108], slidePos), string.Empty, GUIStyle.none))
			{
				// A button press selects the row only while petSlide.IsClick is true.
				if(petSlide.IsClick)
				{
	                iClickLeftTag = i;
					GUIEvent(GUIEventType.SELECTED_LABEL);
				}
			}
			slidePos.y += guiRes.rects[51].height;
		}
		GUI.EndGroup();
    }

    private void DrawSkills()
    {
        // Previous is enabled only past page 1 and next only before the last page. This keeps
        // iCurrPage within 1 to iMaxPage.
        if (iCurrPage > 1)
        {
            GUI.enabled = true;
        }
        else
        {
            GUI.enabled = false;
        }

        if (GUI.Button(guiRes.rects[32], string.Empty, CommonStyle.leftPageButtonStyle2))
        {
            GUIEvent(GUIEventType.PRE_PAGE);
        }
        GUI.Label(guiRes.rects[35], string.Format("{0}/{1}", iCurrPage, iMaxPage), CommonText.str18middleStyles[2]);
        if (iCurrPage < iMaxPage)
        {
            GUI.enabled = true;
        }
        else
        {
            GUI.enabled = false;
        }

        if (GUI.Button(guiRes.rects[33], string.Empty, CommonStyle.rightPageButtonStyle2))
        {
            GUIEvent(GUIEventType.NEXT_PAGE);
        }

        GUI.enabled = true;
        int iSkillButtonIndex = 0;
        // Fills up to 12 cells starting at iStartSkillIndex. A null entry still uses a cell but
        // draws only its name background. With 14 skills on page 2, the start is 12, two cells are
        // drawn and ten stay empty.
        for (int i = iStartSkillIndex; i < showSkills.Count; i++)
        {
            if (iSkillButtonIndex >= 12)
            {
                break;
            }
            GUI.DrawTexture(skillNameBgRects[iSkillButtonIndex], guiRes.images[6]);
            if (showSkills[i] != null)
            {
                if (GUI.Button(skillTexRects[iSkillButtonIndex], string.Empty, CommonStyle.skillButtonStyle2))
                {
                    // The stored index is absolute in showSkills, so the highlight stays tied to
                    // that skill across pages.
                    iSelectedSkill = i;
                    strSkillDes = showSkills[i].strDes;
                }
                if (iSelectedSkill == i)
                {
                    // Selection is shown by drawing the button's active background over the cell.
                    GUI.DrawTexture(skillTexRects[iSkillButtonIndex], CommonStyle.skillButtonStyle2.active.background);
                }
                if (showSkills[i].icon != null)
                {
                    GUI.DrawTexture(skillTexRects[iSkillButtonIndex], showSkills[i].icon);
                }
                GUI.Label(skillNameRects[iSkillButtonIndex], showSkills[i].strName, CommonText.str14middleStyles[2]);
            }
            iSkillButtonIndex++;
        }

        // Cells after the last skill get the empty-slot images.
        for (int i = iSkillButtonIndex; i < 12; i++)
        {
            GUI.DrawTexture(skillTexRects[i], guiRes.images[11]);
            GUI.DrawTexture(skillTexRects[i], guiRes.images[47]);
            GUI.DrawTexture(skillNameBgRects[i], guiRes.images[6]);
        }

        GUI.Label(guiRes.rects[20], strSkillDes, CommonText.str18middleStyles[2]); // 显示选中技能详细属性
    }

    private Rect OffsetRect(Rect rect, Vector2 pos)
    {
        return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
    }

    public GuiData GetGUIData()
    {
        return guiData;
    }

    /// <summary>
    /// While a filter is set, events other than filterEvent are dropped; -1 means no filter. The
    /// status type is recorded before the focus check, so it changes even when the window lacks
    /// focus.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        if (guiData.filterEvent != -1 && guiData.filterEvent != eventType)
        {
            return;
        }
        Control.guiManager.currentGUIStatusType = eventType;

        if (!guiData.isFocus)
        {
            return;
        }
        if (eventType == GUIEventType.CLOSE_SELF)
        {
            Control.guiManager.CloseGUI();
            return;
        }
        switch (eventType)
        {
            case GUIEventType.SELECTED_LABEL:
                // Reloads the grid only when a different row is clicked. The row indexes the list
                // for the current tab.
                if (iClickLeftTag != iSelectedLeftTag)
                {
                    iSelectedLeftTag = iClickLeftTag;
                    switch (iSelectedTag)
                    {
                        case 0: // 天生技能
                            string _allPet = allPet[iSelectedLeftTag];
                            if (!inBornSkills.ContainsKey(_allPet))
                            {
                                inBornSkills.Add(_allPet, new List<PetSkill>());
                            }
                            SetShowSkill(inBornSkills[_allPet]);
                            break;
                        case 1: // 通用技能
                            string _allUniversalSkillType = allUniversalSkillType[iSelectedLeftTag];
                            if (!universalSkills.ContainsKey(_allUniversalSkillType))
                            {
                                return;
                            }
                            SetShowSkill(universalSkills[_allUniversalSkillType]);
                            break;
                        case 2: // 被动技能
                            return;
                    }
                }
                break;
            case GUIEventType.SELECTED_GRID:
                // The left list may have changed length, so the scroll length is worked out again.
                SetSelectedTag();
				if (showLeftTags != null)
				{
					petSlide.MaxLength = guiRes.rects[51].height * showLeftTags.Length;
				}
                break;
            case GUIEventType.CLICK_PAGE:
                break;
            case GUIEventType.PRE_PAGE:
                // Moves the grid one page. The page buttons are disabled at the bounds, so the
                // start stays inside the list.
                iStartSkillIndex -= 12;
                iCurrPage--;
                break;
            case GUIEventType.NEXT_PAGE:
                iStartSkillIndex += 12;
                iCurrPage++;
                break;
        }
    }

    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }

    /// <summary>
    /// Scrolls the left list only while focused.
    /// </summary>
    public void Action()
    {
        if (guiData != null && guiData.isFocus)
        {
            petSlide.Update();
        }
    }

    /// <summary>
    /// No button index is reported.
    /// </summary>
    public int CurrentClickButton()
    {
        return -1;
    }

    /// <summary>
    /// Hint boxes are not drawn.
    /// </summary>
    public void DrawHintBox(Rect targetposition, bool showme, HintType type) { }
}
