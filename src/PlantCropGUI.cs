/*
 * Shows a window for one cropland plot: its level, the cost to open or upgrade it, up to three
 * tabs of crop types with pages of four crops, the chosen crop's outputs and planting cost, and a
 * help overlay. InitAttribute stores the plot's index, level and planted flag, and Init lays out
 * rects and, once homeland data has been fetched, calls SetBaseData to fill the level-up cost,
 * tabs and first crop. Each frame Draw opens a window whose ShowWindow callback draws everything
 * and turns clicks into numbered GUIEvent calls, which act only while the window has focus and
 * input is allowed. LandLevelUp refreshes costs after a plot changes level, and Close hides the
 * window, releases resources and drops the singleton.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlantCropGUI : IGUI
{
    /// <summary>
    /// Private so the only way to get an instance is Instance().
    /// </summary>
    private PlantCropGUI()
    {
    }
    /// <summary>
    /// Tab captions indexed by the numeric value of an ECropType; InitCurrCropType clamps that
    /// value to 0..4 before indexing.
    /// </summary>
    private static string[] TagNames = new string[] { "其它", "经验", "黄金", "精灵", "圣兽" };
    private GuiData guiData;

    /// <summary>
    /// Parallel to currTagType: entry i is the caption of tab i. Both hold at most three entries,
    /// one per slot in tagRect.
    /// </summary>
    private string[] currTagNames;
    private ECropType[] currTagType;
    private GUIResource guiRes;
    /// <summary>
    /// Crops of the selected tab as returned by the homeland manager; shown four at a time starting
    /// at iStartCrop.
    /// </summary>
    private List<CropInfo> currCropList;

    private CropInfo selectedCrop;
    /// <summary>
    /// Index into currCropList of selectedCrop; DrawAllCrop compares it with the loop index to
    /// place the selection frame.
    /// </summary>
    private int iSelectedCrop;

    /// <summary>
    /// Clamped to 0..100 by InitAttribute. A value of 0 switches the cost panel from upgrading to
    /// opening, and it is also the level passed when computing a crop's plant need.
    /// </summary>
    private int iCurrLevel;
    private int iCurrIndex;
    /// <summary>
    /// Index into landLevel, the plot level clamped to 0..3.
    /// </summary>
    private int iCurrLandTex;
    /// <summary>
    /// Cost to reach the next level for this plot. It stays null until SetBaseData or LandLevelUp
    /// finds level info, and ShowWindow draws zero placeholders while it is null.
    /// </summary>
    private CroplandLevelInfo levelUpNeed;

    /// <summary>
    /// Three prop slots for the level-up cost; DrawLevelUpNeed shows at most this many props.
    /// </summary>
    private Rect[] upPropIconRect;
    private Rect[] upPropNumberRect;
    private Rect[] tagRect;
    /// <summary>
    /// One entry per crop slot on a page of four; filled in Init from the first slot's position.
    /// </summary>
    private Rect[] cropRect;
    private Rect[] cropNameRect;
    private Rect[] cropNameBgRect;
    private Rect[] outPutRect;
    /// <summary>
    /// Three prop slots for the planting cost, spaced evenly in Init.
    /// </summary>
    private Rect[] plantNeedIconRect;
    private Rect[] plantNeedNumberRect;

    /// <summary>
    /// 当前农田中已经种植作物则值为true,否者false
    /// </summary>
    private bool hadPlantCrop;

    /// <summary>
    /// Land image per clamped level; entry 0 is null, so no land image is drawn for a level 0 plot.
    /// </summary>
    private Texture2D[] landLevel;

    /// <summary>
    /// First list index shown on the current page of crops or outputs; the page buttons move these
    /// in steps of four.
    /// </summary>
    private int iStartCrop;
    private int iStartOutput;
    private int iMaxCrop;
    private int iMaxOutput;

    /// <summary>
    /// Item id to show details for; set just before each GUIEvent(4) call.
    /// </summary>
    private int iSelectedPropsId;

    /// <summary>
    /// Selected tab index; -1 means none until SetBaseData picks tab 0.
    /// </summary>
    private int SelectTab = -1;

    private GUIStyle prayBtnStyle;

    /// <summary>
    /// While true, GUIEvent ignores every event number up to 100, so clicks on the main window
    /// under the overlay do nothing.
    /// </summary>
    private bool isShowDes;//是否显示说明
    private GUIResource desRes;

    /// <summary>
    /// Singleton slot, set by Instance and cleared by Free.
    /// </summary>
    private static PlantCropGUI plantCropGUI;

    /// <summary>
    /// Creates the window lazily; after Free has cleared the slot, the next call builds a fresh
    /// instance that needs Init again.
    /// </summary>
    public static PlantCropGUI Instance()
    {
        if (plantCropGUI == null)
            plantCropGUI = new PlantCropGUI();
        return plantCropGUI;
    }

    /// <summary>
    /// Builds the window data and all layout rects from the "PlantCropGUI" resource, then fills
    /// game data if it is already available. SetBaseData reads iCurrLevel and iCurrIndex, so
    /// InitAttribute has to run first, else level 0 and index 0 are used.
    /// </summary>
    public void Init()
    {
        guiRes = new GUIResource("PlantCropGUI");
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_PlantCropGUI;
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        guiData.isSingleUI = true;

        // Level-up prop icons and counts are taken from fixed resource rects, one icon/number pair
        // per slot.
        upPropIconRect = new Rect[3];
        upPropNumberRect = new Rect[3];

        upPropIconRect[0] = guiRes.rects[61];
        upPropIconRect[1] = guiRes.rects[64];
        upPropIconRect[2] = guiRes.rects[67];

        upPropNumberRect[0] = guiRes.rects[63];
        upPropNumberRect[1] = guiRes.rects[66];
        upPropNumberRect[2] = guiRes.rects[69];

        // Tab slots; only as many are drawn as there are entries in currTagNames.
        this.tagRect = new Rect[3];
        this.tagRect[0] = guiRes.rects[115];
        this.tagRect[1] = guiRes.rects[117];
        this.tagRect[2] = guiRes.rects[152];

        cropRect = new Rect[4];
        cropNameRect = new Rect[4];
        cropNameBgRect = new Rect[4];
        outPutRect = new Rect[4];
        plantNeedIconRect = new Rect[3];
        plantNeedNumberRect = new Rect[3];

        //作物名
        float xOff1 = guiRes.rects[113].x - guiRes.rects[49].x;
        // The crop name and its background keep the same offset from the crop icon that rects[113]
        // and rects[112] have from rects[49], so every slot reuses them.
        float yOff1 = guiRes.rects[113].y - guiRes.rects[49].y;
        //作物名背景
        float xOff2 = guiRes.rects[112].x - guiRes.rects[49].x;
        float yOff2 = guiRes.rects[112].y - guiRes.rects[49].y;
        // Slot i is shifted right by i times the width of rects[51]. For example, with rects[49].x
        // = 10 and that width 80, slot 2 starts at x = 170, and its name rect at 170 plus xOff1.
        for (int i = 0; i < 4; i++)
        {
            cropRect[i] = guiRes.rects[49];
            cropRect[i].x = guiRes.rects[49].x + guiRes.rects[51].width * i;

            cropNameRect[i] = guiRes.rects[113];
            cropNameRect[i].x = cropRect[i].x + xOff1;
            cropNameRect[i].y = cropRect[i].y + yOff1;

            cropNameBgRect[i] = guiRes.rects[112];
            cropNameBgRect[i].x = cropRect[i].x + xOff2;
            cropNameBgRect[i].y = cropRect[i].y + yOff2;

            outPutRect[i] = guiRes.rects[13];
            outPutRect[i].x = guiRes.rects[13].x + guiRes.rects[51].width * i;
        }

        //作物需求
        float numberOff = guiRes.rects[88].x - guiRes.rects[84].x;
        float iconOff = guiRes.rects[86].x - guiRes.rects[82].x;
        // The spacing between the first two need icons (rects[86] minus rects[82]) and numbers
        // (rects[88] minus rects[84]) repeats for all three slots.
        for (int i = 0; i < 3; i++)
        {
            plantNeedIconRect[i] = guiRes.rects[83];
            plantNeedIconRect[i].x = guiRes.rects[83].x + iconOff * i;
            plantNeedNumberRect[i] = guiRes.rects[84];
            plantNeedNumberRect[i].x = guiRes.rects[84].x + numberOff * i;
        }

        // When crop and land data have not been fetched yet, only the request is sent here;
        // levelUpNeed, the tabs and the crop list stay empty until SetBaseData runs, and the draw
        // code handles those nulls.
        if (!Control.homelandManager.HadGetCropAndLadnData)
            Control.homelandManager.HandleGetCropInfo(true, null);
        else
            SetBaseData();

        desRes = new GUIResource("PlantCropDesGUI");

        // Land images for plot levels 1 to 3; levels above 3 reuse the level 3 image through the
        // clamp in InitAttribute.
        landLevel = new Texture2D[4];
        landLevel[0] = null;
        landLevel[1] = guiRes.images[54];
        landLevel[2] = guiRes.images[58];
        landLevel[3] = guiRes.images[59];

        // Style of the help button drawn in ShowWindow; its two textures are unloaded again in
        // Free.
        prayBtnStyle = new GUIStyle();
        prayBtnStyle.font = CommonFont.commonFont;
        prayBtnStyle.fontSize = CommonFont.normalSize;
        prayBtnStyle.clipping = TextClipping.Overflow;
        prayBtnStyle.wordWrap = true;
        prayBtnStyle.normal.textColor = new Color(209f / 255, 163f / 255, 86f / 255);
        prayBtnStyle.active.textColor = new Color(255f / 255, 254f / 255, 190f / 255);
        prayBtnStyle.normal.background = Resources.Load("UI3/sys1_qirang_01btn_up", typeof(Texture2D)) as Texture2D;
        prayBtnStyle.active.background = Resources.Load("UI3/sys1_qirang_01btn_down", typeof(Texture2D)) as Texture2D;
        prayBtnStyle.alignment = TextAnchor.MiddleCenter;

        // Loads the shared selection frame drawn around the selected crop; Free passes false to
        // release it.
        CommonTexture2.LoadSelectFrameSquare(true);
    }

    /// <summary>
    /// Fills the level-up cost, the crop tabs and the initial crop selection for the plot set by
    /// InitAttribute.
    /// </summary>
    public void SetBaseData()
    {
        // Level info is only requested while the plot level is at most the maximum; above it
        // levelUpNeed keeps its previous value.
        if (iCurrLevel <= Control.homelandManager.iMaxLandLevel)
        {
            levelUpNeed = Control.homelandManager.GetLevelInfo(iCurrLevel, iCurrIndex, 1);

            if (levelUpNeed != null)
            {
                // The level-up cost is checked against the player's level, while crop planting
                // costs are computed with the plot level.
                FacilityNeed.ComputeNeed(ref levelUpNeed.levelUpNeed, PlayerManager.player.iLevel);
                FacilityNeed.LoadIcon(ref levelUpNeed.levelUpNeed, false);
                // At the maximum level the upgrade button shows the full-level caption instead of
                // being clickable.
                if (iCurrLevel == Control.homelandManager.iMaxLandLevel)
                    levelUpNeed.isFullLevel = true;
            }
        }
        Control.homelandManager.LoadCropsIcon();
        InitCurrCropType(Control.homelandManager.currCropTypes);

        // Selects the first tab and loads its crops; with no crop types the tab stays at -1 and
        // the list keeps its prior value.
        if (currTagType != null && currTagType.Length > 0)
        {
            SelectTab = 0;
            currCropList = Control.homelandManager.GetCropList(currTagType[0]);
        }

        // Selects the first crop and resets both pages; an empty list leaves selectedCrop as it
        // was.
        if (currCropList != null && currCropList.Count > 0)
        {
            selectedCrop = currCropList[0];
            iSelectedCrop = 0;
            FacilityNeed.ComputeNeed(ref selectedCrop.plantNeed, iCurrLevel);
            iStartCrop = 0;
            iStartOutput = 0;
        }
    }

    /// <summary>
    /// Copies up to three crop types into the tab arrays. A null argument returns early and keeps
    /// the previous tabs.
    /// </summary>
    private void InitCurrCropType(ECropType[] currtypes)
    {
        if (currtypes == null)
        {
            return;
        }
        int iLength = currtypes.Length;
        // Capped at three because tagRect has three slots; a fourth type would index past it in
        // DrawTag.
        if (iLength > 3)
            iLength = 3;

        currTagType = new ECropType[iLength];
        currTagNames = new string[iLength];
        for (int i = 0; i < iLength; i++)
        {
            currTagType[i] = currtypes[i];
            int iName = (int)currtypes[i];
            // Values outside the caption table are clamped; for example a type value of 7 becomes
            // 4 and uses the last caption.
            iName = Mathf.Clamp(iName, 0, TagNames.Length - 1);
            currTagNames[i] = TagNames[iName];
        }
    }

    /// <summary>
    /// Stores the plot's planted flag, level and index and returns the singleton so calls can be
    /// chained, for example Instance().InitAttribute(...).
    /// </summary>
    public PlantCropGUI InitAttribute(bool hadplant, int level, int index)
    {
        hadPlantCrop = hadplant;
        iCurrLevel = level;
        iCurrIndex = index;
        iCurrLevel = Mathf.Clamp(iCurrLevel, 0, 100);
        
        // For example level 5 gives texture index 3 and level 0 gives 0, whose land image is null.
        iCurrLandTex = Mathf.Clamp(iCurrLevel, 0, 3);
        return plantCropGUI;
    }

    /// <summary>
    /// Releases both GUI resources, the help button textures, the selection frame, the crop icons
    /// and the level-up prop icons, then clears the singleton so the next Instance call starts
    /// over.
    /// </summary>
    public void Free()
    {
        guiRes.Free();
        desRes.Free();
        Resources.UnloadAsset(prayBtnStyle.normal.background);
        Resources.UnloadAsset(prayBtnStyle.active.background);
        prayBtnStyle = null;

        CommonTexture2.LoadSelectFrameSquare(false);

        Control.homelandManager.FreeCropsIcon();
        if (levelUpNeed != null)
            FacilityNeed.LoadIcon(ref levelUpNeed.levelUpNeed, true);

        // Any later drawing through this object would use released resources, so callers go back
        // through Instance().
        plantCropGUI = null;
    }

    public void Open()
    {
        guiData.isShow = true;
    }

    /// <summary>
    /// Hiding alone is not enough: the window is also freed, so reopening needs Instance,
    /// InitAttribute and Init again.
    /// </summary>
    public void Close()
    {
        guiData.isShow = false;
        this.Free();
    }

    /// <summary>
    /// Opens an unframed window each frame while shown; ShowWindow is its content callback.
    /// </summary>
    public void Draw()
    {
        if (guiData != null && guiData.isShow)
        {
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height),
            ShowWindow, string.Empty, GUIStyle.none);
        }
    }

    /// <summary>
    /// Draws the whole window in order; with immediate-mode GUI later calls paint over earlier
    /// ones, so the help overlay and the close button come last and sit on top.
    /// </summary>
    private void ShowWindow(int iWindowID)
    {
        GUI.DrawTexture(guiRes.rects[15], guiRes.images[15]);
        GUI.DrawTexture(guiRes.rects[7], guiRes.images[7]);

        GUI.DrawTexture(guiRes.rects[106], guiRes.images[106]);
        GUI.DrawTexture(guiRes.rects[107], guiRes.images[107]);

        GUI.DrawTexture(guiRes.rects[24], guiRes.images[15]);
        GUI.DrawTexture(guiRes.rects[26], guiRes.images[26]);

        // Skips the land image for a level 0 plot, whose entry is null.
        if (this.landLevel[iCurrLandTex] != null)
            GUI.DrawTexture(guiRes.rects[54], this.landLevel[iCurrLandTex]);

        GUI.DrawTexture(guiRes.rects[27], guiRes.images[7]);
        GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);

        GUI.DrawTexture(guiRes.rects[129], guiRes.images[53]);

        GUI.DrawTexture(guiRes.rects[42], guiRes.images[42]);
        GUI.Label(guiRes.rects[47], "农田", CommonText.str18middleStyles[0]);

        GUI.Label(guiRes.rects[130], "等级：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[87], "" + iCurrLevel, CommonText.str18leftStyles[2]);

        GUI.DrawTexture(guiRes.rects[14], guiRes.images[7]);

        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[7]);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);

        GUI.DrawTexture(guiRes.rects[16], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[18], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[19], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[20], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[21], guiRes.images[7]);
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[23], guiRes.images[46]);

        GUI.Label(guiRes.rects[70], "道具：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[61], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[64], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[67], guiRes.images[9]);

        DrawTag();

        GUI.Label(guiRes.rects[28], "当前收成：", CommonText.str16leftStyles[14]);
        GUI.Label(guiRes.rects[35], "下级收成：", CommonText.str16rightStyles[2]);

        GUI.DrawTexture(guiRes.rects[30], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[32]);

        GUI.DrawTexture(guiRes.rects[43], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[44], guiRes.images[44]);

        GUI.DrawTexture(guiRes.rects[2], guiRes.images[53]);
        GUI.Label(guiRes.rects[25], "角色等级：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[56], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);
        // Without level info, the cost fields show zeros and the action button is an inert gray
        // one, captioned for upgrading at or above the maximum level and for opening otherwise.
        if (levelUpNeed == null)
        {
            GUI.Label(guiRes.rects[34], "0%", CommonText.str18leftStyles[2]);
            GUI.Label(guiRes.rects[36], "0%", CommonText.str18leftStyles[2]);

            GUI.Label(guiRes.rects[55], "" + 0, CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[60], "" + 0, CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[103], "" + 1, CommonText.str18rightStyles[2]);

            GUI.Label(guiRes.rects[31], "需求", CommonText.str18middleStyles[14]);
            if (iCurrLevel >= Control.homelandManager.iMaxLandLevel)
            {
                GUI.Button(guiRes.rects[75], "升级", CommonStyle.buttonGrayStyle2);
            }
            else
            {
                GUI.Button(guiRes.rects[75], "开启", CommonStyle.buttonGrayStyle2);
            }
        }
        else
        {
            GUI.Label(guiRes.rects[34], levelUpNeed.iCurrAddition + "%", CommonText.str16leftStyles[2]);
            GUI.Label(guiRes.rects[36], levelUpNeed.iNextAddition + "%", CommonText.str16leftStyles[2]);
            DrawLevelUpNeed(levelUpNeed.levelUpNeed, levelUpNeed.isFullLevel);
        }

        GUI.DrawTexture(guiRes.rects[74], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[77], guiRes.images[44]);
        GUI.DrawTexture(guiRes.rects[79], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[80], guiRes.images[57]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[53]);
        GUI.Label(guiRes.rects[38], "种植需求", CommonText.str18middleStyles[14]);

        GUI.DrawTexture(guiRes.rects[48], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[52], guiRes.images[32]);

        GUI.DrawTexture(guiRes.rects[71], guiRes.images[7]);
        GUI.DrawTexture(guiRes.rects[82], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[85], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[89], guiRes.images[9]);

        GUI.Label(guiRes.rects[92], "道具：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[96], guiRes.images[53]);
        GUI.Label(guiRes.rects[93], "时间：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[95], guiRes.images[53]);
        GUI.Label(guiRes.rects[97], "农田等级：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[104], guiRes.images[53]);

        GUI.Label(guiRes.rects[114], "加速消耗：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[119], guiRes.images[101]);
        GUI.DrawTexture(guiRes.rects[121], guiRes.images[53]);

        GUI.Label(guiRes.rects[122], "角色等级：", CommonText.str18leftStyles[14]);

        // Draws the tabs' crop page, outputs and planting cost for the selected crop.
        DrawAllCrop();

        // The help button raises event 100, which sets isShowDes so the overlay is drawn from the
        // next frame.
        if (GUI.Button(guiRes.rects[163], "说明", prayBtnStyle))
        {
            GUIEvent(100);
        }

        //说明界面
        if (isShowDes)
        {
            // Drawn after the main content so it covers it.
            DrawDes();
        }

        // Event 0 is still blocked while the help overlay is shown, because GUIEvent only lets
        // events above 100 through then.
        if (GUI.Button(guiRes.rects[29], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
        }
    }

    /// <summary>
    /// Draws the help overlay from its own "PlantCropDesGUI" resource; its close button raises
    /// event 101.
    /// </summary>
    private void DrawDes()
    {
        GUI.DrawTexture(desRes.rects[17], desRes.images[17]);

        GUI.DrawTexture(desRes.rects[42], desRes.images[42]);
        GUI.Label(desRes.rects[43], "说明", CommonText.str18middleStyles[0]);

        GUI.DrawTexture(desRes.rects[44], desRes.images[44]);
        GUI.DrawTexture(desRes.rects[45], desRes.images[44]);

        GUI.DrawTexture(desRes.rects[111], desRes.images[111]);
        GUI.DrawTexture(desRes.rects[112], desRes.images[112]);
        GUI.DrawTexture(desRes.rects[113], desRes.images[113]);
        GUI.DrawTexture(desRes.rects[115], desRes.images[115]);
        GUI.DrawTexture(desRes.rects[39], desRes.images[39]);
        GUI.DrawTexture(desRes.rects[117], desRes.images[117]);
        GUI.DrawTexture(desRes.rects[118], desRes.images[118]);
        GUI.DrawTexture(desRes.rects[114], desRes.images[114]);

        // Event 101 is above 100, so it passes the overlay guard in GUIEvent and clears isShowDes.
        if (GUI.Button(desRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(101);
        }

        GUI.Label(desRes.rects[4], "1）种植圣兽精灵丹前需先种植资源树；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[12], "2）每天在他人家园里摘取作物次数有限,请好好利用；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[5], "3）不同的作物的种植需求不同,种植前请先看清楚；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[1], "4）不同的作物的加速需求不同,加速前请先看清楚；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[2], "5）移动或者攻击都会打断当前摘取作物；", CommonText.str18leftStyles[14]);
        // Shows the remaining steal count from HomelandManager.iSurStealTime with rich-text colour
        // markup.
        GUI.Label(desRes.rects[3], string.Format("6）在他人家园里剩余摘取次数<color=yellow>X{0}</color>", HomelandManager.iSurStealTime), CommonText.str18leftStyles[14]);
    }

    /// <summary>
    /// Draws each tab with a selected or normal background and switches the crop list when another
    /// tab is clicked.
    /// </summary>
    private void DrawTag()
    {
        if (currTagNames == null || currTagNames.Length <= 0)
            return;
        for (int i = 0; i < currTagNames.Length; i++)
        {
            if (SelectTab == i)
            {
                GUI.DrawTexture(this.tagRect[i], guiRes.images[117]);
            }
            else
            {
                GUI.DrawTexture(this.tagRect[i], guiRes.images[115]);
            }
            GUI.Label(this.tagRect[i], currTagNames[i], CommonText.str18middleStyles[2]);
            // An invisible button over the tab catches the click, since the background and caption
            // are plain draws.
            if (GUI.Button(this.tagRect[i], string.Empty, GUIStyle.none))
            {
                // Clicking the current tab does nothing, so its page and selection are kept.
                if (SelectTab != i)
                {
                    SelectTab = i;
                    currCropList = Control.homelandManager.GetCropList(currTagType[i]);
                    iStartCrop = 0;
                    // The page goes back to the start, and the first crop of the new list is
                    // selected with its cost recomputed; an empty list keeps the previous
                    // selectedCrop and iSelectedCrop.
                    if (currCropList != null && currCropList.Count > 0)
                    {
                        iSelectedCrop = 0;
                        selectedCrop = currCropList[0];
                        FacilityNeed.ComputeNeed(ref selectedCrop.plantNeed, iCurrLevel);
                        iStartOutput = 0;
                        iStartOutput = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws the cost of opening or upgrading the plot and the matching action button, which is
    /// only active when the cost is met.
    /// </summary>
    private void DrawLevelUpNeed(FacilityNeed need, bool fullLevel)
    {
        // Without cost data the panel shows the upgrade caption and an inert gray button.
        if (need == null)
        {
            GUI.Label(guiRes.rects[31], "升级需求", CommonText.str18middleStyles[14]);
            GUI.Button(guiRes.rects[75], "升级", CommonStyle.buttonGrayStyle2);
            return;
        }
        //金钱
        if (!need.IsGoldenIngot)//是金元宝则需求的银元宝不显示
        {
            GUI.DrawTexture(guiRes.rects[101], guiRes.images[101]);
        }
        // The colour style index for each amount comes from the need itself.
        GUI.Label(guiRes.rects[55], "" + need.iMoney, CommonText.str18rightStyles[need.iMoneyColor]);
        GUI.Label(guiRes.rects[60], "" + need.Ingot, CommonText.str18rightStyles[need.iIngotColor]);
        GUI.Label(guiRes.rects[103], "" + need.iLevel, CommonText.str18rightStyles[need.iLevelColor]);
        //道具
        if (need.props != null)
        {
            for (int i = 0; i < need.props.Length; i++)
            {
                // Only three prop slots exist, so further props are not drawn.
                if (i >= 3)
                    break;
                if (need.props[i] == null)
                    continue;

                if (need.props[i].icon != null)
                {
                    GUI.DrawTexture(upPropIconRect[i], need.props[i].icon);
                }

                // Clicking a prop icon records its id and raises event 4 to open its details.
                if (GUI.Button(upPropIconRect[i], string.Empty, GUIStyle.none))
                {
                    iSelectedPropsId = need.props[i].iProp;
                    GUIEvent(4);
                }
                GUI.Label(upPropNumberRect[i], "" + need.props[i].iNeedCount, CommonText.str14rightStyles[need.props[i].iColor]);
            }
        }

        // Level 1 and up shows upgrade costs and raises event 1; level 0 shows opening costs and
        // raises event 2.
        if (iCurrLevel >= 1)
        {
            GUI.Label(guiRes.rects[31], "升级需求", CommonText.str18middleStyles[14]);
            // A full-level plot gets an inert gray button whatever the costs.
            if (fullLevel)
            {
                GUI.Button(guiRes.rects[75], "满级", CommonStyle.buttonGrayStyle2);
            }
            else
                if (need.isSatisfy)
                {
                    if (GUI.Button(guiRes.rects[75], "升级", CommonStyle.buttonStyle2))
                    {
                        GUIEvent(1);
                    }
                }
                else
                {
                    // The gray button's result is ignored, so clicking it has no effect.
                    GUI.Button(guiRes.rects[75], "升级", CommonStyle.buttonGrayStyle2);
                }
        }
        else
        {
            GUI.Label(guiRes.rects[31], "开启需求", CommonText.str18middleStyles[14]);
            if (need.isSatisfy)
            {
                if (GUI.Button(guiRes.rects[75], "开启", CommonStyle.buttonStyle2))
                {
                    GUIEvent(2);
                }
            }
            else
            {
                GUI.Button(guiRes.rects[75], "开启", CommonStyle.buttonGrayStyle2);
            }
        }
    }

    /// <summary>
    /// Draws one page of up to four crops from currCropList with paging buttons, then the selected
    /// crop's acceleration cost, outputs and planting cost.
    /// </summary>
    private void DrawAllCrop()
    {
        GUI.DrawTexture(guiRes.rects[99], guiRes.images[53]);
        GUI.Label(guiRes.rects[100], "可能产出", CommonText.str18middleStyles[14]);
        GUI.DrawTexture(guiRes.rects[9], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[13], guiRes.images[9]);

        GUI.DrawTexture(guiRes.rects[1], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[9]);

        if (currCropList != null)
        {
            int count = 0;
            for (int i = iStartCrop; i < currCropList.Count; i++)
            {
                // A null entry is skipped without using a slot but still counts toward the
                // four-index window, so that page shows fewer crops; for example with iStartCrop 4
                // and entry 5 null, entries 4, 6 and 7 fill slots 0 to 2.
                if (currCropList[i] == null)
                    continue;
                if (i - this.iStartCrop >= 4)
                    break;
                if (count > 4)
                    break;

                if (currCropList[i].icon != null)
                {
                    GUI.DrawTexture(cropRect[count], currCropList[i].icon);
                }

                // Selecting a different crop recomputes its planting cost for the plot level and
                // resets the output page.
                if (GUI.Button(cropRect[count], string.Empty, GUIStyle.none))
                {
                    if (i != iSelectedCrop)
                    {
                        iSelectedCrop = i;
                        selectedCrop = currCropList[i];
                        FacilityNeed.ComputeNeed(ref selectedCrop.plantNeed, iCurrLevel);
                        iStartOutput = 0;
                    }
                }

                if (iSelectedCrop == i)
                {
                    GUI.DrawTexture(cropRect[count], CommonTexture2.SelectFrameSquare);
                }

                GUI.DrawTexture(cropNameBgRect[count], guiRes.images[53]);
                GUI.Label(cropNameRect[count], currCropList[i].strName, CommonText.str14middleStyles[currCropList[i].iQuality]);
                count++;
            }

            // The previous page is available once the first page has been left. For example with 9
            // crops pages start at 0, 4 and 8, and from 8 the left button goes back to 4.
            if (iStartCrop >= 4)
            {
                if (GUI.Button(guiRes.rects[105], string.Empty, CommonStyle.leftPageButtonStyle2))
                {
                    iStartCrop -= 4;
                    // The clamp keeps the start inside the list, 0 to Count - 1.
                    iStartCrop = Mathf.Clamp(iStartCrop, 0, currCropList.Count - 1);
                }
            }
            else
            {
                // Disabling GUI draws the button grayed and ignores clicks; enabled is turned back
                // on so later controls react.
                GUI.enabled = false;
                GUI.Button(guiRes.rects[105], string.Empty, CommonStyle.leftPageButtonStyle2);
                GUI.enabled = true;
            }

            // A next page exists while entries remain after the current four; with 9 crops and a
            // start of 8, 12 is not below 9 so the button is disabled.
            if (iStartCrop + 4 < currCropList.Count)
            {
                if (GUI.Button(guiRes.rects[108], string.Empty, CommonStyle.rightPageButtonStyle2))
                {
                    iStartCrop += 4;
                    iStartCrop = Mathf.Clamp(iStartCrop, 0, currCropList.Count - 1);
                }
            }
            else
            {
                GUI.enabled = false;
                GUI.Button(guiRes.rects[108], string.Empty, CommonStyle.rightPageButtonStyle2);
                GUI.enabled = true;
            }
        }
        else
        {
            // Without a crop list both page buttons are drawn disabled.
            GUI.enabled = false;
            GUI.Button(guiRes.rects[105], string.Empty, CommonStyle.leftPageButtonStyle2);
            GUI.Button(guiRes.rects[108], string.Empty, CommonStyle.rightPageButtonStyle2);
            GUI.enabled = true;
        }

        // Without a selected crop the role level, acceleration cost and planting cost show
        // placeholders.
        if (selectedCrop != null)
        {
            GUI.Label(guiRes.rects[123], "" + selectedCrop.iRoleLevel, CommonText.str18rightStyles[3]);

            // An acceleration cost of -1 marks a crop that cannot be accelerated and shows that
            // caption instead of a number.
            if (selectedCrop.iAccelerateIngot == -1)
            {
                GUI.Label(guiRes.rects[111], "无法加速", CommonText.str18rightStyles[9]);
            }
            else
            {
                GUI.Label(guiRes.rects[111], "" + selectedCrop.iAccelerateIngot, CommonText.str18rightStyles[2]);
                // The currency icon follows the crop's gold flag: images[57] for gold, images[101]
                // for silver.
                if (selectedCrop.isGoldenIngot)
                {
                    GUI.DrawTexture(guiRes.rects[120], guiRes.images[57]);
                }
                else
                    //银元宝
                    GUI.DrawTexture(guiRes.rects[120], guiRes.images[101]);
            }
            DrawOutPut(selectedCrop.outPut);
            DrawPlantNeed(selectedCrop.plantNeed);
        }
        else
        {
            // Placeholder values for when no crop is selected.
            GUI.Label(guiRes.rects[123], "1", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[111], "0", CommonText.str18rightStyles[2]);
            GUI.DrawTexture(guiRes.rects[120], guiRes.images[101]);
            DrawPlantNeed(null);
        }
    }

    /// <summary>
    /// Called when a plot changes level; updates costs only if it is this window's plot and the
    /// level actually changed.
    /// </summary>
    public void LandLevelUp(int index, int level)
    {
        if (iCurrIndex == index && iCurrLevel != level)
        {
            iCurrLevel = level;

            if (selectedCrop != null)
                FacilityNeed.ComputeNeed(ref selectedCrop.plantNeed, iCurrLevel);

            // Releases the old cost's prop icons before replacing them with the new level's cost.
            if (levelUpNeed != null)
                FacilityNeed.LoadIcon(ref levelUpNeed.levelUpNeed, true);
            // The same steps as SetBaseData: fetch the next-level cost, compute it against the
            // player's level, load its icons and mark it full at the maximum level.
            levelUpNeed = Control.homelandManager.GetLevelInfo(iCurrLevel, iCurrIndex, 1);

            if (levelUpNeed != null)
            {
                FacilityNeed.ComputeNeed(ref levelUpNeed.levelUpNeed, PlayerManager.player.iLevel);
                FacilityNeed.LoadIcon(ref levelUpNeed.levelUpNeed, false);
                if (iCurrLevel == Control.homelandManager.iMaxLandLevel)
                    levelUpNeed.isFullLevel = true;
            }

            // Picks the land image for the new level, clamped to 0..3.
            iCurrLandTex = Mathf.Clamp(iCurrLevel, 0, 3);
        }
    }

    /// <summary>
    /// Draws one page of up to four possible outputs starting at iStartOutput, with its own paging
    /// buttons; clicking an output raises event 4 with its template id.
    /// </summary>
    private void DrawOutPut(CropInfo.Output[] output)
    {
        // With no outputs both page buttons are drawn disabled and nothing else is shown.
        if (output == null || output.Length <= 0)
        {
            GUI.enabled = false;
            GUI.Button(this.guiRes.rects[109], string.Empty, CommonStyle.leftPageButtonStyle2);
            GUI.Button(this.guiRes.rects[110], string.Empty, CommonStyle.rightPageButtonStyle2);
            GUI.enabled = true;
            return;
        }

        int count = 0;
        // Paging works as in DrawAllCrop: a null entry skips a slot but still counts toward the
        // four-index window.
        for (int i = iStartOutput; i < output.Length; i++)
        {
            if (output[i] == null)
                continue;
            if (i - iStartOutput >= 4)
                break;
            if (count > 4)
                break;
            if (output[i].icon != null)
            {
                GUI.DrawTexture(outPutRect[count], output[i].icon);
            }
            // The output's template id is used as the item id for the details window.
            if (GUI.Button(this.outPutRect[count], string.Empty, GUIStyle.none))
            {
                iSelectedPropsId = output[i].iTemplate;
                GUIEvent(4);
            }

            count++;
        }

        // The previous page is active from the second page on, and the next page while
        // iStartOutput + 4 is below the output count.
        if (iStartOutput >= 4)
        {
            if (GUI.Button(guiRes.rects[109], string.Empty, CommonStyle.leftPageButtonStyle2))
            {
                iStartOutput -= 4;
                iStartOutput = Mathf.Clamp(iStartOutput, 0, output.Length - 1);
            }
        }
        else
        {
            GUI.enabled = false;
            GUI.Button(guiRes.rects[109], string.Empty, CommonStyle.leftPageButtonStyle2);
            GUI.enabled = true;
        }

        if (iStartOutput + 4 < output.Length)
        {
            if (GUI.Button(guiRes.rects[110], string.Empty, CommonStyle.rightPageButtonStyle2))
            {
                iStartOutput += 4;
                iStartOutput = Mathf.Clamp(iStartOutput, 0, output.Length - 1);
            }
        }
        else
        {
            GUI.enabled = false;
            GUI.Button(guiRes.rects[110], string.Empty, CommonStyle.rightPageButtonStyle2);
            GUI.enabled = true;
        }
    }

    /// <summary>
    /// Draws the planting cost, growth time and prop needs for the selected crop, and the plant and
    /// one-click plant buttons.
    /// </summary>
    private void DrawPlantNeed(FacilityNeed need)
    {
        if (need == null)
        {
            GUI.Label(guiRes.rects[78], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[81], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[98], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[94], "0", CommonText.str18rightStyles[2]);
            GUI.Button(guiRes.rects[72], "种植", CommonStyle.buttonGrayStyle2);
            return;
        }
        //金钱
        if (!need.IsGoldenIngot)//是金元宝则需求的银元宝不显示
        {
            GUI.DrawTexture(guiRes.rects[102], guiRes.images[101]);//银元宝的背景框
        }

        GUI.Label(guiRes.rects[78], "" + need.iMoney, CommonText.str18rightStyles[need.iMoneyColor]);
        GUI.Label(guiRes.rects[81], "" + need.Ingot, CommonText.str18rightStyles[need.iIngotColor]);
        GUI.Label(guiRes.rects[98], "" + need.iLevel, CommonText.str18rightStyles[need.iLevelColor]);
        // The growth time is read from selectedCrop, not from need; this method is only given a
        // non-null need from selectedCrop.plantNeed.
        GUI.Label(guiRes.rects[94], Utils.TimeFormate((int)selectedCrop.fSumTime, true), CommonText.str18rightStyles[2]);

        //道具
        if (need.props != null)
        {
            for (int i = 0; i < need.props.Length; i++)
            {
                if (i >= 3)
                    break;
                if (need.props[i] == null)
                    continue;
                if (need.props[i].icon != null)
                {
                    GUI.DrawTexture(plantNeedIconRect[i], need.props[i].icon);
                }
                GUI.Label(plantNeedNumberRect[i], "" + need.props[i].iNeedCount,
                    CommonText.str14rightStyles[need.props[i].iColor]);
                if (GUI.Button(plantNeedIconRect[i], string.Empty, GUIStyle.none))
                {
                    iSelectedPropsId = need.props[i].iProp;
                    GUIEvent(4);
                }
            }
        }

        // Planting is offered only when the cost is met and the plot has no crop yet; otherwise
        // both buttons are inert gray ones.
        if (need.isSatisfy && !this.hadPlantCrop)
        {
            if (GUI.Button(guiRes.rects[124], "种植", CommonStyle.buttonStyle2))
            {
                GUIEvent(3);
            }

            // One-click planting raises event 5, which also checks the VIP permission before
            // asking for confirmation.
            if (GUI.Button(guiRes.rects[72], "一键种植", CommonStyle.buttonStyle2))
            {
                GUIEvent(5);
            }
        }
        else
        {
            GUI.Button(guiRes.rects[124], "种植", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiRes.rects[72], "一键种植", CommonStyle.buttonGrayStyle2);
        }
    }

    public GuiData GetGUIData()
    {
        return guiData;
    }

    /// <summary>
    /// Runs the action for an event number: 0 closes, 1 upgrades, 2 opens the plot, 3 plants, 4
    /// shows item details, 5 plants all free plots, 100 and 101 show and hide the help overlay.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        // The status type is recorded before the focus check, so it is set even when the event is
        // then ignored.
        Control.guiManager.currentGUIStatusType = eventType;
        // Nothing happens unless the window has focus and the input manager reports its state as
        // true.
        if (!guiData.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        // While the help overlay is open only events above 100 run; for example 101 closes it, but
        // 0 or 3 are dropped.
        if (eventType > 100 || !this.isShowDes)
        {
            switch (eventType)
            {
                case 0://关闭界面
                    {
                        Control.guiManager.CloseGUI();
                    }
                    break;
                // Upgrading asks for confirmation when gold is spent or silver is short, and
                // otherwise sends the upgrade directly.
                case 1://升级农田
                    {
                        if (levelUpNeed != null && levelUpNeed.levelUpNeed != null)
                        {
                            bool question = false;
                            string strHint = string.Empty;
                            // Gold costs always ask for confirmation before spending.
                            if (levelUpNeed.levelUpNeed.IsGoldenIngot)// 如果是金元宝则直接提示
                            {
                                question = true;
                                strHint = string.Format("确认消耗<color=yellow>金元宝X{0}</color>升级农田?", levelUpNeed.levelUpNeed.Ingot);
                            }
                            else
                                if (levelUpNeed.levelUpNeed.Ingot > PlayerManager.player.iYinPiao)
                                {
                                    question = true;
                                    strHint = string.Format("升级农田需求<color=yellow>银元宝X{0}</color>不足,<color=red>确定用金元宝进行升级?</color>", levelUpNeed.levelUpNeed.Ingot);
                                }

                            // A silver cost asks only when it exceeds the player's silver: a cost
                            // of 500 with 300 held asks to pay in gold, while 200 held sends the
                            // request at once.
                            if (question)
                            {
                                // Plot index and level are passed as bytes; the level is already
                                // clamped to 0..100, so it fits.
                                object[] parameters = new object[2];
                                parameters[0] = (byte)iCurrIndex;
                                parameters[1] = (byte)iCurrLevel;
                                ConsumeIngotInHomelandQuestion iGUIEvent = new ConsumeIngotInHomelandQuestion(EIngotConsInHomeland.EUpCropland, parameters);
                                QuestionGUI questionGui = new QuestionGUI(strHint, iGUIEvent, null);
                                Control.guiManager.OpenGUI(questionGui);
                            }
                            else
                            {
                                // Enough silver: upgrade without a prompt.
                                Control.homelandManager.HandleUpCropland(true, (byte)iCurrIndex, (byte)iCurrLevel, null);
                            }
                        }
                    }
                    break;
                // Opening the plot follows the same confirm-or-send rule as upgrading but passes
                // only the plot index.
                case 2://启用土地
                    {
                        if (levelUpNeed != null && levelUpNeed.levelUpNeed != null)
                        {
                            bool question = false;
                            string strHint = string.Empty;
                            if (levelUpNeed.levelUpNeed.IsGoldenIngot)// 如果是金元宝则直接提示
                            {
                                question = true;
                                strHint = string.Format("确认消耗<color=yellow>金元宝X{0}</color>开启农田?", levelUpNeed.levelUpNeed.Ingot);
                            }
                            else
                                if (levelUpNeed.levelUpNeed.Ingot > PlayerManager.player.iYinPiao)
                                {
                                    question = true;
                                    strHint = string.Format("开启农田需求<color=yellow>银元宝X{0}</color>不足,<color=red>确定用金元宝进行开启?!!</color>", levelUpNeed.levelUpNeed.Ingot);
                                }

                            if (question)
                            {
                                // The open request needs only the plot index.
                                object[] parameters = new object[1];
                                parameters[0] = (byte)iCurrIndex;
                                ConsumeIngotInHomelandQuestion iGUIEvent = new ConsumeIngotInHomelandQuestion(EIngotConsInHomeland.EAddCropland, parameters);
                                QuestionGUI questionGui = new QuestionGUI(strHint, iGUIEvent, null);
                                Control.guiManager.OpenGUI(questionGui);
                            }
                            else
                            {
                                Control.homelandManager.HandleAddCropland(true, (byte)iCurrIndex, null);
                            }
                        }
                    }
                    break;
                // Planting follows the same confirm-or-send rule, using the selected crop's
                // planting cost and its quality-coloured name in the prompt.
                case 3://种植作物
                    {
                        if (selectedCrop != null && selectedCrop.plantNeed != null)
                        {
                            bool question = false;
                            string strHint = string.Empty;
                            // Colours the crop name with the text colour for its quality through a
                            // hex colour tag.
                            string strCropName = string.Format("<color={0}>{1}</color>", Utils.ColorToHex(CommonText.textColors[selectedCrop.iQuality]), selectedCrop.strName);
                            if (selectedCrop.plantNeed.IsGoldenIngot)// 如果是金元宝则直接提示
                            {
                                question = true;
                                strHint = string.Format("确认消耗<color=yellow>金元宝X{0}</color>种植{1}", selectedCrop.plantNeed.Ingot, strCropName);
                            }
                            else
                                if (selectedCrop.plantNeed.Ingot > PlayerManager.player.iYinPiao)
                                {
                                    question = true;
                                    strHint = string.Format("种植{0}需求<color=yellow>银元宝X{1}</color>不足,<color=red>确定用金元宝进行种植?!!</color>", strCropName, selectedCrop.plantNeed.Ingot);
                                }

                            if (question)
                            {
                                // The last parameter is false for planting this plot only; event 5
                                // passes true.
                                object[] parameters = new object[4];
                                parameters[0] = (byte)iCurrIndex;
                                parameters[1] = selectedCrop.iId;
                                parameters[2] = (byte)iCurrLevel;
                                parameters[3] = false;
                                ConsumeIngotInHomelandQuestion iGUIEvent = new ConsumeIngotInHomelandQuestion(EIngotConsInHomeland.EPlantCrop, parameters);
                                QuestionGUI questionGui = new QuestionGUI(strHint, iGUIEvent, null);
                                Control.guiManager.OpenGUI(questionGui);
                            }
                            else
                            {
                                // Enough silver: plant without a prompt.
                                Control.homelandManager.HandlePlantCrop(true, (byte)iCurrIndex, selectedCrop.iId, (byte)iCurrLevel, null, false);
                            }
                        }
                    }
                    break;
                // Ids of zero or less do not open the details window.
                case 4://查看道具
                    {
                        if (iSelectedPropsId > 0)
                            Control.guiManager.OpenGUI(new PropsInfoGUI(iSelectedPropsId));
                    }
                    break;
                // Needs the PlantingOnKey permission and always asks for confirmation, whatever
                // the currency, before planting the selected crop on all free plots.
                case 5://一键种植
                    {
                        if (Control.vipManager.CheckPermisssion(EnumPermission.PlantingOnKey))
                        {
                            if (selectedCrop != null && selectedCrop.plantNeed != null)
                            {
                                object[] parameters = new object[4];
                                parameters[0] = (byte)iCurrIndex;
                                parameters[1] = selectedCrop.iId;
                                parameters[2] = (byte)iCurrLevel;
                                parameters[3] = true;
                                string strCropName = string.Format("<color={0}>{1}</color>", Utils.ColorToHex(CommonText.textColors[selectedCrop.iQuality]), selectedCrop.strName);
                                string strHint = string.Format("确认将所有空闲农田都种植<color=yellow>{0}</color>?", strCropName);
                                // The unit price is added to the prompt only for a positive cost,
                                // naming gold or silver by the cost's gold flag.
                                if (selectedCrop.plantNeed.Ingot > 0)
                                {
                                    strHint += string.Format("\n该作物种植单价为<color=yellow>{0}X{1}</color>",
                                        selectedCrop.plantNeed.IsGoldenIngot ? "金元宝" : "银元宝", selectedCrop.plantNeed.Ingot);
                                }
                                ConsumeIngotInHomelandQuestion iGUIEvent = new ConsumeIngotInHomelandQuestion(EIngotConsInHomeland.EPlantCrop, parameters);
                                QuestionGUI questionGui = new QuestionGUI(strHint, iGUIEvent, null);
                                Control.guiManager.OpenGUI(questionGui);
                            }
                        }
                    }
                    break;
                // Events 100 and 101 only toggle the help overlay.
                case 100://点击说明按钮
                    {
                        isShowDes = true;
                    }
                    break;
                case 101://关闭说明界面
                    {
                        isShowDes = false;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Focus gates every action in GUIEvent.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }

    /// <summary>
    /// Returns early when the window is missing or unfocused; no other per-frame work is done.
    /// </summary>
    public void Action()
    {
        if (guiData == null || !guiData.isFocus)
        {
            return;
        }
    }

    public int CurrentClickButton()
    {
        return -1;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }
}
