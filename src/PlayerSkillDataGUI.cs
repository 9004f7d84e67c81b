/*
 * A singleton Unity IMGUI window that shows the player's skills in three tabs: a grid of active
 * skills with a row of equip slots, a two-column list of normal passive skills, and a profession
 * tab that only shows a notice. Instance chooses the tab, and Init builds every layout rect from
 * offsets between resource rects and asks Control.playerManager to load icons and skill data. Each
 * frame, Draw opens the window and ShowWindow draws the tabs, the current tab's content and the
 * detail panel for the selected skill. Every button click becomes a numeric event, and GUIEvent
 * turns it into selection state or a playerManager request. Action animates the level-up markers
 * flagged through the static Set*Status methods, and the tab, selection and flag fields are
 * static, so they are shared by every instance.
 */
using System;
using UnityEngine;

public class PlayerSkillDataGUI : IGUI
{
    /// <summary>
    /// Tab indices; they also index tagRect and tagContent, so their order must match the label
    /// array.
    /// </summary>
    public const int TAG_INITIATIVE = 0;
    public const int TAG_NORMAL_PASSIVE = 1;
    public const int TAG_PROFESSION_PASSIVE = 2;

    private const int GUI_ID = GUIDef.GUI_PlayerSkillDataGUI;

    /// <summary>
    /// Event ids passed to GUIEvent. Values from 10 upward are bases: a clicked cell's event is
    /// base plus cell index, so 12 is initiative skill 2, 21 is equip slot 1 and 33 is passive
    /// skill 3.
    /// </summary>
    private const int EVENT_CLOSE = 0;
    private const int EVENT_SKILL_LEVEL_UP = 1;
    private const int EVENT_SKILL_WIELD = 2;
    private const int EVENT_SKILL_WIELD_REMOVE = 3;
    private const int EVENT_SKILL_GROW_UP = 4;
    private const int EVENT_CLICK_TAG = 6;
    private const int EVENT_INITIATIVE_START = 10;
    private const int EVENT_INITIATIVE_EQUIPED_START = 20;
    private const int EVENT_PASSIVE_START = 30;

    /// <summary>
    /// Operation codes passed to HandleEquipSkill to tell unloading from equipping.
    /// </summary>
    private const int SKILL_OPERATION_UNLOAD = 0;
    private const int SKILL_OPERATION_EQUIP = 1;

    /// <summary>
    /// Option ids handed to TipsInfoGUI when the skill bar is full.
    /// </summary>
    private const int OPTION_CLOSE = 1;
    private const int OPTION_SURE = 2;

    /// <summary>
    /// Layout sizes: 8 initiative cells in rows of 3, 5 equip slots and 10 normal passive cells.
    /// The Rect and flag arrays are sized from these, so the skill data must not exceed them.
    /// </summary>
    private const int INITIATIVE_SKILL_SUM = 8;
    private const int INITIATIVE_SKILLS_COLS = 3;
    private const int INITIATIVE_SKILL_EQUIPS_NUM = 5;
    private const int NORMAL_PASSIVE_SKILL_SUM = 10;

    /// <summary>
    /// iClickTag is the requested tab and iSelectedTag the shown one; SetSelectedTag copies one to
    /// the other only when the request is allowed.
    /// </summary>
    static int iSelectedTag;
    static int iClickTag;
    private string[] tagContent = { "主动技能", "通用被动", "职业被动" };
    private Rect[] tagRect;


    GuiData guiData;
    GUIResource guiRes;

    /// <summary>
    /// Index of the highlighted cell in the current tab, or -1; it is static, so it survives
    /// closing and reopening.
    /// </summary>
    private static int iSelectedSkill;
    /// <summary>
    /// iSelectedEquip is the highlighted equip slot or -1; iSkillIndex is the initiative skill
    /// index resolved from either selection in the last drawn frame, and the equip and unload
    /// events use it.
    /// </summary>
    private int iSelectedEquip;
    private int iSkillIndex;

    #region TAG_INITIATIVE
    private float fSkillWidthGrowth;
    private float fSkillHeightGrowth;
    private float fArrowWidthGrowth;
    private float fArrowHeightGrowth;
    private float fEquipWidthGrowth;

    /// <summary>
    /// True when the last initiative click was on an equip slot rather than on the skill grid; it
    /// decides which selection resolves iSkillIndex.
    /// </summary>
    private bool isSelectedEquip = false;   

    /// <summary>
    /// UpBase rects are the resting positions of the level-up markers and UpReal rects the animated
    /// copies that Action moves.
    /// </summary>
    private Rect[] initiativeSkillTexRects;
    private Rect[] initiativeSkillArrowRects;
    private Rect[] initiativeSkillUpBaseRects;
    private Rect[] initiativeSkillUpRealRects;
    private Rect[] initiativeSkillUsedRects;
    /// <summary>
    /// Per-cell flags that start the marker animation; static so the Set*Status methods can write
    /// them without an instance.
    /// </summary>
    private static bool[] initiativeSkillCanLevel;
    private Texture2D lockSkillTex;
    #endregion

