/// <summary>
/// Shows the endless-tower floor picker: a paged list of floors, five at a time, with counters for
/// remaining entries and purchases and one action button that either enters the selected floor or
/// offers to buy more entries. Floor data, counters and the selection live in static fields, so
/// they outlive the single instance that Instance() hands out and Close() discards.
/// InitAllTrialsInfo fills them from a server message, and the static Modify, Change and Check
/// methods update them later. Init must run before Draw, because it loads the rectangles and
/// textures that Window and the two page painters index into. Each frame, Draw opens a window whose
/// callback paints the page layout chosen by isSingleCrossing and passes button clicks to GUIEvent.
/// </summary>
public class ChooseTrialsGUI : IGUI {
    private GuiData guiData;
    private GUIResource guiRes;

    /// <summary>
    /// Position in allCrossings of the highlighted floor. It is static, so it survives the instance
    /// being rebuilt; FreeData resets it to 0.
    /// </summary>
    private static int iSelectedCrossingIndex;
    /// <summary>
    /// True when the first visible floor sits on an odd page of five, and it picks which of the two
    /// slot layouts Window draws. Only the StartCrossing setter recomputes it.
    /// </summary>
    private static bool isSingleCrossing;
    private UnityEngine.GUIStyle upPageButtonStyle;
    private UnityEngine.GUIStyle downPageButtonStyle;

    //单数页关卡渲染数据
    private int[] singleSelectIconIndex;
    /// <summary>
    /// Each of these five-entry arrays is indexed by slot, so slot k on the page shows
    /// allCrossings[iStartCrossing + k].
    /// </summary>
    private UnityEngine.Rect[] singleSelectRect;
    private UnityEngine.Rect[] singleIconRect;
    private UnityEngine.Rect[] singleNameRect;
    private UnityEngine.Rect[] singleNameBgRect;
    private UnityEngine.Rect[] singleLevelRect;

    //双数页关卡渲染数据
    private int[] doubleSelectIconIndex;
    private UnityEngine.Rect[] doubleSelectRect;
    private UnityEngine.Rect[] doubleIconRect;
    private UnityEngine.Rect[] doubleNameRect;
    private UnityEngine.Rect[] doubleNameBgRect;
    private UnityEngine.Rect[] doubleLevelRect;

    /// <summary>
    /// Floor icons chosen by Crossing.icon. The server value is clamped to 0..4 on load, so it
    /// always falls inside this five-entry array.
    /// </summary>
    private UnityEngine.Texture2D[] crossingTex;
    /// <summary>
    /// Floor object handed to the enter confirmation. It is set on click by SetSelectedCrossing and
    /// rebuilt from the static index in InitTrialsInfo.
    /// </summary>
    private Crossing selectedCrossing = null;

    /// <summary>
    /// Set once InitAllTrialsInfo has run. While it is false, InitTrialsInfo asks the player
    /// manager for the full data instead of reusing the static list.
    /// </summary>
    private static bool hadGetData = false;
    private static int iStartCrossing = 0; //当前排在首位置的关卡索引
    private static int iSurplusTime    = 0;      //剩余进入次数
    public static int iIngotForBuy; //购买进入次数所需的钱
    private static int iTimeByBuy;    //每次购买进入次数的增加量
    private static int iSurplusBuyTime = 0; //剩余购买次数
    /// <summary>
    /// Read by ShowBuyQuestion to word the offer and by RefreshJontTime to pick which currency to
    /// deduct.
    /// </summary>
    public static int iMoneyForBuyTime;  //1为银元宝，其他为金元宝
    /// <summary>
    /// VIP level at the time of the last full load. InitTrialsInfo compares it with the live level
    /// to decide whether to request fresh counts.
    /// </summary>
    private static int iCurrVipLevel;        //当前Vip等级

    private static ChooseTrialsGUI chooseTrailsGUI = null;

    /// <summary>
    /// One floor as read from the server. A state of 2 is the default and is drawn as not yet open,
    /// 1 is set for floors the server lists or reports, and 0 marks the floor unlocked next. Both 1
    /// and 0 are drawn as open and clickable. iAppraisal stays -1 until a rating is recorded.
    /// </summary>
    private class Crossing {
        public int iCroID;
        public string strName;
        public byte icon;   

        public byte iLevel;
        public int iFront;
        public string strDes;

        public int iAppraisal = -1;
        public byte state = 2;
        public Crossing() { }
    };

    /// <summary>
    /// Floors in server order. A floor's list position is its shown floor number minus one, and
    /// page p shows positions 5p to 5p+4.
    /// </summary>
    private static System.Collections.Generic.List<Crossing> allCrossings = new System.Collections.Generic.List<Crossing>();

    /// <summary>
    /// Private, so instances come only from Instance().
    /// </summary>
    private ChooseTrialsGUI() { }

