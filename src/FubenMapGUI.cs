/*
 * Holds the client-side record of chapters, their main stages and the normal and elite crossings
 * inside them, and draws one chapter's map as a window. InitAllCrossingsInfo parses one server
 * message into static collections in a fixed order: elite crossings, then normal crossings with an
 * ID-to-index link, then chapters, then appraisals. CheckMainFubenState then derives each main
 * stage's and chapter's state from the states of its crossings. Later messages and calls change
 * single crossings and either rerun that pass or patch it, and most query methods look an ID up
 * among normal crossings before elite ones. The window object only loads layouts and textures in
 * Init, draws the chapter at iSelectedChapterIndex and routes clicks through GUIEvent, while the
 * static data outlives Close until ClearFubenInfo.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Instance hands out one shared object built by a private constructor, and Close clears it, so the
/// next Instance call builds a fresh object that needs Init again. All crossing and chapter data
/// sits in static fields, which the static helper methods share and which survive between openings
/// of the window.
/// </summary>
public class FubenMapGUI : IGUI
{
    /// <summary>
    /// Upper bound that LoadAllApp clamps each received appraisal to, so one crossing reports 0 to
    /// 5, or up to 10 when GetCrossingApp adds its elite crossing's value.
    /// </summary>
    public const int MAX_STAR_VALUE = 5;

    #region UI

    /// <summary>
    /// Holds the window's position, size, visibility, focus and event filter; Close sets it to
    /// null, which is why Draw tests it before use.
    /// </summary>
    private GuiData guiData;
    private GUIStyle titleStyle;
    private GUIStyle nextChapter;
    private GUIStyle lastChapter;
    private GUIStyle state0Style;
    private GUIStyle state1Style;
    /// <summary>
    /// Three layouts indexed by chapter index: guiRes[k] supplies the stage rectangles for chapter
    /// k, and guiRes[0] also supplies the frame, title, close and page buttons. Chapters at index 3
    /// or later have no layout and are not drawn.
    /// </summary>
    private GUIResource[] guiRes;
    /// <summary>
    /// Hand-over from a stage button click in DrawChapterMap to GUIEvent(4), together with strName
    /// and strDes; it refers to the clicked main stage's own list.
    /// </summary>
    private List<int> subCrossing;
    private string strName;
    private string strDes;

    /// <summary>
    /// Arrow textures indexed by the MainFuben.iArrow codes 0 to 4 that SetMainPortArrow assigns.
    /// </summary>
    private Texture2D[] arrows;

    #endregion

    #region data

    /// <summary>
    /// One chapter as received from the server: its scene, its ordered main stages, and a state
    /// that CheckMainFubenState derives from them.
    /// </summary>
    private class Chapter
    {
        public int iChapterID;
        public int iFront;
        public int iScene;
        public int iLevel;
        public string strName;
        public string strDes;
        public string strIcon;
        /// <summary>
        /// Position of the chapter in the received list; CheckMainFubenState copies it into
        /// SubFuben.iChapterIndex so crossing lookups can get back to allChapters.
        /// </summary>
        public int iIndex;

        public List<MainFuben> mainFuben;
        public int iState = 2;              //0开启 1完成 2没开启
    }

    /// <summary>
    /// One main stage: an ordered list of normal crossing IDs, plus state and arrow values filled
    /// in later by CheckMainFubenState and SetMainPortArrow.
    /// </summary>
    private class MainFuben
    {
        public int ID;
        public string strName;
        public int iFront;
        /// <summary>
        /// iLastIndex and iLastState record the position and state of the furthest crossing in
        /// subCrossing whose state is not 2, as found by the last CheckMainFubenState pass.
        /// </summary>
        public int iLastIndex;
        public int iLastState;
        /// <summary>
        /// Position of the stage within its chapter, which is also its slot in the layout: its
        /// button rectangle has key 7 + 4 * iIndex.
        /// </summary>
        public int iIndex;
        public string strDes;
        public List<int> subCrossing;
        public int iState = 2;              //0开启 1完成 2没开启
        /// <summary>
        /// Index into arrows for the connector drawn before this stage; -1 means no arrow, which
        /// the first stage of a chapter keeps.
        /// </summary>
        public int iArrow = -1;
    }

    /// <summary>
    /// Arrows depend only on layout rectangles and the chapter list, so SetMainPortArrow computes
    /// them once and skips later calls until ClearFubenInfo resets this flag.
    /// </summary>
    private static bool isHadSetArrow = false;     //主副本箭头

    /// <summary>
    /// 当前选择的章节
    /// </summary>
    private static int iSelectedChapterIndex = 0;

    private static FubenMapGUI fubenMapGUI;
    /// <summary>
    /// Chapters in message order; a chapter's index here is also its layout index in guiRes and the
    /// value stored in SubFuben.iChapterIndex.
    /// </summary>
    private static List<Chapter> allChapters = new List<Chapter>();
    //临时数据:子副本集合
    private static List<SubFuben> normalFubens = new List<SubFuben>();
    //临时数据:精英副本集合
    private static Dictionary<int, SubFuben> eliteFubens = new Dictionary<int, SubFuben>();
    //临时数据: 子副本ID - normalFubens数组下标
    private static Dictionary<int, int> fubensLink = new Dictionary<int, int>();
    public static bool isRefreshTili = false;
    /// <summary>
    /// 购买次数消耗元宝上限
    /// </summary>
    public static int iIngotForBuy;
    /// <summary>
    /// 能购买的最大次数
    /// </summary>
    public static int iTimeByBuy;
    /// <summary>
    /// 能购买次数消耗的货币类型
    /// </summary>
    public static int iMoneyForBuyTime;

    #endregion

    private int iStartIndex;

    private FubenMapGUI()
    {
    }

    /// <summary>
    /// Creates the object on first use, and again after Close; Init must run on a new object before
    /// Draw or GUIEvent.
    /// </summary>
    public static FubenMapGUI Instance()
    {
        if (fubenMapGUI == null)
        {
            fubenMapGUI = new FubenMapGUI();
        }
        return fubenMapGUI;
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    public void Init()
    {
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_FubenMapGUI;
        guiData.isSingleUI = true;
        guiRes = new GUIResource[3];
        guiRes[0] = new GUIResource("FirChapterGUI", true);
        guiRes[1] = new GUIResource("SecChapterGUI", true);
        guiRes[2] = new GUIResource("ThiChapterGUI", true);

        // The window takes its position and size from the first layout only.
        guiData.x = (int)guiRes[0].ox;
        guiData.y = (int)guiRes[0].oy;
        guiData.width = guiRes[0].width;
        guiData.height = guiRes[0].height;

        titleStyle = new GUIStyle();
        titleStyle.alignment = TextAnchor.MiddleCenter;
        titleStyle.font = CommonFont.commonFont;
        titleStyle.fontSize = CommonFont.bigSize;
        titleStyle.normal.textColor = CommonText.textColors[0];


        // Page and stage button styles each get separate normal and pressed backgrounds;
        // FreeAllIcons unloads every texture loaded into them here.
        lastChapter = new GUIStyle();
        lastChapter.normal.background = Resources.Load("UI3/sys1_zuofanye_up", typeof(Texture2D)) as Texture2D;
        lastChapter.active.background = Resources.Load("UI3/sys1_zuofanye_down", typeof(Texture2D)) as Texture2D;

        nextChapter = new GUIStyle();
        nextChapter.normal.background = Resources.Load("UI3/sys1_youfanye_up", typeof(Texture2D)) as Texture2D;
        nextChapter.active.background = Resources.Load("UI3/sys_youfanye_down", typeof(Texture2D)) as Texture2D;


        // DrawChapterMap uses state1Style for finished stages (state 1) and state0Style for open
        // ones (state 0).
        state1Style = new GUIStyle();
        state1Style.normal.background = Resources.Load("UI3/sys1_fuben_guanka_up", typeof(Texture2D)) as Texture2D;
        state1Style.active.background = Resources.Load("UI3/sys1_fuben_guanka_down", typeof(Texture2D)) as Texture2D;

        state0Style = new GUIStyle();
        state0Style.normal.background = Resources.Load("UI3/sys1_fuben_guanka01_up", typeof(Texture2D)) as Texture2D;
        state0Style.active.background = Resources.Load("UI3/sys1_fuben_guanka01_down", typeof(Texture2D)) as Texture2D;

        // Five arrow textures, stored in the order of the iArrow codes SetMainPortArrow produces.
        arrows = new Texture2D[5];
        arrows[0] = Resources.Load("UI3/sys1_fuben_jiantou1", typeof(Texture2D)) as Texture2D;
        arrows[1] = Resources.Load("UI3/sys1_fuben_jiantou3", typeof(Texture2D)) as Texture2D;
        arrows[2] = Resources.Load("UI3/sys1_fuben_jiantou4", typeof(Texture2D)) as Texture2D;
        arrows[3] = Resources.Load("UI3/sys1_fuben_jiantou7", typeof(Texture2D)) as Texture2D;
        arrows[4] = Resources.Load("UI3/sys1_fuben_jiantou9", typeof(Texture2D)) as Texture2D;

        // Must come after guiRes is loaded, because SetMainPortArrow reads stage rectangles from
        // it; it works on whatever chapters allChapters already holds.
        SetMainPortArrow();

        // Asks the server only when no chapters are loaded, so reopening the window reuses the
        // static data.
        ReqChapterInfo();

        PlayerManager.mentorshipManager.InitSelfMentorship();
    }

    /// <summary>
    /// Open this instance.
    /// </summary>
    public void Open()
    {
        // Only makes the window visible; the data has to be loaded already or requested by Init.
        guiData.isShow = true;
    }

    /// <summary>
    /// Close this instance.
    /// </summary>
    public void Close()
    {
        // Textures are unloaded first, while the styles that hold them still exist. Clearing the
        // singleton and guiData retires this object: Draw then sees null guiData and draws
        // nothing, and Instance builds a new one.
        FreeAllIcons();
        guiData.isShow = false;
        fubenMapGUI = null;
        guiData = null;
        titleStyle = null;

        for (int i = 0; i < guiRes.Length; i++)
        {
            if (guiRes[i] != null)
            {
                guiRes[i].Free();
            }
        }
    }

    /// <summary>
    /// Action this instance.
    /// </summary>
    public void Action()
    {

    }

    /// <summary>
    /// Draws only while guiData exists and is shown; the window is given an empty title and no
    /// style, so everything visible comes from Window.
    /// </summary>
    public void Draw()
    {
        if (guiData != null && guiData.isShow)
        {
            guiData.OnStatus();
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), Window, string.Empty, GUIStyle.none);
        }
    }

    /// <summary>
    /// Drawing order sets the layering: frame images 1 to 3 of the first layout first, then the
    /// map, then the close button on top. After the close event it returns at once, so nothing more
    /// in this pass uses the closing window.
    /// </summary>
    private void Window(int windowId)
    {
        GUI.DrawTexture(guiRes[0].rects[1], guiRes[0].images[1]);
        GUI.DrawTexture(guiRes[0].rects[2], guiRes[0].images[2]);
        GUI.DrawTexture(guiRes[0].rects[3], guiRes[0].images[3]);

        DrawChapterMap();

        Graphics.DrawUIGBElement((byte)0, guiData.width, guiData.height);

        if (GUI.Button(guiRes[0].rects[6], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(1);
            return;
        }
    }

    /// <summary>
    /// 绘制章节地图
    /// </summary>
    private void DrawChapterMap()
    {
        // Both guards stop drawing when the selected index has no chapter or no layout, so for
        // chapter 3 or later only the frame and close button appear.
        if (allChapters.Count <= iSelectedChapterIndex) 
        {
            return;
        }

        if (guiRes.Length <= iSelectedChapterIndex || guiRes[iSelectedChapterIndex] == null) 
        {
            return;
        }

        //章节名称
        titleStyle.fontSize = CommonFont.bigSize;
        // The chapter title always uses rectangle 4 of the first layout, whichever chapter is
        // shown.
        GUI.Label(guiRes[0].rects[4], allChapters[iSelectedChapterIndex].strName, titleStyle);


        List<MainFuben> temFuben = allChapters[iSelectedChapterIndex].mainFuben;

        if (temFuben == null)
        {
            return;
        }

        // Stage names share titleStyle at the smaller size; the title above sets it back to the
        // big size on each pass.
        titleStyle.fontSize = CommonFont.normalSize;

        // Stage i uses four keys of the selected chapter's layout: 7 + 4i for the button, 8 + 4i
        // for a marker drawn with image 8, 9 + 4i for the name and 6 + 4i for the arrow leading
        // into it; for i = 2 these are 15, 16, 17 and 14. The loop stops at the first missing or
        // unopened (state 2) stage, so every stage after it stays hidden whatever its state.
        for (int i = 0; i < temFuben.Count; i++)
        {
            if (temFuben[i] == null || temFuben[i].iState == 2)
            {
                break;
            }

            // Open stages (state 0) keep state0Style; finished ones (state 1) switch to
            // state1Style.
            GUIStyle buttonStyle = state0Style;

            if (temFuben[i].iState == 1)
            {
                buttonStyle = state1Style;
            }

            // A click stores the stage's name, description and crossing list in instance fields
            // and raises event 4, which opens the crossing chooser with them.
            if (GUI.Button(guiRes[iSelectedChapterIndex].rects[7 + 4 * i], string.Empty, buttonStyle))
            {
                strName = temFuben[i].strName;
                strDes = temFuben[i].strDes;
                subCrossing = temFuben[i].subCrossing;
                GUIEvent(4);
            }
            GUI.DrawTexture(guiRes[iSelectedChapterIndex].rects[8 + 4 * i], guiRes[iSelectedChapterIndex].images[8]);

            GUI.Label(guiRes[iSelectedChapterIndex].rects[9 + 4 * i], temFuben[i].strName, titleStyle);
            // The arrow is drawn only for a code that indexes into arrows; the first stage carries
            // -1 and gets none.
            if (temFuben[i].iArrow != -1 && temFuben[i].iArrow < arrows.Length)
            {
                GUI.DrawTexture(guiRes[iSelectedChapterIndex].rects[6 + 4 * i], arrows[temFuben[i].iArrow]);
            }
        }

        // GUI.enabled greys out the previous button on chapter 0, and the next button on the last
        // chapter or while the next chapter is unopened (state 2). It is set back to true
        // afterwards, so later GUI calls stay enabled.
        GUI.enabled = iSelectedChapterIndex > 0;
        if (GUI.Button(guiRes[0].rects[46], string.Empty, lastChapter))
        {
            GUIEvent(2);
        }
        GUI.enabled = iSelectedChapterIndex < allChapters.Count - 1
                      && !(allChapters[iSelectedChapterIndex + 1].iState == 2);
        if (GUI.Button(guiRes[0].rects[47], string.Empty, nextChapter))
        {
            GUIEvent(3);
        }
        GUI.enabled = true;
    }

    private void DrawMap(GUIResource guiRes)
    {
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
    /// Event codes: 1 closes the window, 2 and 3 step iSelectedChapterIndex back or forward, and 4
    /// opens the crossing chooser for the stage stored by the last click. DrawChapterMap disables
    /// the step buttons at the ends, which is what keeps the index in range here.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        // When a filter is set (not -1), any other event is dropped before it is even recorded.
        if (guiData.filterEvent != -1 && guiData.filterEvent != eventType)
        {
            return;
        }

        // The event is recorded as the current status even when focus or input state then stops it
        // from running.
        Control.guiManager.currentGUIStatusType = eventType;

        if (!guiData.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        switch (eventType)
        {
            case 1:
                Control.guiManager.CloseGUI();
                break;
            case 2:
                iSelectedChapterIndex--;
                break;
            case 3:
                iSelectedChapterIndex++;
                break;
            case 4:
                // Nothing opens if the clicked stage has no crossing list. The chooser gets -1
                // where OpenCrossingGUI passes a crossing ID, and false where it passes its elite
                // flag.
                if (subCrossing != null)
                {
                    Control.guiManager.OpenGUI(ChooseFubenGUI.Instance().InitAttribute(strName, strDes, subCrossing, -1, false));
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Focus gates GUIEvent: without it, clicks are recorded but not acted on.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }

    #region 外部提供的功能

    /// <summary>
    /// 接受传进来的副本信息
    /// </summary>
    /// <param name="reMsg">Re message.</param>
    public static void InitAllCrossingsInfo(Message reMsg)
    {
        // Fields are read in the message's fixed order, so the calls below cannot be reordered:
        // elite crossings must exist before LoadNormalCrossings links them, and LoadAllApp needs
        // fubensLink and the chapters to set states. Only normalFubens is cleared here, and
        // fubensLink and iEliteIndex store positions counted within this message; ClearFubenInfo
        // empties the other collections.
        normalFubens.Clear();

        // Buy settings: iMoneyForBuyTime selects the currency and iIngotForBuy is the price that
        // RefreshEnterTime charges when a purchase is confirmed.
        iMoneyForBuyTime = reMsg.GetByte();
        iIngotForBuy  = reMsg.GetInt();
        iTimeByBuy = reMsg.GetByte();
        LoadEliteCrossings(reMsg);
        LoadNormalCrossings(reMsg);
        LoadAllChapters(reMsg);
        LoadAllApp(reMsg);

        //大厅帮派排行数据
        ClanManager.iCreatClanLevel = reMsg.GetShort();
        // These values and the one read just before them go to ClanManager, but they travel in the
        // same message, so they must be read after all crossing data.
        ClanManager.iFirJoinLevelNeed = reMsg.GetShort();
        ClanManager.iThiJoinLevelNeed = reMsg.GetShort();
        ClanManager.fRadito = reMsg.GetFloat();
    }

    /// <summary>
    /// 添加师徒模式新的开启.
    /// </summary>
    /// <param name="maxFuben">前置副本(前置所有相关的都默认开启).</param>
    public static void AddMentorshipData(int maxFuben)
    {
        // Flags every normal crossing whose ID is at most maxFuben, treating a lower ID as an
        // earlier crossing; for example, maxFuben 1005 flags IDs 1001 to 1005. Flags are only ever
        // set here, never cleared.
        if (normalFubens != null)
        {
            foreach (var item in normalFubens)
            {
                if (item == null)
                {
                    continue;
                }

                if (item.iCroID <= maxFuben)
                {
                    item.isCanTeacher = true;
                }
            }
        }

        // Each elite crossing then copies the flag of the normal crossing at its iEliteIndex, so
        // this loop has to follow the normal pass.
        if (eliteFubens != null)
        {
            foreach (var item in eliteFubens.Values)
            {
                if (item == null)
                {
                    continue;
                }

                SubFuben sub = normalFubens[item.iEliteIndex];

                if (sub != null)
                {
                    item.isCanTeacher = sub.isCanTeacher;
                }
            }
        }
    }

    //获取所有的关卡信息
    private static void LoadEliteCrossings(Message reMsg)
    {
        // Each record holds name, ID, icon, team byte, iEnterTime, iSurpTime, iSurpBuyTime,
        // iSpentTili, iFighting and an award list. An empty icon name is replaced by a fixed
        // default name.
        int temCount = reMsg.GetShort();

        for (int i = 0; i < temCount; i++)
        {
            SubFuben fcross = new SubFuben();
            fcross.strName = reMsg.GetString();
            fcross.iCroID = reMsg.GetInt();
            fcross.strIcon = reMsg.GetString();
            if (fcross.strIcon == string.Empty)
            {
                fcross.strIcon = "_icon";
            }
            // isTeam is true when the byte is 0.
            fcross.isTeam = reMsg.GetByte() == 0;
            fcross.iEnterTime = reMsg.GetShort();
            fcross.iSurpTime = reMsg.GetShort();
            fcross.iSurpBuyTime = reMsg.GetShort();
            fcross.iSpentTili = reMsg.GetShort();
            fcross.iFighting = reMsg.GetInt();

            int temPropsCount = reMsg.GetShort();
            // A count of zero gives an empty award array rather than null.
            fcross.propsAward = new Award[temPropsCount];
            for (int j = 0; j < temPropsCount; j++)
            {
                fcross.propsAward[j] = new Award();
                fcross.propsAward[j].iProps = reMsg.GetInt();
                fcross.propsAward[j].strName = reMsg.GetString();
                fcross.propsAward[j].strIcon = reMsg.GetString();
                fcross.propsAward[j].iPinzhi = reMsg.GetInt();
                fcross.propsAward[j].strDes = reMsg.GetString();
            }

            // A record whose ID is already stored is still read through, which keeps the message
            // position right, but it is dropped; the first record wins.
            if (!eliteFubens.ContainsKey(fcross.iCroID))
            {

                eliteFubens.Add(fcross.iCroID, fcross);
            }
        }
    }

    private static void LoadNormalCrossings(Message reMsg)
    {
        // Normal records differ from elite ones: they carry iTask, iFront and the ID of their
        // elite crossing, and no entry counters. Record i ends up at normalFubens[i] because
        // InitAllCrossingsInfo cleared the list first.
        int crossCount = reMsg.GetShort();

        for (int i = 0; i < crossCount; i++)
        {
            SubFuben fcross = new SubFuben();
            fcross.strName = reMsg.GetString();
            fcross.iCroID = reMsg.GetInt();
            fcross.strIcon = reMsg.GetString();
            if (fcross.strIcon == string.Empty)
            {
                fcross.strIcon = "_icon";
            }

            fcross.iTask = reMsg.GetInt();
            fcross.isTeam = reMsg.GetByte() == 0;
            fcross.iFront = reMsg.GetInt();
            fcross.iEliteCrossing = reMsg.GetInt();
            fcross.iSpentTili = reMsg.GetShort();
            fcross.iFighting = reMsg.GetInt();

            int temPropsCount = reMsg.GetShort();
            fcross.propsAward = new Award[temPropsCount];
            for (int j = 0; j < temPropsCount; j++)
            {
                fcross.propsAward[j] = new Award();
                fcross.propsAward[j].iProps = reMsg.GetInt();
                fcross.propsAward[j].strName = reMsg.GetString();
                fcross.propsAward[j].strIcon = reMsg.GetString();
                fcross.propsAward[j].iPinzhi = reMsg.GetInt();
                fcross.propsAward[j].strDes = reMsg.GetString();
            }

            // Points the elite crossing back at this normal crossing's list index; if several
            // normal crossings name the same elite one, the last of them wins.
            if (eliteFubens.ContainsKey(fcross.iEliteCrossing) && eliteFubens[fcross.iEliteCrossing] != null)
            {
                eliteFubens[fcross.iEliteCrossing].iEliteIndex = i;
            }
            normalFubens.Add(fcross);
            // For a repeated ID the first index stays linked.
            if (!fubensLink.ContainsKey(fcross.iCroID))
            {
                fubensLink.Add(fcross.iCroID, i);
            }
        }
    }

    /// <summary>
    /// 加载各章节的信息
    /// </summary>
    /// <param name="reMsg">Re message.</param>
    private static void LoadAllChapters(Message reMsg)
    {
        // Each chapter record is followed by its main stages. Chapter and stage indexes are their
        // positions in the message, and later code uses them to index allChapters and each
        // mainFuben list.
        int temCount = reMsg.GetShort();

        for (int i = 0; i < temCount; i++)
        {
            Chapter chapter = new Chapter();
            chapter.iChapterID = reMsg.GetInt();
            chapter.strName = reMsg.GetString();
            chapter.iFront = reMsg.GetInt();
            chapter.strDes = reMsg.GetString();
            chapter.iIndex = i;
            chapter.iScene = reMsg.GetInt();
            chapter.iLevel = reMsg.GetByte();
            chapter.strIcon = reMsg.GetString();

            chapter.mainFuben = new List<MainFuben>();

            int mainCount = reMsg.GetShort();

            for (int m = 0; m < mainCount; m++)
            {
                MainFuben mainFuben = new MainFuben();
                mainFuben.ID = reMsg.GetInt();
                mainFuben.iIndex = m;
                mainFuben.strName = reMsg.GetString();
                mainFuben.iFront = reMsg.GetInt();
                mainFuben.strDes = reMsg.GetString();
                mainFuben.subCrossing = new List<int>();

                // The crossing list arrives as one '|'-separated string of IDs; for example,
                // "12|13|14" gives 12, 13 and 14 in that order.
                string[] subSplit = reMsg.GetString().Split('|');

                if (subSplit != null)
                {
                    // If a part cannot be parsed, parsing stops at that part and the IDs read
                    // before it are kept. The main stage is still added before the continue.
                    try
                    {

                        for (int n = 0; n < subSplit.Length; n++)
                        {
                            mainFuben.subCrossing.Add(int.Parse(subSplit[n]));
                        }
                    }
                    catch (Exception)
                    {
                        chapter.mainFuben.Add(mainFuben);
                        continue;
                    }
                }

                chapter.mainFuben.Add(mainFuben);
            }

            // The selection becomes the last chapter whose scene matches the server's current
            // scene; with no match the previous selection stays.
            if (chapter.iScene == SceneManager.serverSceneID)
            {
                iSelectedChapterIndex = i;
            }

            allChapters.Add(chapter);
        }
    }

    /// <summary>
    /// Gives each main stage an arrow code from where its button sits relative to the previous
    /// stage's, so the map draws a connector from one stage to the next. Rectangle keys 7 + 4j and
    /// 11 + 4j are the buttons of stages j and j + 1.
    /// </summary>
    private void SetMainPortArrow()
    {
        if (isHadSetArrow)
        {
            return;
        }

        isHadSetArrow = true;

        for (int i = 0; i < allChapters.Count; i++)
        {
            if (allChapters[i] == null || allChapters[i].mainFuben == null)
            {
                continue;//没有主副本数据
            }

            // A chapter beyond the loaded layouts ends the pass, since later chapters have no
            // rectangles either.
            if (i >= guiRes.Length)
            {
                break;//本地数据的章节已经没有数据了
            }

            if (guiRes[i] == null)
            {
                continue;
            }

            List<MainFuben> tem1 = allChapters[i].mainFuben;


            for (int j = 0; j < tem1.Count - 1; j++)
            {
                if (j == 0)
                {
                    tem1[j].iArrow = -1;
                }

                int index1 = 7 + 4 * j;

                // A stage pair that lacks one of the two button rectangles keeps its previous
                // arrow code.
                if (!guiRes[i].rects.ContainsKey(index1))
                {
                    continue;//矩形不存在
                }

                Rect t1 = guiRes[i].rects[index1];

                int index2 = index1 + 4;

                if (!guiRes[i].rects.ContainsKey(index2))
                {
                    continue;//矩形不存在
                }

                Rect t2 = guiRes[i].rects[index2];

                // GUI coordinates grow downward. A vertical gap under 75 gives code 2. If the next
                // stage is lower, it gets 1 when it lies to the right and 0 otherwise; if it is
                // higher, it gets 4 when to the right and 3 otherwise. For example, buttons at
                // (100, 200) and (300, 400) are 200 apart, and the next one is lower and to the
                // right, so stage j + 1 gets 1.
                if (Mathf.Abs(t1.y - t2.y) < 75)
                {
                    tem1[j + 1].iArrow = 2;
                }
                else if (t1.y < t2.y)
                {
                    if (t1.x < t2.x)
                    {
                        tem1[j + 1].iArrow = 1;
                    }
                    else
                    {
                        tem1[j + 1].iArrow = 0;
                    }
                }
                else
                {
                    if (t1.x < t2.x)
                    {
                        tem1[j + 1].iArrow = 4;
                    }
                    else
                    {
                        tem1[j + 1].iArrow = 3;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 加载所有评价信息.
    /// </summary>
    /// <param name="reMsg">Re message.</param>
    private static void LoadAllApp(Message reMsg)
    {
        bool isIDHad = false;

        // The first value is one crossing ID that ends up open (state 0) unless the list below
        // also names it; the rest is a list of ID and appraisal pairs, each marking a crossing
        // completed.
        int iPublic = reMsg.GetInt();

        int temCount = reMsg.GetShort();

        for (int i = 0; i < temCount; i++)
        {
            int id = reMsg.GetInt();
            int app = reMsg.GetShort();
            // Out-of-range values are clamped, so 7 becomes 5 and -1 becomes 0.
            app = Mathf.Clamp(app, 0, MAX_STAR_VALUE);

            if (fubensLink.ContainsKey(id))
            {
                normalFubens[fubensLink[id]].iAppraisal = app;
                normalFubens[fubensLink[id]].state = 1;

                if (iPublic == id)
                {
                    isIDHad = true;
                }
            }

            // One ID can update both a normal and an elite entry, because the two checks run
            // independently.
            if (eliteFubens.ContainsKey(id))
            {
                eliteFubens[id].iAppraisal = app;
                eliteFubens[id].state = 1;
            }
        }

        // For example, with iPublic 105 and pairs for 101 to 104, those four become state 1 and
        // 105 becomes state 0: open but not completed.
        if (!isIDHad && fubensLink.ContainsKey(iPublic))
        {
            normalFubens[fubensLink[iPublic]].state = 0;
        }

        // Stage and chapter states are derived only after every crossing state has been set.
        CheckMainFubenState();
    }

    /// <summary>
    /// 主副本状态整理.
    /// </summary>
    private static void CheckMainFubenState()
    {
        // Rebuilds the state of each unfinished chapter and its stages from their crossings. It
        // also writes into each crossing where it sits: chapter index, stage index and position,
        // with the last position stored as -1 for ModifyMainPortState. Chapters already finished
        // (state 1) are skipped and never reset.
        foreach (var item in allChapters)
        {
            if (item == null || item.mainFuben == null) 
            {
                continue;
            }

            if (item.iState == 1)
            {
                continue;
            }

            item.iState = 2;

            for (int j = 0; j < item.mainFuben.Count; j++)
            {
                MainFuben tem = item.mainFuben[j];

                // A stage with no crossings keeps whatever state it had, which is 2 from
                // construction unless something changed it.
                if (tem == null || tem.subCrossing == null || tem.subCrossing.Count < 1)
                {
                    continue;
                }

                tem.iState = 2;

                for (int n = 0; n < tem.subCrossing.Count; n++)
                {
                    int id = tem.subCrossing[n];

                    if (!fubensLink.ContainsKey(id))
                    {
                        continue;
                    }

                    int sub = fubensLink[id];

                    if (sub >= normalFubens.Count)
                    {
                        continue;
                    }

                    SubFuben subFuben = normalFubens[sub];

                    subFuben.iChapterIndex = item.iIndex;
                    subFuben.iMainFubenIndex = tem.iIndex;
                    subFuben.iIndex = n;

                    // A stage with a single crossing stores -1 rather than 0, because that
                    // crossing is also the last one.
                    if (n == tem.subCrossing.Count - 1)
                    {
                        subFuben.iIndex = -1;
                    }

                    // Any crossing not in state 2 opens its stage and chapter. A stage is finished
                    // only when its last crossing is in state 1, and a chapter only when that
                    // holds for its last stage. For example, three crossings in states 1, 1, 0
                    // give stage state 0 with iLastIndex 2 and iLastState 0; if the third is 1,
                    // the stage becomes 1.
                    if (subFuben.state != 2)
                    {
                        tem.iLastState = subFuben.state;
                        tem.iLastIndex = n;


                        if (tem.iState == 2)
                        {
                            tem.iState = 0;
                        }

                        if (item.iState == 2)
                        {
                            item.iState = 0;
                        }

                        if (n == tem.subCrossing.Count - 1 && subFuben.state == 1)
                        {
                            tem.iState = 1;

                            if (j == item.mainFuben.Count - 1)
                            {
                                item.iState = 1;
                            }
                        }
                    }


                }

            }
        }

        // If the selected chapter turns out to be unopened, the selection falls back to the first
        // chapter.
        if (allChapters[iSelectedChapterIndex].iState == 2)
        {
            iSelectedChapterIndex = 0;
        }
    }

    /// <summary>
    /// 减少当前副本进入次数.
    /// </summary>
    /// <param name="crossingID">Crossing I.</param>
    public static void ReduceEnterTime(int crossingID)
    {
        // Only elite crossings have their remaining entry count decremented here.
        if (eliteFubens.ContainsKey(crossingID))
        {
            eliteFubens[crossingID].iSurpTime--;
        }
        else if (fubensLink.ContainsKey(crossingID))
        {

        }
    }

    /// <summary>
    /// 刷新副本的进入次数
    /// </summary>
    /// <param name="reMsg">Re message.</param>
    public static void RefreshEnterTime(Message reMsg, bool needReduce = false)
    {
        // needReduce charges the buy price locally before the new counters are read.
        // iMoneyForBuyTime 1 selects YinYuanBao and any other value JinYuanBao, and each charge is
        // also reported to Statistics.
        if (needReduce)
        {
            if (iMoneyForBuyTime == 1)
            {
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -iIngotForBuy, 1);
                Statistics.UseCoins("精英副本-购买次数", 1, "银元宝", iIngotForBuy);
            }
            else
            {
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -iIngotForBuy, 1);
                Statistics.UseCoins("精英副本-购买次数", 1, "金元宝", iIngotForBuy);
            }
        }

        // Reads the elite crossing ID, then its remaining entries and remaining buys, each count a
        // single byte in the range 0 to 255.
        int index = reMsg.GetInt();
        int surpTime = reMsg.GetByte();
        int surpBuyTime = reMsg.GetByte();

        // An unknown ID updates nothing here but is still passed to the chooser window if that
        // window is open.
        if (eliteFubens.ContainsKey(index))
        {
            // The player's current VIP level is stored along with the counters.
            eliteFubens[index].iVipLevel = VIPManager.iPlayerVIPLevel;
            eliteFubens[index].iSurpTime = surpTime;
            eliteFubens[index].iSurpBuyTime = surpBuyTime;
        }

        ChooseFubenGUI gui = (ChooseFubenGUI)Control.guiManager.FindGUI(GUIDef.GUI_ChooseFubenGUI);

        if (gui != null)
        {
            gui.RefreshSubFubenTime(index, surpTime, surpBuyTime);
        }
    }

    //end refreshEnterTime
    /// <summary>
    /// 修改副本对应的评分.
    /// </summary>
    /// <param name="crossingID">Crossing I.</param>
    /// <param name="app">App.</param>
    public static void ModifySubPortState(int crossingID, byte app)
    {
        // The appraisal only rises: a stored 2 becomes 3 for app 3 but stays 2 for app 1. The
        // first completion of a normal crossing also updates its stage and chapter through
        // ModifyMainPortState, while elite crossings update only themselves.
        if (fubensLink.ContainsKey(crossingID))
        {
            int iType = fubensLink[crossingID];

            if (normalFubens.Count <= iType)
            {
                return;
            }

            if (normalFubens[iType].iAppraisal < app)
            {
                normalFubens[iType].iAppraisal = app;
            }
            if (normalFubens[iType].state != 1)
            {
                normalFubens[iType].state = 1;

                ModifyMainPortState(normalFubens[iType]);
            }
        }

        if (eliteFubens.ContainsKey(crossingID))
        {
            if (eliteFubens[crossingID].iAppraisal < app)
            {
                eliteFubens[crossingID].iAppraisal = app;
            }
            if (eliteFubens[crossingID].state != 1)
            {
                eliteFubens[crossingID].state = 1;
            }
        }
    }

    //修改主副本的开启
    private static void ModifyMainPortState(SubFuben cro)
    {
        // Patches one stage and chapter from a single crossing instead of rerunning
        // CheckMainFubenState, using the positions that pass stored: iIndex 0 is a stage's first
        // crossing, -1 its last, and positive values lie in between and change nothing. An open
        // first crossing opens the stage and, if needed, the chapter. A completed last crossing
        // finishes the stage, and the chapter too when it is the chapter's last stage.
        if (cro == null || cro.state == 2)
        {
            return;
        }

        if (cro.iIndex > 0)
        {
            return;
        }

        if (cro.iIndex == 0)
        {
            if (cro.state == 0)
            {
                Chapter chapter = allChapters[cro.iChapterIndex];

                chapter.mainFuben[cro.iMainFubenIndex].iState = 0;

                if (chapter.iState == 2)
                {
                    chapter.iState = 0;
                }
            }
        }

        else if (cro.iIndex == -1)
        {
            if (cro.state == 1)
            {
                Chapter chapter = allChapters[cro.iChapterIndex];

                chapter.mainFuben[cro.iMainFubenIndex].iState = 1;

                if (cro.iMainFubenIndex == chapter.mainFuben.Count - 1)
                {
                    chapter.iState = 1;
                }
            }
        }

    }
    //end modifyMainPortState
    /// <summary>
    /// 改变副本从 关到开 或者开到关.
    /// </summary>
    /// <param name="crossingID">Crossing I.</param>
    /// <param name="isOpen">If set to <c>true</c> is open.</param>
    public static void ChangeCrossingState(int crossingID, bool isOpen)
    {
        // Treats the order of normalFubens as the order of progression; an ID that is not a normal
        // crossing changes nothing.
        int sub = -1;

        if (fubensLink.ContainsKey(crossingID))
        {
            sub = fubensLink[crossingID];
        }

        if (sub == -1)
        {
            return;
        }

        // Opening: every earlier crossing not yet completed becomes completed with appraisal 0,
        // and the target becomes open with appraisal 0. For example, opening index 3 completes
        // indexes 0 to 2 where needed.
        if (isOpen)
        {
            //关改开
            for (int i = 0; i < sub; i++)
            {
                if (normalFubens[i].state != 1)
                {
                    normalFubens[i].state = 1;
                    normalFubens[i].iAppraisal = 0;
                }
            }

            normalFubens[sub].state = 0;//开启副本
            normalFubens[sub].iAppraisal = 0;
        }
        else
        {
            //开改关
            if (sub - 1 >= 0)
            {
                // Closing: the crossing before the target becomes open, then the target and every
                // later crossing become unopened (state 2). For example, closing index 3 opens 2
                // and closes 3 onward. Closing index 0 leaves 0 open and closes from 1 onward,
                // because sub is advanced past it.
                normalFubens[sub - 1].state = 0;
                normalFubens[sub - 1].iAppraisal = 0;
            }
            else
            {
                normalFubens[sub].state = 0;
                normalFubens[sub].iAppraisal = 0;

                sub++;
            }

            for (int i = sub; i < normalFubens.Count; i++)
            {
                if (normalFubens[i].state != 2)
                {
                    normalFubens[i].state = 2;
                    normalFubens[i].iAppraisal = 0;
                }
            }
        }

        // States are rederived for every unfinished chapter after the list changes.
        CheckMainFubenState();
    }

    /// <summary>
    /// 开启临时副本的状态(没有任何数据)(提示功能用的)
    /// </summary>
    /// <param name="crossing">Crossing.</param>
    public static void OpenCrossing(int crossing)
    {
        // Opens a normal crossing without touching its appraisal or its neighbours, then rederives
        // stage and chapter states; unknown IDs are ignored.
        if (fubensLink.ContainsKey(crossing))
        {
            int index = fubensLink[crossing];

            normalFubens[index].state = 0;

            CheckMainFubenState();
        }
    }

    /// <summary>
    /// 根据副本ID,获取子副本相关信息
    /// </summary>
    /// <returns>The sub fuben.</returns>
    /// <param name="fubenId">Fuben identifier.</param>
    public static SubFuben GetSubFuben(int fubenId)
    {
        // Returns SubFuben.Clone of the stored entry rather than the entry itself, or null for an
        // ID that is not a normal crossing.
        if (fubensLink.ContainsKey(fubenId))
        {
            return SubFuben.Clone(normalFubens[fubensLink[fubenId]]);
        }

        return null;
    }

    /// <summary>
    /// 是否有师徒模式.
    /// </summary>
    /// <returns><c>true</c>, if had mentorship mode was hased, <c>false</c> otherwise.</returns>
    /// <param name="scene">Scene.</param>
    public static bool HadMentorshipMode(int scene)
    {
        // Checks elite crossings by key first, then searches normal crossings by iCroID in list
        // order instead of going through fubensLink; unknown IDs give false.
        if (eliteFubens.ContainsKey(scene))
        {
            return eliteFubens[scene].isCanTeacher;
        }

        foreach (var item in normalFubens)
        {
            if (item.iCroID == scene)
            {
                return item.isCanTeacher;
            }
        }

        return false;
    }

    /// <summary>
    /// 获取精英副本
    /// </summary>
    /// <returns>The sub fuben.</returns>
    /// <param name="fubenId">Fuben identifier.</param>
    public static SubFuben GetEliteFuben(int fubenId)
    {
        // Elite counterpart of GetSubFuben, returning SubFuben.Clone of the entry or null.
        if (eliteFubens.ContainsKey(fubenId))
        {
            return SubFuben.Clone(eliteFubens[fubenId]);
        }

        return null;
    }

    //清空缓存的数据
    public static void ClearFubenInfo()
    {
        // Resets all static data and the arrow flag, so the next Init requests data again and the
        // arrow pass may run again; it leaves a live window object untouched.
        iSelectedChapterIndex = 0;
        allChapters.Clear();
        normalFubens.Clear();
        eliteFubens.Clear();
        fubensLink.Clear();
        isRefreshTili = false;
        isHadSetArrow = false;
    }

    /// <summary>
    /// 是否能够进入目标副本.
    /// </summary>
    /// <returns><c>true</c>, if enter crossing was caned, <c>false</c> otherwise.</returns>
    /// <param name="crossing">Crossing.</param>
    /// <param name="showWrongTip">If set to <c>true</c> show wrong tip.</param>
    public static bool CanEnterCrossing(int crossing, bool showWrongTip)
    {
        // Checks run in a fixed order and the first failure decides the tip shown: not in a scene,
        // no entries left, not open, then iSpentTili above the player's iTiLi. An ID that is
        // neither a normal nor an elite crossing passes every check and returns true.
        if (!PlayerManager.isInScene)
        {
            if (showWrongTip)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1,
                                                           2,
                                                           "请先离开副本再进行操作!", false));
            }

            return false;
        }

        int state = 2;
        SubFuben cross = null;

        if (fubensLink.ContainsKey(crossing))
        {
            cross = normalFubens[fubensLink[crossing]];

            state = cross.state;
        }
        else
        {
            if (eliteFubens.ContainsKey(crossing))
            {
                cross = eliteFubens[crossing];

                state = cross.state;

                // A locked elite crossing falls back to the state of its linked normal crossing,
                // so it counts as open once that normal crossing is open or completed.
                if (state == 2)
                {
                    int index = cross.iEliteIndex;

                    if (normalFubens.Count > index && normalFubens[index] != null)
                    {
                        state = normalFubens[index].state;
                    }
                }
            }
        }

        if (cross != null)
        {
            // With iEnterTime -1 the remaining count is not checked.
            if (cross.iEnterTime != -1 && cross.iSurpTime <= 0)
            {
                if (showWrongTip)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1,
                                                               2,
                                                               "进入该关卡的次数已经用完!", false));
                }

                return false;
            }

            if (state == 2)
            {
                if (showWrongTip)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1,
                                                               2,
                                                               "该关卡还未开启!", false));
                }

                return false;
            }

            if (cross.iSpentTili > PlayerManager.player.iTiLi)
            {
                if (showWrongTip)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1,
                                                               2,
                                                               "体力不足!!", false));
                }

                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 选中副本需要消耗的体力.
    /// </summary>
    /// <returns>The spent tili.</returns>
    /// <param name="crossing">Crossing.</param>
    public static int CrossingSpentTili(int crossing)
    {
        // A normal entry wins over an elite entry with the same ID; unknown IDs cost 0.
        if (fubensLink.ContainsKey(crossing))
        {
            return normalFubens[fubensLink[crossing]].iSpentTili;
        }
        else if (eliteFubens.ContainsKey(crossing))
        {
            return eliteFubens[crossing].iSpentTili;
        }

        return 0;
    }

    /// <summary>
    /// 副本是否开启.
    /// </summary>
    /// <returns><c>true</c>, if crossing open was ised, <c>false</c> otherwise.</returns>
    /// <param name="crossing">Crossing.</param>
    public static bool IsCrossingOpen(int crossing)
    {
        // Open means any state other than 2, so completed crossings count as open too.
        if (fubensLink.ContainsKey(crossing))
        {
            return normalFubens[fubensLink[crossing]].state != 2;
        }
        else if (eliteFubens.ContainsKey(crossing))
        {
            return eliteFubens[crossing].state != 2;
        }

        return false;
    }

    /// <summary>
    /// 副本是否完成
    /// </summary>
    /// <returns><c>true</c>, if crossing finish was ised, <c>false</c> otherwise.</returns>
    /// <param name="crossing">Crossing.</param>
    public static bool IsCrossingFinish(int crossing)
    {
        if (fubensLink.ContainsKey(crossing))
        {
            return normalFubens[fubensLink[crossing]].state == 1;
        }
        else if (eliteFubens.ContainsKey(crossing))
        {
            return eliteFubens[crossing].state == 1;
        }

        return false;
    }

    /// <summary>
    /// 返回目的地场景.
    /// </summary>
    /// <returns>The crossing scene.</returns>
    /// <param name="crossing">Crossing.</param>
    public static int GetCrossingScene(int crossing)
    {
        // Uses the chapter index written by CheckMainFubenState; only normal crossings resolve,
        // and any other ID gives -1.
        if (fubensLink.ContainsKey(crossing))
        {
            int index = normalFubens[fubensLink[crossing]].iChapterIndex;
            return allChapters[index].iScene;
        }

        return -1;
    }

    /// <summary>
    /// 返回目的副本的评价.
    /// </summary>
    /// <returns>The crossing app.</returns>
    /// <param name="crossing">Crossing.</param>
    public static int GetCrossingApp(int crossing, bool needAddElite = false)
    {
        // With needAddElite, a normal crossing's value includes its elite crossing's, for example
        // 3 + 2 = 5; negative values count as 0. An elite ID gives only its own value.
        int app = 0;

        if (fubensLink.ContainsKey(crossing))
        {
            int id = fubensLink[crossing];

            app = normalFubens[id].iAppraisal;

            if (app <= 0)
            {
                app = 0;
            }

            if (needAddElite)
            {
                int eliteID = normalFubens[id].iEliteCrossing;

                if (eliteFubens.ContainsKey(eliteID) && eliteFubens[eliteID] != null && eliteFubens[eliteID].iAppraisal >= 0)
                {
                    app += eliteFubens[eliteID].iAppraisal;
                }

            }
        }
        else if (eliteFubens.ContainsKey(crossing))
        {
            app = eliteFubens[crossing].iAppraisal;
        }

        if (app <= 0)
        {
            app = 0;
        }

        return app;
    }

    //TYPE2_ALL_LEVEL
    private static int GetAllApp()
    {
        // Star totals nest: each crossing adds its own and its elite's appraisal, each stage sums
        // its crossings, each chapter sums its stages, and this sums all chapters. For example, a
        // stage of three crossings at 3 stars whose elites are at 2 totals 15.
        int app = 0;

        foreach (var item in allChapters)
        {
            if (item == null)
            {
                continue;
            }

            app += GetChapterApp(item);
        }

        if (app <= 0)
        {
            app = 0;
        }

        return app;
    }

    //TYPE2_CHAPTER_LEVEL
    private static int GetChapterApp(int id)
    {
        // Looks a chapter up by chapter ID rather than by list index; an unknown ID gives 0.
        foreach (var item in allChapters)
        {
            if (item == null)
            {
                continue;
            }

            if (item.iChapterID == id)
            {
                return GetChapterApp(item);
            }
        }

        return 0;
    }

    private static int GetChapterApp(Chapter ch)
    {
        if (ch == null || ch.mainFuben == null)
        {
            return 0;
        }

        int app = 0;

        foreach (var item in ch.mainFuben)
        {
            if (item == null)
            {
                continue;
            }

            app += GetMainFubenApp(item);
        }

        if (app <= 0)
        {
            app = 0;
        }

        return app;
    }

    //TYPE2_MAP_LEVEL
    private static int GetMainFubenApp(int id)
    {
        // Returns the total of the first stage with this ID across all chapters, or 0 when none
        // has it.
        foreach (var item in allChapters)
        {
            if (item == null || item.mainFuben == null)
            {
                continue;
            }

            foreach (var temFuben in item.mainFuben)
            {
                if (temFuben == null)
                {
                    continue;
                }

                if (temFuben.ID == id)
                {
                    return GetMainFubenApp(temFuben);
                }
            }
        }

        return 0;
    }

    private static int GetMainFubenApp(MainFuben mainFuben)
    {
        if (mainFuben == null || mainFuben.subCrossing == null)
        {
            return 0;
        }

        int app = 0;

        // Crossing IDs unknown to both collections add 0.
        foreach (var item in mainFuben.subCrossing)
        {
            app += GetCrossingApp(item, true);
        }

        if (app <= 0)
        {
            app = 0;
        }

        return app;
    }

    /// <summary>
    /// 打开章节地图 找不到就打开子副本
    /// </summary>
    /// <param name="crossing">Crossing.</param>
    public static void OpenCrossingGUI(int crossing)
    {
        // Resolves the target to a normal crossing index, replacing an elite ID with its linked
        // normal crossing, then opens the chooser on that crossing's main stage. A locked target
        // instead opens a question window offering the main stage of the crossing right after the
        // nearest completed one.
        SubFuben cro = null;
        bool isElite = false;
        int sub = -1;

        if (fubensLink.ContainsKey(crossing))
        {
            sub = fubensLink[crossing];

            if (sub < 0 || sub >= normalFubens.Count)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1,
                                                           3,
                                                           "不存在目的地!", false));
                return;
            }
        }
        else if (eliteFubens.ContainsKey(crossing) && eliteFubens[crossing] != null)
        {
            // From here on only the linked normal crossing's state is used, not the elite entry's
            // own.
            sub = eliteFubens[crossing].iEliteIndex;
            isElite = true;
        }
        else
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1,
                                                       3,
                                                       "不存在目的地!", false));
            return;
        }

        cro = normalFubens[sub];

        if (cro == null)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1,
                                                       3,
                                                       "不存在目的地!", false));
            return;
        }

        int chapterIndex = cro.iChapterIndex;
        int mainIndex = cro.iMainFubenIndex;

        MainFuben mainFuben = allChapters[chapterIndex].mainFuben[mainIndex];
        // crossing now holds the normal crossing's ID even for an elite request; isElite carries
        // the difference.
        crossing = cro.iCroID;

        if (cro.state == 2)
        {
            //找最近开启的那个传送点,(把crossing修改掉)
            string temName = cro.strName;

            if (isElite)
            {
                temName += "(精英)";
            }

            // A locked crossing at index 0 has nothing before it to send the player to, so only a
            // tip is shown.
            if (sub <= 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1,
                                                           3,
                                                           cro.strName + "还未开启!", false));
                return;
            }
            else
            {
                bool isFind = false;

                // Walks back to the nearest completed crossing and targets the one after it. For
                // example, locked index 7 with 6 open and 5 completed finds 5 and targets 6.
                while (sub > 0)
                {
                    sub = sub - 1;
                    cro = normalFubens[sub];

                    if (cro == null)
                    {
                        continue;
                    }

                    if (cro.state == 1 && (sub + 1) <= normalFubens.Count)
                    {
                        isFind = true;
                        sub = sub + 1;
                        break;
                    }
                }

                if (!isFind)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1,
                                                              3,
                                                              "不存在目的地!",false));
                    return;
                }


                cro = normalFubens[sub];

                if (cro == null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1,
                                                               3,
                                                               "不存在目的地!", false));
                    return;
                }

                chapterIndex = cro.iChapterIndex;
                mainIndex = cro.iMainFubenIndex;

                MainFuben cMainFuben = allChapters[chapterIndex].mainFuben[mainIndex];
                crossing = cro.iCroID;

                OpenLastCrossingQuestion ask1 = new OpenLastCrossingQuestion(cMainFuben.strName,
                                                                             cMainFuben.strDes,
                                                                             cMainFuben.subCrossing,
                                                                             crossing, false);


                Control.guiManager.OpenGUI(new QuestionGUI(temName + "还未开启，是否前往通关前置关卡",
                                                           ask1, null, -1));
                return;
            }
        }
        else if (cro.state != 1 && isElite)
        {
            // An elite request whose normal crossing is open but not completed asks first, passing
            // that crossing's main stage and ID.
            OpenLastCrossingQuestion ask = new OpenLastCrossingQuestion(mainFuben.strName,
                                                                        mainFuben.strDes,
                                                                        mainFuben.subCrossing,
                                                                        crossing, false);

            Control.guiManager.OpenGUI(new QuestionGUI(cro.strName + "(精英)还未开启，是否前往通关前置关卡",
                                                       ask, null, -1));
            return;
        }

        // Reached when the normal crossing is open, or completed in the case of an elite request.
        Control.guiManager.OpenGUI(ChooseFubenGUI.Instance()
                                   .InitAttribute(mainFuben.strName, mainFuben.strDes, mainFuben.subCrossing, crossing, isElite));
    }

    private void FreeAllIcons()
    {
        // Unloads exactly the textures Init loaded into the arrows and the four button styles;
        // titleStyle holds none.
        for (int i = 0; i < arrows.Length; i++)
        {
            Resources.UnloadAsset(arrows[i]);
        }

        Resources.UnloadAsset(nextChapter.normal.background);
        Resources.UnloadAsset(nextChapter.active.background);
        Resources.UnloadAsset(lastChapter.normal.background);
        Resources.UnloadAsset(lastChapter.active.background);

        Resources.UnloadAsset(state0Style.normal.background);
        Resources.UnloadAsset(state0Style.active.background);
        Resources.UnloadAsset(state1Style.normal.background);
        Resources.UnloadAsset(state1Style.active.background);
    }
    #endregion

    /// <summary>
    /// 根据类型计算星级.
    /// </summary>
    /// <returns>The star level.</returns>
    public static int GetStarLevel(short flag, int ident)
    {
        // Dispatches on a task condition type. The pass type gives 1 or 0 for completion, the
        // scene type gives one crossing's appraisal without its elite, the others give the nested
        // totals by stage ID, chapter ID or overall, and an unknown flag gives 0.
        int level = 0;

        if (flag == Task.TYPE2_SCENE_PASS) //本副本
        {
            return IsCrossingFinish(ident) ? 1 : 0;
        }
        else if (flag == Task.TYPE2_SCENE_LEVEL)//单个场景评星
        {
            return GetCrossingApp(ident);
        }
        else if (flag == Task.TYPE2_MAP_LEVEL)//主副本评星
        {
            return GetMainFubenApp(ident);
        }
        else if (flag == Task.TYPE2_CHAPTER_LEVEL)//章节评星
        {
            return GetChapterApp(ident);
        }
        else if (flag == Task.TYPE2_ALL_LEVEL)//整个副本评星
        {
            return GetAllApp();
        }


        return level;
    }

    /// <summary>
    /// 章节数据为空时请求副本信息.
    /// </summary>
    public static void ReqChapterInfo()
    {
        // Requests the full data set only while no chapter is loaded, so once data has arrived,
        // repeated calls do nothing.
        if (allChapters.Count <= 0)
        {
            Control.playerManager.HandleGetAllFubenInfo(true);
        }
    }

    public static bool CanTeacherMode(int scene)
    {
        // Like HadMentorshipMode, but normal crossings are checked first and through fubensLink; a
        // null normal entry gives false without trying the elite one.
        if (fubensLink.ContainsKey(scene))
        {
            int index = fubensLink[scene];

            if (normalFubens[index] != null)
            {
                return normalFubens[index].isCanTeacher;
            }
        }
        else if (eliteFubens.ContainsKey(scene) && eliteFubens[scene] != null)
        {
            return eliteFubens[scene].isCanTeacher;
        }

        return false;
    }
}