    #region TAG_NORMAL_PASSIVE
    private Rect[] normalPassiveSkillNameRects;
    private Rect[] normalPassiveSkillTexRects;
    private Rect[] normalPassiveLineRects;
    private Rect[] normalPassiveSkillUpBaseRects;
    private Rect[] normalPassiveSkillUpRealRects;
    private static bool[] normalPassiveSkillCanLevel;
    #endregion

    /// <summary>
    /// Skill shown in the detail panel. The initiative tab re-resolves it every frame from the
    /// indices, while the passive tab sets it directly on click.
    /// </summary>
    private static SkillData selectedSkill;
    /// <summary>
    /// Height of the marker bob, scaled by Utils.scaleY in Init, and its upward speed per second.
    /// </summary>
    private float LEVEL_UP_TAG_HEIGHT = 5;
    private float LEVEL_UP_TAG_SPEED = 25;

    private static PlayerSkillDataGUI daemonGUI = null;
    private PlayerSkillDataGUI() { }
    /// <summary>
    /// Returns the single shared window and requests the given tab. The flag arrays are allocated
    /// only with a new instance, so any level-up flags set earlier are lost once Free has cleared
    /// daemonGUI.
    /// </summary>
    public static PlayerSkillDataGUI Instance(int tag = TAG_INITIATIVE)
    {
        if (daemonGUI == null)
        {
            daemonGUI = new PlayerSkillDataGUI();
            initiativeSkillCanLevel = new bool[INITIATIVE_SKILL_SUM];
            normalPassiveSkillCanLevel = new bool[NORMAL_PASSIVE_SKILL_SUM];
        }
        iClickTag = tag;
        // Applies the requested tab at once. Asking for the profession tab opens a notice and
        // keeps the previous tab.
        SetSelectedTag();
        return daemonGUI;
    }