    /// <summary>
    /// Clears the loaded flag, the selection and the page start, so the next InitTrialsInfo call
    /// requests everything again. It writes iStartCrossing directly, so isSingleCrossing keeps its
    /// last value until the setter next runs.
    /// </summary>
    public static void FreeData() {
        hadGetData = false;
        iSelectedCrossingIndex = 0;
        iStartCrossing = 0;
    }

    /// <summary>
    /// Lazily creates the single instance. After Close clears it, the next call returns a new
    /// object that needs Init again before drawing.
    /// </summary>
    public static ChooseTrialsGUI Instance() {
        if (chooseTrailsGUI == null) {
            chooseTrailsGUI = new ChooseTrialsGUI();
        }

        return chooseTrailsGUI;
    }

    public void Init() {
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_ChooseTrialsGUI;
        guiData.isSingleUI = true;

        // Every rectangle and texture below is copied out of this resource set by fixed index, so
        // it must be built first.
        guiRes = new GUIResource("ChooseTrialsGUI");
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;

        //单数页关卡渲染数据
        singleSelectIconIndex = new int[] { 20, 23, 20, 23, 20 };

        singleSelectRect = new UnityEngine.Rect[5];
        singleSelectRect[0] = guiRes.rects[38];
        singleSelectRect[1] = guiRes.rects[34];
        singleSelectRect[2] = guiRes.rects[32];
        singleSelectRect[3] = guiRes.rects[23];
        singleSelectRect[4] = guiRes.rects[20];

        singleIconRect = new UnityEngine.Rect[5];
        singleIconRect[0] = guiRes.rects[56];
        singleIconRect[1] = guiRes.rects[57];
        singleIconRect[2] = guiRes.rects[58];
        singleIconRect[3] = guiRes.rects[59];
        singleIconRect[4] = guiRes.rects[60];

        singleNameRect = new UnityEngine.Rect[5];
        singleNameRect[0] = guiRes.rects[43];
        singleNameRect[1] = guiRes.rects[47];
        singleNameRect[2] = guiRes.rects[49];
        singleNameRect[3] = guiRes.rects[51];
        singleNameRect[4] = guiRes.rects[69];

        singleNameBgRect = new UnityEngine.Rect[5];
        singleNameBgRect[0] = guiRes.rects[42];
        singleNameBgRect[1] = guiRes.rects[44];
        singleNameBgRect[2] = guiRes.rects[48];
        singleNameBgRect[3] = guiRes.rects[50];
        singleNameBgRect[4] = guiRes.rects[68];

        singleLevelRect = new UnityEngine.Rect[5];
        singleLevelRect[0] = guiRes.rects[95];
        singleLevelRect[1] = guiRes.rects[96];
        singleLevelRect[2] = guiRes.rects[97];
        singleLevelRect[3] = guiRes.rects[98];
        singleLevelRect[4] = guiRes.rects[99];

        crossingTex = new UnityEngine.Texture2D[5];
        crossingTex[0] = guiRes.images[56];
        crossingTex[1] = guiRes.images[57];
        crossingTex[2] = guiRes.images[58];
        crossingTex[3] = guiRes.images[59];
        crossingTex[4] = guiRes.images[60];

        //双数页关卡渲染数据
        doubleSelectIconIndex = new int[] { 23, 20, 23, 20, 23 };

        doubleSelectRect = new UnityEngine.Rect[5];
        doubleSelectRect[0] = guiRes.rects[77];
        doubleSelectRect[1] = guiRes.rects[75];
        doubleSelectRect[2] = guiRes.rects[73];
        doubleSelectRect[3] = guiRes.rects[71];
        doubleSelectRect[4] = guiRes.rects[79];

        doubleIconRect = new UnityEngine.Rect[5];
        doubleIconRect[0] = guiRes.rects[81];
        doubleIconRect[1] = guiRes.rects[82];
        doubleIconRect[2] = guiRes.rects[83];
        doubleIconRect[3] = guiRes.rects[84];
        doubleIconRect[4] = guiRes.rects[80];

        doubleNameRect = new UnityEngine.Rect[5];
        doubleNameRect[0] = guiRes.rects[86];
        doubleNameRect[1] = guiRes.rects[88];
        doubleNameRect[2] = guiRes.rects[90];
        doubleNameRect[3] = guiRes.rects[92];
        doubleNameRect[4] = guiRes.rects[94];

        doubleNameBgRect = new UnityEngine.Rect[5];
        doubleNameBgRect[0] = guiRes.rects[85];
        doubleNameBgRect[1] = guiRes.rects[87];
        doubleNameBgRect[2] = guiRes.rects[89];
        doubleNameBgRect[3] = guiRes.rects[91];
        doubleNameBgRect[4] = guiRes.rects[93];

        doubleLevelRect = new UnityEngine.Rect[5];
        doubleLevelRect[0] = guiRes.rects[100];
        doubleLevelRect[1] = guiRes.rects[101];
        doubleLevelRect[2] = guiRes.rects[102];
        doubleLevelRect[3] = guiRes.rects[103];
        doubleLevelRect[4] = guiRes.rects[104];

        // The page arrows use textures loaded by path rather than from guiRes, which is why Close
        // unloads them one by one.
        upPageButtonStyle = new UnityEngine.GUIStyle();
        upPageButtonStyle.normal.background = (UnityEngine.Texture2D)UnityEngine.Resources.Load("UI3/sys1_shangfanye_up", typeof(UnityEngine.Texture2D));
        upPageButtonStyle.active.background = (UnityEngine.Texture2D)UnityEngine.Resources.Load("UI3/sys1_shangfanye_down", typeof(UnityEngine.Texture2D));

        downPageButtonStyle = new UnityEngine.GUIStyle();
        downPageButtonStyle.normal.background = (UnityEngine.Texture2D)UnityEngine.Resources.Load("UI3/sys1_xiafanye_up", typeof(UnityEngine.Texture2D));
        downPageButtonStyle.active.background = (UnityEngine.Texture2D)UnityEngine.Resources.Load("UI3/sys1_xiafanye_down", typeof(UnityEngine.Texture2D));

        // Runs last because, on a repeat open, it sets selectedCrossing from the static list an
        // earlier load filled.
        InitTrialsInfo();   //获得讨伐令基本数据
    }

    public void Open() {
        guiData.isShow = true;
    }

    /// <summary>
    /// Clears the singleton so Instance() builds a fresh object, frees guiRes and unloads the four
    /// arrow textures. The static floor list and counters stay, so reopening reuses them without a
    /// new request.
    /// </summary>
    public void Close() {
        guiData.isShow = false;
        chooseTrailsGUI = null;
        guiData = null;
        guiRes.Free();
        UnityEngine.Resources.UnloadAsset(upPageButtonStyle.normal.background);
        UnityEngine.Resources.UnloadAsset(upPageButtonStyle.active.background);
        UnityEngine.Resources.UnloadAsset(downPageButtonStyle.normal.background);
        UnityEngine.Resources.UnloadAsset(downPageButtonStyle.active.background);
        upPageButtonStyle = null;
        downPageButtonStyle = null;
    }

    /// <summary>
    /// Does no per-frame work beyond its guards; it returns when hidden or when another GUI is
    /// current.
    /// </summary>
    public void Action() {
        if (guiData == null || guiData.isShow == false) return;

        if (Control.guiManager.GetCurrentGUI().GetGUIData().id != guiData.id) return;
    }

    /// <summary>
    /// The setter keeps isSingleCrossing in step with the page. Start 0 is page 0 (false, even
    /// layout), start 5 is page 1 (true, odd layout), and start 10 is page 2 (false).
    /// </summary>
    private static int StartCrossing {
        get {
            return iStartCrossing;
        }
        set {
            iStartCrossing = value;
            isSingleCrossing = !((iStartCrossing / 5) % 2 == 0);
        }
    }

    /// <summary>
    /// OnStatus runs before the window each frame. The window takes the GUI id as its id and Window
    /// as its paint callback, with no title and no frame style.
    /// </summary>
    public void Draw() {
        if (null != guiData && guiData.isShow == true) {
            guiData.OnStatus();
            UnityEngine.GUI.Window(guiData.id,
                                   new UnityEngine.Rect(guiData.x,
                                                        guiData.y,
                                                        guiData.width,
                                                        guiData.height),
                                   Window,
                                   string.Empty,
                                   UnityEngine.GUIStyle.none);
        }
    }

    private void Window(int windowId) {
        UnityEngine.GUI.DrawTexture(guiRes.rects[24], guiRes.images[24]);

        UnityEngine.GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);