    /// <summary>
    /// Builds the window data and all layout rects, then starts loading the skill data. It must run
    /// before Draw or Action, which use guiData, guiRes and the rect arrays.
    /// </summary>
    public void Init()
    {
        guiRes = new GUIResource("PlayerSkillDataGUI", true, -1, -1);

        #region guiData
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUI_ID;
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        guiData.isSingleUI = true;
        #endregion

        #region INITIATIVE_TAG
        // Cell spacing comes from the gap between two sample rects in the resource layout, so the
        // grid follows the resource file rather than fixed pixel values.
        float iSkillWidth = guiRes.rects[25].x - guiRes.rects[21].x;
        float iSkillHeight = guiRes.rects[30].y - guiRes.rects[21].y;
        float iArrowWidth = guiRes.rects[26].x - guiRes.rects[22].x;
        float iArrowHeight = guiRes.rects[31].y - guiRes.rects[22].y;
        float isEquipWidth = guiRes.rects[54].x - guiRes.rects[51].x;
        // Offset of the marker from its icon. The same offset is applied to both the initiative
        // and the passive icons.
        float lvlUpIndicatorOffsetX = guiRes.rects[110].x - guiRes.rects[72].x;
        float lvlUpIndicatorOffsetY = guiRes.rects[110].y - guiRes.rects[72].y;

        initiativeSkillTexRects = new Rect[INITIATIVE_SKILL_SUM];
        initiativeSkillArrowRects = new Rect[INITIATIVE_SKILL_SUM];
        initiativeSkillUpBaseRects = new Rect[INITIATIVE_SKILL_SUM];
        initiativeSkillUpRealRects = new Rect[INITIATIVE_SKILL_SUM];
        initiativeSkillUsedRects = new Rect[INITIATIVE_SKILL_EQUIPS_NUM];

        // init skill icon rects.
        for (int i = 0; i < INITIATIVE_SKILL_SUM; i++)
        {
            // Cell i sits at column i % 3 and row i / 3; for example, cell 4 lands one step right
            // and one step down from rects[20].
            int col = i % INITIATIVE_SKILLS_COLS;
            int row = i / INITIATIVE_SKILLS_COLS;

            // texture rect
            initiativeSkillTexRects[i] = guiRes.rects[20];
            initiativeSkillTexRects[i].x = guiRes.rects[20].x + iSkillWidth * col;
            initiativeSkillTexRects[i].y = guiRes.rects[20].y + iSkillHeight * row;

            // indicator rect
            initiativeSkillArrowRects[i] = guiRes.rects[22];
            // Arrow rects use a two-per-row grid, matching the two gaps between the three icons in
            // each row; arrow 3 lands at column 1, row 1.
            initiativeSkillArrowRects[i].x = guiRes.rects[22].x + iArrowWidth * (i % 2);
            initiativeSkillArrowRects[i].y = guiRes.rects[22].y + iArrowHeight * (i / 2);

            // lvl indicator rect
            initiativeSkillUpBaseRects[i] = guiRes.rects[110];
            initiativeSkillUpBaseRects[i].x = initiativeSkillTexRects[i].x + lvlUpIndicatorOffsetX;
            initiativeSkillUpBaseRects[i].y = initiativeSkillTexRects[i].y + lvlUpIndicatorOffsetY;
            // The animated marker starts at its resting position.
            initiativeSkillUpRealRects[i] = initiativeSkillUpBaseRects[i];
        }

        //init skill used rects.
        for (int i = 0; i < INITIATIVE_SKILL_EQUIPS_NUM; i++)
        {
            initiativeSkillUsedRects[i] = guiRes.rects[51];
            // For i below 5, i % 5 is just i, so the slots sit in a single row.
            initiativeSkillUsedRects[i].x = guiRes.rects[51].x + isEquipWidth * (i % INITIATIVE_SKILL_EQUIPS_NUM);
        }

        // No equip slot and no resolved skill at the start.
        iSelectedEquip = -1;
        iSkillIndex = -1;

        #endregion
        #region TopTags init
        // Tab button rects, indexed by the TAG_* constants.
        tagRect = new Rect[3];
        tagRect[0] = guiRes.rects[115];
        tagRect[1] = guiRes.rects[117];
        tagRect[2] = guiRes.rects[152];
        #endregion

        #region TAG_NORMAL_PASSIVE
        // init normalpassive rect.
        float nameHeight = guiRes.rects[120].y - guiRes.rects[112].y;
        float texHeight = guiRes.rects[102].y - guiRes.rects[72].y;
        normalPassiveSkillNameRects = new Rect[NORMAL_PASSIVE_SKILL_SUM];
        normalPassiveSkillTexRects = new Rect[NORMAL_PASSIVE_SKILL_SUM];
        normalPassiveLineRects = new Rect[NORMAL_PASSIVE_SKILL_SUM];
        normalPassiveSkillUpBaseRects = new Rect[NORMAL_PASSIVE_SKILL_SUM];
        normalPassiveSkillUpRealRects = new Rect[NORMAL_PASSIVE_SKILL_SUM];
        float nameWidth = guiRes.rects[119].x - guiRes.rects[112].x;
        float texWidth = guiRes.rects[70].x - guiRes.rects[72].x;
        float lineHeight = guiRes.rects[113].y - guiRes.rects[114].y;

        // Passive cells form two columns, with i % 2 as the column and i / 2 as the row; for
        // example, cell 5 sits in the right column of row 2.
        for (int i = 0; i < NORMAL_PASSIVE_SKILL_SUM; i++)
        {
            normalPassiveSkillNameRects[i] = guiRes.rects[112];
            normalPassiveSkillNameRects[i].x = guiRes.rects[112].x + ((i % 2) * nameWidth);
            normalPassiveSkillNameRects[i].y = guiRes.rects[112].y + ((i / 2) * nameHeight);

            normalPassiveSkillTexRects[i] = guiRes.rects[72];
            normalPassiveSkillTexRects[i].x = guiRes.rects[72].x + ((i % 2) * texWidth);
            normalPassiveSkillTexRects[i].y = guiRes.rects[72].y + ((i / 2) * texHeight);

            normalPassiveLineRects[i] = guiRes.rects[114];
            // Separator lines are stacked only vertically, one per step of lineHeight.
            normalPassiveLineRects[i].y = guiRes.rects[114].y + i * lineHeight;

            normalPassiveSkillUpBaseRects[i] = guiRes.rects[110];
            normalPassiveSkillUpBaseRects[i].x = normalPassiveSkillTexRects[i].x + lvlUpIndicatorOffsetX;
            normalPassiveSkillUpBaseRects[i].y = normalPassiveSkillTexRects[i].y + lvlUpIndicatorOffsetY;
            normalPassiveSkillUpRealRects[i] = normalPassiveSkillUpBaseRects[i];
        }
        #endregion

        // Scales the bob height to the screen. Each new instance starts again from the field value
        // of 5.
        LEVEL_UP_TAG_HEIGHT *= Utils.scaleY;

        #region init skill data.
        Control.playerManager.LoadInitiativeSkillIcons(true);
        Control.playerManager.CheckSkillLevelUpCondition();

        // Passive skill data is fetched only once per session; afterwards only its icons need
        // reloading.
        if (PlayerManager.hadGetPassiveSkillData == false)
        {
            Control.playerManager.HandleGetPassiveSkill(true, null);
        }
        else
        {
            Control.playerManager.LoadNormalPassiveSkillIcons(true);
        }
        #endregion

        // Lock overlay drawn on equip slots that are still locked; Free unloads it.
        lockSkillTex = (Texture2D)Resources.Load("UI3/sys1_jinengsuoding", typeof(Texture2D));
    }
    /// <summary>
    /// Releases the layout resources and icons and clears the singleton, so the next Instance call
    /// builds a fresh window that needs Init again.
    /// </summary>
    public void Free()
    {
        guiRes.Free();
        guiRes = null;

        daemonGUI = null;

        Control.playerManager.FreeInitiativeSkillIcons();
        Control.playerManager.FreeNormalPassiveSkillIcons();
        Resources.UnloadAsset(lockSkillTex);
    }
    public void Open()
    {
        guiData.isShow = true;
    }
    /// <summary>
    /// Hides the window and releases it; the object must not be drawn again afterwards.
    /// </summary>
    public void Close()
    {
        guiData.isShow = false;
        Free();
    }