        //页名
        UnityEngine.GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[236], guiRes.images[236]);
        UnityEngine.GUI.Label(guiRes.rects[28], "无尽塔", CommonText.str18middleStyles[0]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[237], guiRes.images[236]);

        UnityEngine.GUI.DrawTexture(guiRes.rects[5], guiRes.images[22]);
        // Both counts are the static values from the last server message, repainted every frame.
        UnityEngine.GUI.Label(guiRes.rects[25], string.Empty + iSurplusTime, CommonText.str18leftStyles[2]);
        UnityEngine.GUI.Label(guiRes.rects[26], "进入次数：", CommonText.str18leftStyles[14]);

        UnityEngine.GUI.DrawTexture(guiRes.rects[27], guiRes.images[22]);
        UnityEngine.GUI.Label(guiRes.rects[10], string.Empty + iSurplusBuyTime, CommonText.str18leftStyles[2]);
        UnityEngine.GUI.Label(guiRes.rects[29], "购买次数：", CommonText.str18leftStyles[14]);

        //关卡选择区域
        UnityEngine.GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);

        // Odd pages use the single layout and even pages the double one. Both paint the same five
        // floors from iStartCrossing but place them with different rectangle sets.
        if (isSingleCrossing) {
            DrawSingleCrossing();
        } else {
            DrawDoubleCrossing();
        }
        
        UnityEngine.GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);

        //说明
        UnityEngine.GUI.DrawTexture(guiRes.rects[52], guiRes.images[22]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[53], guiRes.images[236]);
        UnityEngine.GUI.Label(guiRes.rects[54], "说明", CommonText.str18middleStyles[0]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[55], guiRes.images[236]);

        //进入按钮 有次数进入 无次数则点击购买
        if (0 <= iSelectedCrossingIndex) {      //当前有选中关卡
            if (iSurplusTime > 0) {             //当前有进入次数
                if (UnityEngine.GUI.Button(guiRes.rects[159], "进入无尽塔", CommonStyle.buttonStyle2)) {
                    GUIEvent((int)GUIName.ChooseTrialsGUI.UI_ENTER_TRIALS);
                }
            } else if (0 < iSurplusBuyTime) {   //当前无进入次数，但有购买次数
                if (UnityEngine.GUI.Button(guiRes.rects[159], "购买次数", CommonStyle.buttonStyle2)) {
                    GUIEvent((int)GUIName.ChooseTrialsGUI.UI_BUY_TIMES);
                }
            } else {                            //进入次数与购买次数均为0
                UnityEngine.GUI.Button(guiRes.rects[159], "进入无尽塔", CommonStyle.buttonGrayStyle2);
            }
        } else {    //当前无选中关卡
            UnityEngine.GUI.Button(guiRes.rects[159], "进入无尽塔", CommonStyle.buttonGrayStyle2);
        }

        UnityEngine.GUI.DrawTexture(guiRes.rects[65], guiRes.images[65]);

        UnityEngine.GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[7], guiRes.images[7]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[18], guiRes.images[18]);

        UnityEngine.GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[4], guiRes.images[17]);

        UnityEngine.GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);

        UnityEngine.GUI.DrawTexture(guiRes.rects[41], guiRes.images[18]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[46], guiRes.images[2]);

        UnityEngine.GUI.DrawTexture(guiRes.rects[11], guiRes.images[8]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[12], guiRes.images[45]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[13], guiRes.images[2]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[14], guiRes.images[3]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[15], guiRes.images[39]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[16], guiRes.images[40]);

        UnityEngine.GUI.Label(guiRes.rects[61], "1.无尽塔的每一层都有一定概率刷", CommonText.str18leftStyles[14]);
        UnityEngine.GUI.Label(guiRes.rects[62], "出特殊怪，特殊怪会掉落技能书残", CommonText.str18leftStyles[14]);
        UnityEngine.GUI.Label(guiRes.rects[63], "页等道具。", CommonText.str18leftStyles[14]);
        UnityEngine.GUI.Label(guiRes.rects[64], "2.塔中央水晶的颜色代表该层塔的", CommonText.str18leftStyles[14]);
        UnityEngine.GUI.Label(guiRes.rects[66], "难度，难度越高，出现特殊怪的概", CommonText.str18leftStyles[14]);
        UnityEngine.GUI.Label(guiRes.rects[67], "率越高。", CommonText.str18leftStyles[14]);
        UnityEngine.GUI.Label(guiRes.rects[105], "3.必须通关了当前层次，且达到需", CommonText.str18leftStyles[14]);
        UnityEngine.GUI.Label(guiRes.rects[106], "求等级，才能继续挑战下一层。", CommonText.str18leftStyles[14]);
        

        // The up arrow raises the page start and the down arrow lowers it. GUIEvent checks both
        // bounds before moving.
        if (UnityEngine.GUI.Button(guiRes.rects[107], string.Empty, upPageButtonStyle)) {
            GUIEvent((int)GUIName.ChooseTrialsGUI.UI_CHANGE_LEFT_PAGE);
        }

        if (UnityEngine.GUI.Button(guiRes.rects[108], string.Empty, downPageButtonStyle)) {
            GUIEvent((int)GUIName.ChooseTrialsGUI.UI_CHANGE_RIGHT_PAGE);
        }

        if (UnityEngine.GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2)) {
            GUIEvent((int)GUIName.ChooseTrialsGUI.UI_CLOSE);
        }
    }

    /// <summary>
    /// Paints the odd-page layout. Up to five floors are taken from iStartCrossing onward;
    /// iShowIndex counts slots 0..4 and picks the rectangles, while i is the list position.
    /// </summary>
    private void DrawSingleCrossing() {
        //单数页整体背景
        UnityEngine.GUI.DrawTexture(guiRes.rects[19], guiRes.images[19]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[21], guiRes.images[21]);

        UnityEngine.GUI.DrawTexture(guiRes.rects[30], guiRes.images[19]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[33], guiRes.images[21]);

        UnityEngine.GUI.DrawTexture(guiRes.rects[37], guiRes.images[19]);

        //绘制当前满足需求的关卡
        if (null == allCrossings || iStartCrossing > allCrossings.Count) return;

        int iShowIndex = 0;
        // Only the first locked floor on the page gets a reason label, so later locked floors on
        // the same page stay blank.
        bool isDrawStateShow = false;
        for (int i = iStartCrossing; i < allCrossings.Count; ++i) {
            if (5 <= iShowIndex) break;

            UnityEngine.GUI.DrawTexture(singleNameBgRect[iShowIndex], guiRes.images[42]);
            // Selection is compared by list position, so the highlight appears only on the page
            // holding iSelectedCrossingIndex.
            if (i == iSelectedCrossingIndex) {   //为当前选中关卡
                UnityEngine.GUI.DrawTexture(singleSelectRect[iShowIndex], guiRes.images[singleSelectIconIndex[iShowIndex]]);
                // Floor numbers are one-based: list position 0 is shown as floor 1.
                UnityEngine.GUI.Label(singleNameRect[iShowIndex], string.Format("第{0}层", i + 1), CommonText.str18middleStyles[3]);
            } else {             //非当前选中关卡
                UnityEngine.GUI.Label(singleNameRect[iShowIndex], string.Format("第{0}层", i + 1), CommonText.str18middleStyles[2]);
            }

            // Only floors whose state is not 2 get an icon and an invisible click button, so
            // locked floors cannot be selected.
            if (allCrossings[i].state != 2) {       //关卡已开启
                UnityEngine.GUI.DrawTexture(singleIconRect[iShowIndex], crossingTex[allCrossings[i].icon]);
                if (UnityEngine.GUI.Button(singleIconRect[iShowIndex],
                                           string.Empty,
                                           UnityEngine.GUIStyle.none)) {
                    SetSelectedCrossing(i);
                }
            } else {                                //关卡未开启
                if (!isDrawStateShow) {
                    // The reason shows the required level while the player is below it; once the
                    // level is met, it shows the message about the preceding floor instead.
                    if (PlayerManager.player.iLevel < allCrossings[i].iLevel) {
                        UnityEngine.GUI.Label(singleLevelRect[iShowIndex],
                                              string.Format("需求等级:{0}", allCrossings[i].iLevel),
                                              CommonText.str14middleStyles[9]);
                    } else {
                        UnityEngine.GUI.Label(singleLevelRect[iShowIndex],
                                              "前置关卡未通关",
                                              CommonText.str14middleStyles[9]);
                    }
                    isDrawStateShow = true;
                }
            }

            ++iShowIndex;
        }
    }

    /// <summary>
    /// Paints the even-page layout with its own background and rectangle sets. The slot, highlight
    /// and locked-label rules match DrawSingleCrossing.
    /// </summary>
    private void DrawDoubleCrossing() {
        //双数页整体背景
        UnityEngine.GUI.DrawTexture(guiRes.rects[78], guiRes.images[21]);

        UnityEngine.GUI.DrawTexture(guiRes.rects[70], guiRes.images[19]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[72], guiRes.images[21]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[74], guiRes.images[19]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[76], guiRes.images[21]);

        //绘制当前满足需求的关卡
        if (null == allCrossings || iStartCrossing > allCrossings.Count) return;

        int iShowIndex = 0;
        bool isDrawStateShow = false;
        for (int i = iStartCrossing; i < allCrossings.Count; ++i) {
            if (5 <= iShowIndex) break;

            UnityEngine.GUI.DrawTexture(doubleNameBgRect[iShowIndex], guiRes.images[42]);
            if (i == iSelectedCrossingIndex) {   //为当前选中关卡
                UnityEngine.GUI.DrawTexture(doubleSelectRect[iShowIndex], guiRes.images[doubleSelectIconIndex[iShowIndex]]);
                UnityEngine.GUI.Label(doubleNameRect[iShowIndex], string.Format("第{0}层", i + 1), CommonText.str18middleStyles[3]);
            } else {            //非当前选中关卡
                UnityEngine.GUI.Label(doubleNameRect[iShowIndex], string.Format("第{0}层", i + 1), CommonText.str18middleStyles[2]);
            }

            if (allCrossings[i].state != 2) {       //关卡已开启
                UnityEngine.GUI.DrawTexture(doubleIconRect[iShowIndex], crossingTex[allCrossings[i].icon]);
                if (UnityEngine.GUI.Button(doubleIconRect[iShowIndex],
                                           string.Empty,
                                           UnityEngine.GUIStyle.none)) {
                    SetSelectedCrossing(i);
                }
            } else {                                //关卡未开启
                // As on odd pages, only the first locked floor on the page shows why it is locked.
                if (!isDrawStateShow) {
                    if (PlayerManager.player.iLevel < allCrossings[i].iLevel) {
                        UnityEngine.GUI.Label(doubleLevelRect[iShowIndex],
                                              string.Format("需求等级:{0}", allCrossings[i].iLevel),
                                              CommonText.str14middleStyles[9]);
                    } else {
                        UnityEngine.GUI.Label(doubleLevelRect[iShowIndex],
                                              "前置关卡未开启",
                                              CommonText.str14middleStyles[9]);
                    }
                    isDrawStateShow = true;
                }
            }

            ++iShowIndex;
        }
    }

    /// <summary>
    /// Stores both the index, used for the highlight, and the Crossing object, used by the enter
    /// event. Clicking the already selected floor changes nothing.
    /// </summary>
    private void SetSelectedCrossing(int index) {
        if (iSelectedCrossingIndex != index) {
            iSelectedCrossingIndex = index;
            selectedCrossing = allCrossings[index];
        }
    }

    /// <summary>
    /// Always reports no click, since this screen's clicks go straight to GUIEvent.
    /// </summary>
    public int CurrentClickButton() {
        return (int)GUIName.ChooseTrialsGUI.NO_CLICK_POINT;
    }

    public void DrawHintBox(UnityEngine.Rect targetposition, bool showme, HintType type) { }

    public GuiData GetGUIData() {
        return guiData;
    }

    /// <summary>
    /// Routes button events. When filterEvent is not -1, only that one event gets through. The
    /// event is stored as the manager's current status before the focus check, so an unfocused
    /// window still records it but takes no action.
    /// </summary>
    public void GUIEvent(int eventType) {
        if (-1 != guiData.filterEvent && guiData.filterEvent != eventType)
            return;

        Control.guiManager.currentGUIStatusType = eventType;

        if (false == guiData.isFocus)
            return;

        switch (eventType) {
            case (int)GUIName.ChooseTrialsGUI.UI_CLOSE:
                Control.guiManager.CloseGUI();
                break;

            case (int)GUIName.ChooseTrialsGUI.UI_ENTER_TRIALS:  //进入无尽塔
                // With no Crossing object selected, the enter click does nothing. The confirmation
                // carries only the floor id.
                if (null != selectedCrossing) {
                    QuestionGUI askgui = new QuestionGUI("确认进入无尽塔?",
                                                         new JoinTrialsCheckQuestion(selectedCrossing.iCroID),
                                                         null);
                    Control.guiManager.OpenGUI(askgui as IGUI);
                }
                break;

            case (int)GUIName.ChooseTrialsGUI.UI_BUY_TIMES:
                ShowBuyQuestion();
                break;

            case (int)GUIName.ChooseTrialsGUI.UI_CHANGE_LEFT_PAGE:
                // Moves forward only when a floor lies at or past the next start. With 12 floors,
                // start 5 moves to 10 because 10 < 12, but start 10 stays because 15 is not below
                // 12.
                if (iStartCrossing + 5 < allCrossings.Count) {
                    StartCrossing += 5;
                }
                break;

            case (int)GUIName.ChooseTrialsGUI.UI_CHANGE_RIGHT_PAGE:
                // Moves back only when the result is at least 0, so the page start never goes
                // negative.
                if (0 <= iStartCrossing - 5) {
                    StartCrossing -= 5;
                }
                break;
            default:
                break;
        }
    }

    //弹出购买时询问窗口
    private void ShowBuyQuestion() {
        // With purchases left, it asks to confirm buying iTimeByBuy entries for iIngotForBuy; the
        // wording for currency kind 1 adds a note about falling back to gold. With none left, it
        // only shows a notice and opens no purchase.
        if (0 < iSurplusBuyTime) {
            string strQuestion = string.Empty;
            if (1 == iMoneyForBuyTime) {
                strQuestion += string.Format("次数不足,是否花费{0}银元宝购买{1}次\n" +
                                             "<color=red>(银元宝不足时将扣除等值金元宝)</color>", iIngotForBuy, iTimeByBuy);
            } else {
                strQuestion += string.Format("次数不足,是否花费{0}<color=yellow>金元宝</color>购买{1}次", iIngotForBuy, iTimeByBuy);
            }
            QuestionGUI question = new QuestionGUI(strQuestion,
                                                   new BuyFubenTimeQuestion(
                                                        BuyFubenTimeQuestion.FubenType.ETrials),
                                                   null);
            Control.guiManager.OpenGUI(question as IGUI);
        } else {
            ShowInfoGUI info = new ShowInfoGUI(false, "今日所有进入次数已经用完,请明天再来", string.Empty);
            Control.guiManager.OpenGUI(info as IGUI);
        }
    }

    /// <summary>
    /// The stored focus gates every action in GUIEvent.
    /// </summary>
    public void SetFoucs(bool ok) {
        guiData.isFocus = ok;
    }

    //初始化无尽塔信息
    public static void InitAllTrialsInfo(Message msg, int result) {
        // Fields are read in a fixed order, so the reads must match the server layout: entries,
        // purchases and currency kind as bytes, price as an int, entries per purchase as a byte,
        // then a short floor count.
        hadGetData = true;
        iCurrVipLevel = VIPManager.iPlayerVIPLevel;
        iSurplusTime = msg.GetByte();
        iSurplusBuyTime = msg.GetByte();
        iMoneyForBuyTime = msg.GetByte();
        iIngotForBuy = msg.GetInt();
        iTimeByBuy = msg.GetByte();

        // Each floor record holds name, id, icon, prerequisite id, required level and description.
        // The list is cleared first, so a second call replaces rather than appends.
        int iCrossingListCount = msg.GetShort();
        System.Collections.Generic.Dictionary<int, int> crossingIndexWithId = new System.Collections.Generic.Dictionary<int, int>();
        allCrossings.Clear();
        for (int i = 0; i < iCrossingListCount; ++i) {
            Crossing newCrossing = new Crossing();
            newCrossing.strName = msg.GetString();
            newCrossing.iCroID = msg.GetInt();
            newCrossing.icon = msg.GetByte();
            // Clamping keeps any server icon value inside crossingTex; for example 7 becomes 4.
            newCrossing.icon = (byte)UnityEngine.Mathf.Clamp((int)newCrossing.icon, 0, 4);
            newCrossing.iFront = msg.GetInt();
            newCrossing.iLevel = msg.GetByte();
            newCrossing.strDes = msg.GetString();

            // Only the first floor can start at 0, and only when the player meets its level and
            // result is 0. Every other floor stays at 2 until the open list below.
            if (0 == i && PlayerManager.player.iLevel >= newCrossing.iLevel && 0 == result) {
                newCrossing.state = 0;
            }

            allCrossings.Add(newCrossing);
            // Maps floor id to list position for the open list. Dictionary.Add throws on a
            // repeated id.
            crossingIndexWithId.Add(newCrossing.iCroID, i);
        }

        int iOpenCount = msg.GetShort();
        int iSelectCrossing = -1;

        // Marks each listed id as 1 and skips unknown ids. The check keeps the larger index, so
        // the selection ends on the highest open position whatever order the ids arrive in.
        for (int i = 0; i < iOpenCount; ++i) {
            int crossingId = msg.GetInt();
            if (crossingIndexWithId.ContainsKey(crossingId)) {
                allCrossings[crossingIndexWithId[crossingId]].state = 1;
                if (iSelectCrossing <= crossingIndexWithId[crossingId]) {
                    iSelectCrossing = crossingIndexWithId[crossingId];
                    iSelectedCrossingIndex = iSelectCrossing;
                }
            }
        }

        // The floor after the highest open one is unlocked to 0 and selected when it is still 2
        // and the player meets its level. Example: positions 0 to 6 are open, position 7 needs
        // level 30 and the player is 32, so position 7 becomes 0 and is selected.
        if (0 <= iSelectCrossing && allCrossings.Count > iSelectCrossing + 1 &&
            null != allCrossings[iSelectCrossing + 1] && 2 == allCrossings[iSelectCrossing + 1].state &&
            allCrossings[iSelectCrossing + 1].iLevel <= PlayerManager.player.iLevel) {
            allCrossings[iSelectCrossing + 1].state = 0;
            iSelectedCrossingIndex = iSelectCrossing + 1;
        }
        
        // The page start is the selection rounded down to a multiple of five: selection 7 gives
        // page 1, start 5 and the odd layout. If nothing was open, iSelectedCrossingIndex keeps
        // its earlier value.
        int iStartPage = iSelectedCrossingIndex / 5;
        if(0 > iStartPage) {
            iStartPage = 0;
        }

        StartCrossing = iStartPage * 5;

        crossingIndexWithId = null;
    }

    //修改讨伐令剩余次数
    public static void ModifyEnterTime(int crossingID) {
        // Decrements the entry count once for each floor with this id and pushes the new count to
        // the fight GUI's twinkler. An unknown id changes nothing.
        foreach (Crossing l in allCrossings) {
            if (l.iCroID == crossingID) {
                --iSurplusTime;

                Control.fightGUI.ResetMultiTwinkler(FightGUI.Func.wujinta);
                Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.wujinta, true, iSurplusTime);
            }
        }
    }

    //修改讨伐令某关卡对应的状态
    public static void ModifyCrossingState(int crossingID, byte app) {
        // Raises the stored best appraisal only when app is higher. The first change to state 1
        // also unlocks the next floor if it is still 2 and the player meets its level; a floor
        // already at 1 leaves its neighbour alone. Only the first floor with the id is handled.
        if (1 > allCrossings.Count) return;

        for (int i = 0; i < allCrossings.Count; ++i) {
            if (allCrossings[i].iCroID == crossingID) {
                if (allCrossings[i].iAppraisal < app) allCrossings[i].iAppraisal = app;
                if (1 != allCrossings[i].state) {
                    allCrossings[i].state = 1;
                    if ((i + 1) < allCrossings.Count && null != allCrossings[i + 1] &&
                        2 == allCrossings[i + 1].state && PlayerManager.player.iLevel >= allCrossings[i + 1].iLevel) {
                        allCrossings[i + 1].state = 0;
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Forces progress to a single floor. Opening marks every earlier floor 1 (appraisal 0 for
    /// those not already 1) and sets the target to 0 with no appraisal.
    /// </summary>
    public static void ChangeCrossingState(int crossingID, bool isOpen) {
        if (1 > allCrossings.Count) return;

        int iIndex = -1;
        for (int i = 0; i < allCrossings.Count; ++i) {
            if (allCrossings[i].iCroID == crossingID) {
                iIndex = i;
                break;
            }
        }

        if (-1 == iIndex) return;

        if (isOpen) {
            for (int i = 0; i < iIndex; ++i) {
                if (1 != allCrossings[i].state) {
                    allCrossings[i].state = 1;
                    allCrossings[i].iAppraisal = 0;
                }
            }
            allCrossings[iIndex].state = 0;
            allCrossings[iIndex].iAppraisal = -1;
        } else {
            // Closing unlocks the floor before the target and relocks everything from the target
            // on. Example: closing position 3 sets 2 to 0 and 3 onward to 2. Closing position 0
            // sets floor 0 itself to 0 and relocks from 1.
            if (-1 < (iIndex - 1)) {
                allCrossings[iIndex - 1].state = 0;
                allCrossings[iIndex - 1].iAppraisal = -1;
            } else {
                allCrossings[iIndex].state = 0;
                allCrossings[iIndex].iAppraisal = -1;
                ++iIndex;
            }

            for (int i = iIndex; i < allCrossings.Count; ++i) {
                if (2 != allCrossings[i].state) {
                    allCrossings[i].state = 2;
                    allCrossings[i].iAppraisal = -1;
                }
            }
        }
    }

    //刷新进入次数与购买次数
    public static void RefreshJontTime(Message msg, bool isbuy) {
        // For a purchase, it first deducts iIngotForBuy in silver when the kind is 1 and in gold
        // otherwise, then logs the spend. In both cases it then reads the new entry and purchase
        // counts as two bytes from msg.
        if (isbuy) {
            if (1 == iMoneyForBuyTime) {
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -iIngotForBuy, 1);   //银元宝
                Statistics.UseCoins("无尽塔-购买次数", 1, "银元宝", iIngotForBuy);
            } else {
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -iIngotForBuy, 1);    //金元宝
                Statistics.UseCoins("无尽塔-购买次数", 1, "金元宝", iIngotForBuy);
            }
        }
        iSurplusTime = msg.GetByte();
        iSurplusBuyTime = msg.GetByte();
    }

    //清除无尽塔讨伐令信息
    public static void ClearTrialsInfo() {
        // Leaves hadGetData set, so a later InitTrialsInfo does not request data again and returns
        // early on the empty list.
        allCrossings.Clear();
    }

    //获得无尽塔讨伐令某关卡历史最高评价
    public static int GetCrossingBestAppraisal(int crossingId) {
        // Returns -1 both for an unknown id and for a floor with no recorded appraisal.
        foreach (Crossing c in allCrossings) {
            if (c.iCroID == crossingId) {
                return c.iAppraisal;
            }
        }
        return -1;
    }

    //获得无尽塔讨伐令信息
    public void InitTrialsInfo() {
        // On first use it requests the full data, whose reply InitAllTrialsInfo reads. Later it
        // rebuilds selectedCrossing from the static index and asks for fresh counts only when the
        // VIP level has changed since the last load.
        if (!hadGetData) {
            Control.playerManager.HandleGetAllTrialsInfo(true, 1, null);
        } else {
            if (null == allCrossings || 0 >= allCrossings.Count) return;

            selectedCrossing = allCrossings[iSelectedCrossingIndex];

            int iNewVipLevel = VIPManager.iPlayerVIPLevel;
            if (iCurrVipLevel != iNewVipLevel) {
                iCurrVipLevel = iNewVipLevel;
                Control.playerManager.HandleRefreshTrialsTowerCount(true, 1, null);
            }
        }
    }

    /// <summary>
    /// Finds the first floor at 1 followed by a floor at 2 and unlocks that follower when the
    /// player's level is high enough. It stops at that first pair even if the level is too low.
    /// </summary>
    public static void CheckCrossingState() {
        if (1 > allCrossings.Count) return;

        for (int i = 0; i < allCrossings.Count; ++i) {
            if (null == allCrossings[i]) continue;
            if (1 == allCrossings[i].state && (i + 1) < allCrossings.Count && 
                null != allCrossings[i + 1] && 2 == allCrossings[i + 1].state) {
                //判断等级与状态
                if (PlayerManager.player.iLevel >= allCrossings[i + 1].iLevel) {
                    allCrossings[i + 1].state = 0;
                }
                break;
            }
        }
    }
}