    /// <summary>
    /// Does nothing until Init has run and Open has been called; otherwise it hands ShowWindow to
    /// GUI.Window with no title or frame style.
    /// </summary>
    public void Draw()
    {
        if (guiData == null) return;
        if (guiData.isShow == false) return;

        GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), ShowWindow, "", GUIStyle.none);
    }

    /// <summary>
    /// Draws one frame in order: background, tab bar, tab content, the detail panel (which reads
    /// the selectedSkill just resolved by the tab content), the count badges and the close button.
    /// </summary>
    private void ShowWindow(int iWindowID)
    {
        #region - draw background -
        // draw background image.
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[106], guiRes.images[106]);
        GUI.DrawTexture(guiRes.rects[107], guiRes.images[107]);
        GUI.DrawTexture(guiRes.rects[74], guiRes.images[74]);
        GUI.DrawTexture(guiRes.rects[84], guiRes.images[84]);
        GUI.DrawTexture(guiRes.rects[86], guiRes.images[86]);
        GUI.DrawTexture(guiRes.rects[87], guiRes.images[87]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[9], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);
        GUI.DrawTexture(guiRes.rects[24], guiRes.images[24]);
        GUI.DrawTexture(guiRes.rects[80], guiRes.images[80]);
        // Several slots reuse another slot's texture (81 takes image 33, 85 takes image 8, and so
        // on), so the rect and image indices are not always equal and each pair must be kept as
        // written.
        GUI.DrawTexture(guiRes.rects[81], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[82], guiRes.images[82]);
        GUI.DrawTexture(guiRes.rects[83], guiRes.images[83]);
        GUI.DrawTexture(guiRes.rects[85], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[88], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[89], guiRes.images[13]);
        GUI.DrawTexture(guiRes.rects[90], guiRes.images[24]);
        GUI.DrawTexture(guiRes.rects[91], guiRes.images[80]);
        GUI.DrawTexture(guiRes.rects[92], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[93], guiRes.images[82]);
        GUI.DrawTexture(guiRes.rects[94], guiRes.images[83]);
        GUI.DrawTexture(guiRes.rects[95], guiRes.images[95]);
        #endregion

        for (int i = 0; i < tagRect.Length; i++)
        {
            // The chosen tab uses texture 117 and the others 115; the label is drawn on top.
            if (iSelectedTag == i)
            {
                GUI.DrawTexture(tagRect[i], guiRes.images[117]);
            }
            else
            {
                GUI.DrawTexture(tagRect[i], guiRes.images[115]);
            }
            GUI.Label(tagRect[i], tagContent[i], CommonText.str18middleStyles[2]);
            // An invisible button over the label catches the click. Only the request is stored
            // here, and GUIEvent decides whether the tab changes.
            if (GUI.Button(tagRect[i], "",GUIStyle.none))
            {
                iClickTag = i;
                GUIEvent(EVENT_CLICK_TAG);
            }
        }

        switch (iSelectedTag)
        {
            case TAG_INITIATIVE:
                DrawInitiativeSkillTag(PlayerManager.initiativeSkillData, PlayerManager.skillEquip);
                break;
            case TAG_NORMAL_PASSIVE:
                DrawNormalPassiveSkillTag(PlayerManager.normalPassiveSkillData);
                break;
            // The profession tab draws nothing; SetSelectedTag never makes it the shown tab.
            case TAG_PROFESSION_PASSIVE:
                break;
        }
        DrawSelectedSkill();

        // if anyone is able to take level.
        if (PlayerManager.iCanLevelUpInitiativeSkillCount > 0)
        {
            GUI.DrawTexture(guiRes.rects[108], guiRes.images[108]);
            GUI.Label(guiRes.rects[128], "" + PlayerManager.iCanLevelUpInitiativeSkillCount, CommonText.str18middleStyles[2]);
        }

        if (PlayerManager.iCanLevelUpNormalPassiveeSkillCount > 0)
        {
            GUI.DrawTexture(guiRes.rects[109], guiRes.images[108]);
            GUI.Label(guiRes.rects[129], "" + PlayerManager.iCanLevelUpNormalPassiveeSkillCount, CommonText.str18middleStyles[2]);
        }

        // close button
        if (GUI.Button(guiRes.rects[105], "", CommonStyle.closeButtonStyle2))
        {
            GUIEvent(EVENT_CLOSE);
            return;
        }

    }

    /// <summary>
    /// Draws the skill grid and the equip slots, then works out which skill the detail panel shows.
    /// </summary>
    private void DrawInitiativeSkillTag(SkillData[] skills, int[] skillEquip)
    {
        if (skills != null)
        {
            //draw skill icons
            int learnedCount = 0;
            // Loops over event ids so a click can pass ia straight to GUIEvent; index is the array
            // slot. A skills array longer than 8 would overrun initiativeSkillTexRects.
            for (int ia = EVENT_INITIATIVE_START; ia < skills.Length + EVENT_INITIATIVE_START; ia++)
            {
                int index = ia - EVENT_INITIATIVE_START;
                if (skills[index] == null) continue;

                // skill icon button.
                if (GUI.Button(initiativeSkillTexRects[index], "", CommonStyle.skillButtonStyle2))
                {
                    GUIEvent(ia);
                }

                // The highlight is drawn after the button, so it covers the button's normal
                // background.
                if (iSelectedSkill == index)
                {
                    GUI.DrawTexture(initiativeSkillTexRects[index], CommonStyle.skillButtonStyle2.active.background);
                }

                // skill icon.
                if (skills[index].isLearn)
                {
                    if (skills[index].icon)
                    {
                        GUI.DrawTexture(initiativeSkillTexRects[index], skills[index].icon);
                    }
                }
                else
                {
                    if (skills[index].grayIcon)
                    {
                        GUI.DrawTexture(initiativeSkillTexRects[index], skills[index].grayIcon);
                    }
                }

                // skill lvlup indicator.
                if (skills[index].canLevelUp)
                {
                    GUI.DrawTexture(initiativeSkillUpRealRects[index], guiRes.images[110]);
                }
                learnedCount++;
            }

            // draw indicator between skill icons.
            if (learnedCount > 1)
            {
                // Turns the icon count into an arrow count, two per full row plus those of the
                // last partial row, less one. For 8 icons: 8/3*2 = 4, plus 8%3 = 2, minus 1 gives
                // 5 arrows. The converted value is also what the selection check below tests, and
                // it stays positive for any count of one or more.
                learnedCount = learnedCount / INITIATIVE_SKILLS_COLS * (INITIATIVE_SKILLS_COLS - 1) + learnedCount % INITIATIVE_SKILLS_COLS - 1;
                for (int i = 0; i < learnedCount; i++)
                {
                    GUI.DrawTexture(initiativeSkillArrowRects[i], guiRes.images[22]);
                }
            }

            // draw equiped skill icons.
            if (skillEquip != null)
            {
                for (int ia = EVENT_INITIATIVE_EQUIPED_START; ia < skillEquip.Length + EVENT_INITIATIVE_EQUIPED_START; ia++)
                {
                    int index = ia - EVENT_INITIATIVE_EQUIPED_START;

                    // Empty slots (-1) draw a disabled button. GUI.enabled is reset after each
                    // filled slot and again after the loop so later controls stay clickable.
                    GUI.enabled = skillEquip[index] != -1;

                    // skill icon
                    if (GUI.Button(initiativeSkillUsedRects[index], "", CommonStyle.skillButtonStyle2))
                    {
                        GUIEvent(ia);
                    }

                    // check if is skill unlocked.
                    if (skillEquip[index] == -1)
                    {
                        // IsSkillUnLock returns text for a locked slot or null; non-null text puts
                        // the lock overlay and that text on the empty slot.
                        if (Control.tipsGuildManager.IsSkillUnLock(index) != null)
                        {
                            GUI.DrawTexture(initiativeSkillUsedRects[index], lockSkillTex);
                            GUI.Label(initiativeSkillUsedRects[index], Control.tipsGuildManager.IsSkillUnLock(index), CommonText.str14middleStyles[14]);
                        }
                    }
                    else
                    {
                        if (iSelectedEquip == index)
                        {
                            GUI.DrawTexture(initiativeSkillUsedRects[index], CommonStyle.skillButtonStyle2.active.background);
                        }
                        // skillEquip holds indices into the skills array, so an equipped slot
                        // shows the icon of skills[skillEquip[index]].
                        if (skills[skillEquip[index]].icon)
                        {
                            GUI.DrawTexture(initiativeSkillUsedRects[index], skills[skillEquip[index]].icon);
                        }
                        GUI.enabled = true;
                    }
                }
            }

            GUI.enabled = true;

            //draw selected skill info
            if (learnedCount > 0)
            {
                // A slot selection resolves through skillEquip, so an empty slot gives -1 and the
                // range check below then clears selectedSkill.
                if (isSelectedEquip)
                {
                    iSkillIndex = skillEquip[iSelectedEquip];
                }
                else
                {
                    iSkillIndex = iSelectedSkill;
                }

                if (iSkillIndex >= 0 && iSkillIndex < skills.Length)
                {
                    selectedSkill = skills[iSkillIndex];
                }
                else
                {
                    selectedSkill = null;
                }
            }
        }
        GUI.DrawTexture(guiRes.rects[130], guiRes.images[11]);
        GUI.Label(guiRes.rects[48], "已分配技能", CommonText.str18middleStyles[14]);
        GUI.DrawTexture(guiRes.rects[49], guiRes.images[11]);
        GUI.DrawTexture(guiRes.rects[50], guiRes.images[11]);
    }

    /// <summary>
    /// Draws at most 10 passive skills in two columns; a skill does not change the selected skill
    /// until it is clicked.
    /// </summary>
    private void DrawNormalPassiveSkillTag(SkillData[] skills)
    {
        if (skills == null) return;

        for (int ia = EVENT_PASSIVE_START; ia < skills.Length + EVENT_PASSIVE_START; ia++)
        {
            int index = ia - EVENT_PASSIVE_START;
            // Caps the loop at the number of prepared rects, so extra skills are not drawn.
            if (index >= normalPassiveSkillNameRects.Length) break;
            if ((index % 2) == 0)
            {
                if (((index / 2) - 1) >= 0 && ((index / 2) - 1) < normalPassiveLineRects.Length)
                {
                    GUI.DrawTexture(normalPassiveLineRects[index / 2 - 1], guiRes.images[33]);
                }
            }

            // draw skill name
            GUI.Label(normalPassiveSkillNameRects[index], skills[index].strName, CommonText.str18leftStyles[14]);

            // draw skill icon.
            if (GUI.Button(normalPassiveSkillTexRects[index], "", CommonStyle.skillButtonStyle2))
            {
                // The passive tab sets selectedSkill here because GUIEvent only records the index
                // for passive events, and nothing re-resolves it per frame as the initiative tab
                // does.
                selectedSkill = skills[index];
                GUIEvent(ia);
            }

            if (iSelectedSkill == index)
            {
                GUI.DrawTexture(normalPassiveSkillTexRects[index], CommonStyle.skillButtonStyle2.active.background);
            }

            if (skills[index].isLearn)
            {
                if (skills[index].icon != null)
                {
                    GUI.DrawTexture(normalPassiveSkillTexRects[index], skills[index].icon);
                }
            }
            else
            {
                if (skills[index].grayIcon)
                {
                    GUI.DrawTexture(normalPassiveSkillTexRects[index], skills[index].grayIcon);
                }
            }

            // draw skill up indication
            if (skills[index].canLevelUp)
            {
                GUI.DrawTexture(normalPassiveSkillUpRealRects[index], guiRes.images[110]);
            }
        }
    }

    private void DrawProfessionPassiveSkillTag()
    {

    }

    /// <summary>
    /// Draws the detail panel. Gold and experience labels always show, the skill text shows only
    /// when selectedSkill is set, and the buttons turn gray whenever their action is unavailable.
    /// </summary>
    private void DrawSelectedSkill()
    {
        GUI.Label(guiRes.rects[100], "技能", CommonText.str18middleStyles[0]);
        GUI.DrawTexture(guiRes.rects[63], guiRes.images[63]);
        GUI.DrawTexture(guiRes.rects[64], guiRes.images[63]);
        GUI.Label(guiRes.rects[62], "金币：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[66], "阅历：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[44], "描述：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[15], "下级效果：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[65], "" + PlayerManager.player.iGold, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[67], "" + PlayerManager.player.iYueLi, CommonText.str18rightStyles[2]);

        if (selectedSkill != null)
        {
            GUI.Label(guiRes.rects[47], selectedSkill.strName + " Lv" + selectedSkill.iLevel, CommonText.str22middleStyles[2]);
            GUI.Label(guiRes.rects[12], selectedSkill.strDes, CommonText.str16leftStyles[2]);

            if (selectedSkill.isLearn)
            {
                GUI.Label(guiRes.rects[19], "升级需求：", CommonText.str18leftStyles[0]);
                // iLevelNeed of -1 marks a skill that cannot level further, so the requirement
                // fields are replaced by a single line.
                if (selectedSkill.iLevelNeed == -1)
                {
                    GUI.Label(guiRes.rects[111], "等级已达上限", CommonText.str18leftStyles[2]);
                }
                else
                {
                    GUI.Label(guiRes.rects[17], selectedSkill.strUpDes, CommonText.str16leftStyles[2]);
                    GUI.Label(guiRes.rects[59], "金币:", CommonText.str18leftStyles[2]);
                    GUI.Label(guiRes.rects[14], "阅历：", CommonText.str18leftStyles[2]);
                    GUI.Label(guiRes.rects[4], "等级:", CommonText.str18leftStyles[2]);
                    // The color fields index the style array, picking how each requirement is
                    // tinted.
                    GUI.Label(guiRes.rects[5], "" + selectedSkill.iLevelNeed, CommonText.str18leftStyles[selectedSkill.iLevelColor]);
                    GUI.Label(guiRes.rects[2], "" + selectedSkill.iGoldNeed, CommonText.str18leftStyles[selectedSkill.iMoneyColor]);
                    GUI.Label(guiRes.rects[3], "" + selectedSkill.iYueLiNeed, CommonText.str18leftStyles[selectedSkill.iYuliColor]);
                }
            }
            else
            {
                GUI.Label(guiRes.rects[19], "学习需求：", CommonText.str18leftStyles[0]);
                // Unlearned skills only show how to obtain them; the text differs between active
                // and passive skills.
                if (selectedSkill.type == SkillType.EInitiative)
                {
                    GUI.Label(guiRes.rects[111], "相应技能书(精英副本会掉落)", CommonText.str18leftStyles[2]);
                }
                else
                {
                    GUI.Label(guiRes.rects[111], "相应技能书(可用被动技能书残页到商城消耗类中兑换技能书)", CommonText.str18leftStyles[2]);
                }
            }
        }

        // With no skill, or an unlearned one, both buttons are drawn gray and their clicks are
        // ignored.
        if (selectedSkill == null || selectedSkill.isLearn == false)
        {
            GUI.Button(guiRes.rects[60], "升级", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiRes.rects[45], "装备", CommonStyle.buttonGrayStyle2);
        }
        else
        {
            if (selectedSkill.canLevelUp)
            {
                if (GUI.Button(guiRes.rects[60], "升级", CommonStyle.buttonStyle2))
                {
                    GUIEvent(EVENT_SKILL_LEVEL_UP);
                }
            }
            else
            {
                GUI.Button(guiRes.rects[60], "升级", CommonStyle.buttonGrayStyle2);
            }

            // Active skills get the equip or unload button, chosen by iEquipPos (-1 means not
            // equipped). Passive skills get the advance button in the same place instead.
            if (selectedSkill.type == SkillType.EInitiative)
            {
                if (selectedSkill.iEquipPos == -1)
                {
                    if (GUI.Button(guiRes.rects[45], "装备", CommonStyle.buttonStyle2))
                    {
                        GUIEvent(EVENT_SKILL_WIELD);
                    }
                }
                else
                {
                    if (selectedSkill.canChangePos)
                    {
                        if (GUI.Button(guiRes.rects[45], "卸下", CommonStyle.buttonStyle2))
                        {
                            GUIEvent(EVENT_SKILL_WIELD_REMOVE);
                        }
                    }
                    else
                    {
                        GUI.Button(guiRes.rects[45], "卸下", CommonStyle.buttonGrayStyle2);
                    }
                }
            }
            else
            {
                if (selectedSkill.canGrowUp)
                {
                    if (GUI.Button(guiRes.rects[45], "升阶", CommonStyle.buttonStyle2))
                    {
                        GUIEvent(EVENT_SKILL_GROW_UP);
                    }
                }
                else
                {
                    GUI.Button(guiRes.rects[45], "升阶", CommonStyle.buttonGrayStyle2);
                }
            }
        }
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]);
        GUI.DrawTexture(guiRes.rects[16], guiRes.images[11]);
        GUI.DrawTexture(guiRes.rects[18], guiRes.images[11]);

    }

    /// <summary>
    /// Switches the shown tab to iClickTag and clears both the index and the skill selection, so no
    /// highlight carries over between tabs. A repeat request for the current tab changes nothing.
    /// </summary>
    private static void SetSelectedTag()
    {
        if (iClickTag == iSelectedTag) return;

        // The profession tab opens a notice window and keeps the current tab.
        if (iClickTag == TAG_PROFESSION_PASSIVE)
        {
            Control.guiManager.OpenGUI(new ShowInfoGUI(false, "暂未开放,敬请期待", "警告", null));
            return;
        }
        iSelectedTag = iClickTag;
        iSelectedSkill = -1;       
        selectedSkill = null;
    }

    //--------------------以下为实现IGUI方法.--------------------------
    public GuiData GetGUIData()
    {
        return guiData;
    }

    /// <summary>
    /// Handles every event id. filterEvent (when not -1) drops all other events, the current status
    /// type is then recorded even without focus, and only a focused window changes selection or
    /// sends requests.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        if (guiData.filterEvent != -1 && guiData.filterEvent != eventType) return;
        Control.guiManager.currentGUIStatusType = eventType;

        if (guiData.isFocus == false) return;

        // Ids 10–19 select a grid skill and clear the slot selection.
        if (eventType >= EVENT_INITIATIVE_START && eventType < EVENT_INITIATIVE_EQUIPED_START)
        {
            isSelectedEquip = false;
            iSelectedSkill = eventType - EVENT_INITIATIVE_START;
            iSelectedEquip = -1;
        }

        // This block also matches passive ids 30 and up, so the passive block below must come
        // after it: for id 31 this block runs first, then the next one sets iSelectedSkill to 1
        // and isSelectedEquip back to false.
        if (eventType >= EVENT_INITIATIVE_EQUIPED_START)
        {
            isSelectedEquip = true;
            iSelectedEquip = eventType - EVENT_INITIATIVE_EQUIPED_START;
            iSelectedSkill = -1;
        }

        if (eventType >= EVENT_PASSIVE_START)
        {
            iSelectedSkill = eventType - EVENT_PASSIVE_START;
            isSelectedEquip = false;
        }

        if (eventType == EVENT_CLOSE)
        {
            Control.guiManager.CloseGUI();
            return;
        }

        switch (eventType)
        {
            case EVENT_SKILL_LEVEL_UP:      // level up skill 
                if (selectedSkill == null) return;
                Control.playerManager.HandleLevelUpSkill(true, selectedSkill.iIndex, selectedSkill.iSkillId, null);
                break;
            case EVENT_SKILL_WIELD:
                // iSkillIndex comes from the last drawn frame; -1 means no initiative skill is
                // resolved. The first empty slot (-1) becomes the target, and when there is none a
                // full-bar notice is shown instead of a request.
                if (iSkillIndex == -1) return;
                int iSkillIndex_Equipment = -1;
                for (int i = 0; i < PlayerManager.skillEquip.Length; i++)
                {
                    if (PlayerManager.skillEquip[i] == -1)
                    {
                        iSkillIndex_Equipment = i;
                        break;
                    }
                }

                if (iSkillIndex_Equipment == -1)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(OPTION_CLOSE, OPTION_SURE, "技能栏已满,请先卸下其它技能再进行装备!", false));
                    break;
                }
                int skillId = PlayerManager.initiativeSkillData[iSkillIndex].iSkillId;
                // Skill index and slot are cast to byte for the request, so they must stay in
                // 0–255.
                Control.playerManager.HandleEquipSkill(true, (byte)iSkillIndex, skillId, SKILL_OPERATION_EQUIP, (byte)iSkillIndex_Equipment, null);
                break;
            case EVENT_SKILL_WIELD_REMOVE:
                if (iSkillIndex == -1) return;
                // The slot to unload is the selected equip slot, or the skill's own iEquipPos when
                // the skill was chosen from the grid.
                byte uiPosIndex = (byte)iSelectedEquip;
                if (isSelectedEquip == false)
                {
                    uiPosIndex = (byte)PlayerManager.initiativeSkillData[iSkillIndex].iEquipPos;
                }
                int iSkillId = PlayerManager.initiativeSkillData[iSkillIndex].iSkillId;
                Control.playerManager.HandleEquipSkill(true, (byte)iSkillIndex, iSkillId, SKILL_OPERATION_UNLOAD, uiPosIndex, null);
                break;
            case EVENT_SKILL_GROW_UP:
                if (selectedSkill == null) return;
                Control.playerManager.HandleLearnSkill(true, selectedSkill.iIndex, selectedSkill.iSkillId, null);
                break;
            case EVENT_CLICK_TAG:
                SetSelectedTag();
                break;
        }
    }

    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }

    /// <summary>
    /// Animates the level-up markers of the shown tab every frame, but only while the window has
    /// focus.
    /// </summary>
    public void Action()
    {
        if (guiData == null) return;
        if (guiData.isFocus == false) return;

        switch (iSelectedTag)
        {
            case TAG_INITIATIVE:
                for (int i = 0; i < initiativeSkillCanLevel.Length; i++)
                {
                    if (initiativeSkillCanLevel[i] == false) continue;

                    // The marker rises by deltaTime * 25 per frame and snaps back after rising
                    // more than LEVEL_UP_TAG_HEIGHT. At 60 fps it moves about 0.42 per frame, so
                    // with height 5 it resets after about 13 frames.
                    initiativeSkillUpRealRects[i].y -= Time.deltaTime * LEVEL_UP_TAG_SPEED;
                    if (initiativeSkillUpBaseRects[i].y - initiativeSkillUpRealRects[i].y > LEVEL_UP_TAG_HEIGHT)
                    {
                        initiativeSkillUpRealRects[i].y = initiativeSkillUpBaseRects[i].y;
                    }
                }
                break;
            case TAG_NORMAL_PASSIVE:
                for (int i = 0; i < normalPassiveSkillCanLevel.Length; i++)
                {
                    if (normalPassiveSkillCanLevel[i] == false) continue;

                    normalPassiveSkillUpRealRects[i].y -= Time.deltaTime * LEVEL_UP_TAG_SPEED;
                    if (normalPassiveSkillUpBaseRects[i].y - normalPassiveSkillUpRealRects[i].y > LEVEL_UP_TAG_HEIGHT)
                    {
                        normalPassiveSkillUpRealRects[i].y = normalPassiveSkillUpBaseRects[i].y;
                    }
                }
                break;
        }
    }

    public int CurrentClickButton()
    {
        return -1;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }


    /// <summary>
    /// Merges new flags into the static array: only true values are copied, entries beyond 8 are
    /// ignored, and no flag is ever set back to false here. Flags return to false only when
    /// Instance allocates new arrays, and the array must exist before this is called.
    /// </summary>
    public static void SetInitiativeSkillStatus(bool[] canLevelUp)
    {
        if (canLevelUp == null) return;

        for (int i = 0; i < canLevelUp.Length; i++)
        {
            if (i >= initiativeSkillCanLevel.Length) break;

            if (canLevelUp[i])
            {
                if (initiativeSkillCanLevel[i]) continue;

                initiativeSkillCanLevel[i] = true;
            }
        }
    }

    /// <summary>
    /// Same merge for the 10 passive flags.
    /// </summary>
    public static void SetNormalPassiveSkillStatus(bool[] canLevelUp)
    {
        if (canLevelUp == null) return;
        for (int i = 0; i < canLevelUp.Length; i++)
        {
            if (i >= normalPassiveSkillCanLevel.Length) break;

            if (canLevelUp[i])
            {
                if (normalPassiveSkillCanLevel[i]) continue;

                normalPassiveSkillCanLevel[i] = true;
            }
        }
    }
}
