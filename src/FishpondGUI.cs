/*
 * Runs a Unity immediate-mode window for a homeland fishpond. One view shows ten pond slots with
 * the selected slot's fry, timers and culture, accelerate and harvest buttons; the other pages
 * through all fry four at a time with the selected fry's stats and culture requirements, while a
 * level panel shows the upgrade cost. A single shared instance is created by Instance and filled
 * by Init and SetBaseData from Control.homelandManager; each frame Draw renders through
 * BasicWindow and Action counts slot timers down. Every button funnels an integer code into
 * GUIEvent, and Close and Free release loaded textures and icons and drop the shared instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All view state lives in instance fields because immediate-mode GUI rebuilds every control on
/// each Draw call, so selections, page position and open panels must persist between frames.
/// </summary>
public class FishpondGUI : IGUI
{
    /// <summary>
    /// Window id, position, size, visibility and focus; Draw renders only while isShow is set, and
    /// GUIEvent ignores every code unless isFocus is set.
    /// </summary>
    GuiData guiData;
    /// <summary>
    /// Main window layout whose rects and images are indexed in parallel; many draws below pair
    /// rects[n] with images[n], but several reuse one image at another rect.
    /// </summary>
    GUIResource guiRes;
    /// <summary>
    /// Second layout, used by the pond slot view and as the source of the ten slot rectangles in
    /// landRects.
    /// </summary>
    GUIResource guiFishCultureRes;

    /// <summary>
    /// Fry list from the homeland manager; iSelectedFry, iClickFry and iStartFry are all indices
    /// into it.
    /// </summary>
    List<Fry> currFryList;
    /// <summary>
    /// Fry whose plantNeed icons are currently loaded; event 8 frees this fry's need icons before
    /// loading those of the newly clicked one, so only one set is held at a time.
    /// </summary>
    Fry selectedFry;
    int iSelectedFry;
    /// <summary>
    /// The iIndex reported by the selected slot's data, not its position in currFishLandDatas; this
    /// value, cast to byte, is what culture requests send.
    /// </summary>
    int iSelectedIndex;
    /// <summary>
    /// Fry index recorded by a click in DrawAllFry and read by event 8, kept in a field because
    /// GUIEvent receives only the event code.
    /// </summary>
    int iClickFry;
    /// <summary>
    /// Current pond level; it feeds the fry need calculation and is cast to byte in every request
    /// built in GUIEvent.
    /// </summary>
    int iCurrLevel;
    /// <summary>
    /// Level-up requirement for iCurrLevel, or null when the manager returns none or the level
    /// exceeds the maximum; BasicWindow then draws zero placeholders.
    /// </summary>
    CroplandLevelInfo levelUpNeed;
    /// <summary>
    /// Three icon slots and three count slots for upgrade props, so DrawLevelUpNeed shows at most
    /// the first three props.
    /// </summary>
    Rect[] upPropIconRect;
    Rect[] upPropNumberRect;
    /// <summary>
    /// Style for the description button, holding two textures loaded in Init that Free must unload.
    /// </summary>
    GUIStyle prayBtnStyle;

    /// <summary>
    /// While set, the description panel is drawn on top and GUIEvent rejects every code up to 100,
    /// so only code 101 (its close button) acts.
    /// </summary>
    bool isShowDes;
    GUIResource desRes;

    /// <summary>
    /// Ten slot rectangles; landRects[i] draws currFishLandDatas[i], so slot data beyond the tenth
    /// entry is never shown.
    /// </summary>
    Rect[] landRects;

    /// <summary>
    /// Slot data from the manager, with remaining times stored on each entry and decremented by
    /// Action every frame.
    /// </summary>
    FishLandData[] currFishLandDatas;
    FishLandData selectedFishLand;
    /// <summary>
    /// Array position of the selected slot; DrawFishpond draws the selection frame on this
    /// position.
    /// </summary>
    int iSelectedFishLand;
    /// <summary>
    /// Slot position recorded by a click and consumed by event 6.
    /// </summary>
    int iClickFishLand;

    /// <summary>
    /// Four fry cells per page, laid out once in Init; name and name background rects keep a fixed
    /// offset from each cell.
    /// </summary>
    Rect[] fryRect;
    Rect[] fryNameRect;
    Rect[] fryNameBgRect;

    /// <summary>
    /// Three prop slots for the selected fry's culture requirement.
    /// </summary>
    Rect[] plantNeedIconRect;
    Rect[] plantNeedNumberRect;

    /// <summary>
    /// Index of the first fry on the visible page; paging moves it by four, so it stays a multiple
    /// of four when it starts at 0.
    /// </summary>
    int iStartFry;
    int iMaxFry;

    /// <summary>
    /// Prop id captured from a clicked requirement icon and read by event 9 to open that prop's
    /// info window.
    /// </summary>
    int iSelectedPropsId;

    /// <summary>
    /// Chooses between the slot view (true) and the fry list view (false); event 1 switches to the
    /// list, event 2 and FinishPlant switch back.
    /// </summary>
    bool isShowCurrFryData = true;

    /// <summary>
    /// Shared instance; Free sets it back to null, so the next Instance call builds a fresh object
    /// that needs Init again.
    /// </summary>
    static FishpondGUI fishpondGUI;

    /// <summary>
    /// Private so that instances come only from Instance.
    /// </summary>
    private FishpondGUI()
    {

    }
    /// <summary>
    /// Lazily creates the shared instance on first call and returns the same object until Free
    /// clears it.
    /// </summary>
    public static FishpondGUI Instance()
    {
        if (fishpondGUI == null)
        {
            fishpondGUI = new FishpondGUI();
        }

        return fishpondGUI;
    }

    /// <summary>
    /// Loads the three layouts, builds guiData and all derived rectangles, then either requests
    /// pond info or fills data at once; it must run before Draw, since BasicWindow reads guiRes,
    /// the rect arrays and prayBtnStyle.
    /// </summary>
    public void Init()
    {
        guiRes = new GUIResource("FishpondGUI", true, -1, -1);
        guiFishCultureRes = new GUIResource("FishCultureGUI", true, -1, -1);
        desRes = new GUIResource("FishCultureDesGUI", true, -1, -1);

        // Starts hidden; Open later sets isShow so Draw begins rendering.
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_FishpondGUI;
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        guiData.isSingleUI = true;

        // Maps the three upgrade prop positions to fixed layout indices; icons and counts sit at
        // separate rects.
        upPropIconRect = new Rect[3];
        upPropNumberRect = new Rect[3];
        upPropIconRect[0] = guiRes.rects[61];
        upPropIconRect[1] = guiRes.rects[64];
        upPropIconRect[2] = guiRes.rects[67];
        upPropNumberRect[0] = guiRes.rects[63];
        upPropNumberRect[1] = guiRes.rects[66];
        upPropNumberRect[2] = guiRes.rects[69];

        fryRect = new Rect[4];
        fryNameRect = new Rect[4];
        fryNameBgRect = new Rect[4];

        plantNeedIconRect = new Rect[3];
        plantNeedNumberRect = new Rect[3];

        // Offsets of the name rect and the name background rect from the first fry cell; adding
        // them to each shifted cell keeps the labels aligned, so a name sitting 10 right and 50
        // below cell 0 sits at the same offset from every cell.
        float iXDis1 = (guiRes.rects[113].x - guiRes.rects[49].x);
        float iYDis1 = (guiRes.rects[113].y - guiRes.rects[49].y);
        float iXDis2 = (guiRes.rects[112].x - guiRes.rects[49].x);
        float iYDis2 = (guiRes.rects[112].y - guiRes.rects[49].y);
        // Cells step right by the width of layout rect 51; with rects[49].x at 100 and that width
        // 80, cells land at x 100, 180, 260 and 340 while keeping rect 49's y and size.
        for (int i = 0; i < 4; i++)
        {
            fryRect[i] = guiRes.rects[49];
            fryRect[i].x = guiRes.rects[49].x + guiRes.rects[51].width * i;

            fryNameRect[i] = guiRes.rects[113];
            fryNameRect[i].x = fryRect[i].x + iXDis1;
            fryNameRect[i].y = fryRect[i].y + iYDis1;

            fryNameBgRect[i] = guiRes.rects[112];
            fryNameBgRect[i].x = fryRect[i].x + iXDis2;
            fryNameBgRect[i].y = fryRect[i].y + iYDis2;
        }

        // Spacing for the three requirement slots is measured between pairs of layout rects, using
        // one spacing for icons and another for counts.
        float xDis = (guiRes.rects[88].x - guiRes.rects[84].x);
        float xDis2 = (guiRes.rects[86].x - guiRes.rects[82].x);
        // Each slot copies the base rect and only shifts x, so slot i sits at base.x plus i times
        // the spacing; slot 2 with spacing 70 is 140 right of slot 0.
        for (int i = 0; i < 3; i++)
        {
            plantNeedIconRect[i] = guiRes.rects[83];
            plantNeedIconRect[i].x = guiRes.rects[83].x + xDis2 * i;

            plantNeedNumberRect[i] = guiRes.rects[84];
            plantNeedNumberRect[i].x = guiRes.rects[84].x + xDis * i;
        }

        // Slot rectangles come from the second layout in a fixed, non-sequential order; reordering
        // these entries changes which data entry appears at which place on screen.
        landRects = new Rect[10];
        landRects[0] = guiFishCultureRes.rects[127];
        landRects[1] = guiFishCultureRes.rects[128];
        landRects[2] = guiFishCultureRes.rects[133];
        landRects[3] = guiFishCultureRes.rects[175];
        landRects[4] = guiFishCultureRes.rects[137];
        landRects[5] = guiFishCultureRes.rects[134];
        landRects[6] = guiFishCultureRes.rects[135];
        landRects[7] = guiFishCultureRes.rects[136];
        landRects[8] = guiFishCultureRes.rects[165];
        landRects[9] = guiFishCultureRes.rects[138];

        // Without pond info, a request is made through the manager and SetBaseData is not called
        // here, leaving fry and slot fields null; the draw methods handle that by showing
        // placeholders and gray buttons.
        if (!Control.homelandManager.HadGetFishpondInfo)
        {
            Control.homelandManager.HandleGetFishpondInfo(true, null);
        }
        else
        {
            SetBaseData();
        }

        // Builds the description button style in code: font, overflow clipping, wrapped text, two
        // text colors and two loaded textures for the normal and pressed states.
        prayBtnStyle = new GUIStyle();
        prayBtnStyle.font = CommonFont.commonFont;
        prayBtnStyle.fontSize = CommonFont.normalSize;
        prayBtnStyle.clipping = TextClipping.Overflow;
        prayBtnStyle.wordWrap = true;
        prayBtnStyle.normal.textColor = new Color(209.0f / 255.0f, 163.0f / 255.0f, 86.0f / 255.0f);
        prayBtnStyle.active.textColor = new Color(255f / 255.0f, 254.0f / 255.0f, 190.0f / 255.0f);
        prayBtnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_qirang_01btn_up", typeof(Texture2D));
        prayBtnStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_qirang_01btn_down", typeof(Texture2D));
        prayBtnStyle.alignment = TextAnchor.MiddleCenter;

        // Two full-width banners for the one-key progress text, one pixel apart and scaled
        // vertically by Utils.scaleY.
        rectAutoRun1 = new Rect(1, 1, Screen.width, (float)(185 * Utils.scaleY));
        rectAutoRun2 = new Rect(0, 0, Screen.width, (float)(185 * Utils.scaleY));
        // Loads the shared selection frame texture used to mark the selected fry and slot; Free
        // passes false to the same call.
        CommonTexture2.LoadSelectFrameSquare(true);
    }

    /// <summary>
    /// Pulls level, fry and slot data from the homeland manager, selects the first fry and the
    /// first slot, and loads icons; it can run again later because it is public, and every
    /// selection it sets is reset to index 0.
    /// </summary>
    public void SetBaseData()
    {
        iCurrLevel = Control.homelandManager.iCurrFishpondLevel;
        // A level above the maximum leaves levelUpNeed unchanged, so the level panel keeps
        // whatever it held before.
        if (iCurrLevel <= Control.homelandManager.iMaxFishpondLevel)
        {
            // Fetches the requirement for the current level; the two trailing arguments are passed
            // as they are.
            levelUpNeed = Control.homelandManager.GetLevelInfo(iCurrLevel, 1, 2);
            if (levelUpNeed != null)
            {
                // The upgrade need is evaluated against the player's level, while fry needs below
                // use the pond level.
                FacilityNeed.ComputeNeed(ref levelUpNeed.levelUpNeed, PlayerManager.player.iLevel);
                FacilityNeed.LoadIcon(ref levelUpNeed.levelUpNeed, false);

                // Only reaching exactly the maximum marks the level as full, which makes
                // DrawLevelUpNeed show a gray full-level button instead of an upgrade button.
                if (iCurrLevel == Control.homelandManager.iMaxFishpondLevel)
                {
                    levelUpNeed.isFullLevel = true;
                }
            }
        }
        Control.homelandManager.LoadCropsIcon();

        // An empty or null list leaves selectedFry and iStartFry unchanged, and DrawAllFry then
        // shows zeros and disabled paging.
        currFryList = Control.homelandManager.GetAllFry();
        if (currFryList != null && currFryList.Count > 0)
        {
            selectedFry = currFryList[0];
            if (selectedFry != null)
            {
                iSelectedFry = 0;
                // Computes and loads icons only for the first fry's need; other fries get theirs
                // when event 8 selects them.
                FacilityNeed.ComputeNeed(ref selectedFry.plantNeed, iCurrLevel);
                FacilityNeed.LoadIcon(ref selectedFry.plantNeed, false);
            }
            iStartFry = 0;
        }

        currFishLandDatas = Control.homelandManager.GetCurrFishpondInfo();
        if (currFishLandDatas != null && currFishLandDatas.Length > 0)
        {
            foreach (FishLandData data in currFishLandDatas)
            {
                if (data == null) continue;

                // Empty slots (fry id 0 or below) get both timers zeroed, so Action and
                // DrawFishpond treat them as idle.
                if (data.iFryId <= 0)
                {
                    data.fSurMatureTime = 0;
                    data.fSurFishTime = 0;
                }
                else
                {
                    // Remaining time is the total minus the elapsed difference scaled down by 1000
                    // minus fLastTime; for iMatureTime 600, a difference of 120000, and fLastTime
                    // 30, the result is 600 - 120 - 30 = 450, which Action then counts down by
                    // seconds.
                    data.fSurMatureTime = data.iMatureTime - ((Utils.GetMatchTime() - data.recordTime) / 1000) - data.fLastTime;
                    data.fSurFishTime = data.iFishTime - ((Utils.GetMatchTime() - data.recordTime) / 1000) - data.fLastTime;
                    // Negative results clamp to zero so elapsed slots read as ready rather than
                    // showing negative time.
                    if (data.fSurMatureTime < 0)
                    {
                        data.fSurMatureTime = 0;
                    }
                    if (data.fSurFishTime < 0)
                    {
                        data.fSurFishTime = 0;
                    }
                }
            }

            // Always selects the first entry even if it is null or closed; DrawFishpond then shows
            // the placeholder branch for it.
            iSelectedFishLand = 0;
            selectedFishLand = currFishLandDatas[iSelectedFishLand];
            iSelectedIndex = currFishLandDatas[iSelectedFishLand].iIndex;
        }

        // Loads slot and fry icons only after both collections are refreshed.
        LoadFryIcon(false);
    }

    /// <summary>
    /// Loads (false) or frees (true) the 60x60 icons for occupied slots and for every fry; freeing
    /// also unloads the selected fry's requirement icons.
    /// </summary>
    void LoadFryIcon(bool isFree)
    {
        if (isFree)
        {
            if (currFishLandDatas != null)
            {
                foreach (FishLandData data in currFishLandDatas)
                {
                    if (data == null || data.iFryId <= 0) continue;

                    // Slots are freed by checking the icon path, fries by checking the loaded
                    // icon; either way the texture reference is nulled so draws skip it.
                    if (data.strFryIcon != null)
                    {
                        Resource.FreeIcon(data.strFryIcon);
                        data.fryIcon = null;
                    }
                }
            }

            if (currFryList != null)
            {
                foreach (Fry fry in currFryList)
                {
                    if (fry != null && fry.icon != null)
                    {
                        Resource.FreeIcon(fry.strIcon);
                        fry.icon = null;
                    }
                }
            }

            // Requirement icons are freed only for the selected fry, matching the load side, which
            // loads them only for the selected fry.
            if (selectedFry != null)
            {
                FacilityNeed.LoadIcon(ref selectedFry.plantNeed, true);
            }
        }
        else
        {
            if (currFishLandDatas != null)
            {
                foreach (FishLandData data in currFishLandDatas)
                {
                    if (data == null || data.iFryId <= 0) continue;

                    if (data.strFryIcon != null)
                    {
                        // Loading assigns a new icon even if one is already present, so calling
                        // the loading branch twice requests the icon twice.
                        data.fryIcon = Resource.GetIcon(data.strFryIcon, 60, 60, false, false);
                    }
                }
            }

            if (currFryList != null)
            {
                foreach (Fry fry in currFryList)
                {
                    if (fry != null && fry.strIcon != null)
                    {
                        fry.icon = Resource.GetIcon(fry.strIcon, 60, 60, false, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Releases the three layouts, the button textures, the selection frame, crop icons and
    /// level-up icons, clears the shared instance, then frees fry and slot icons; after this the
    /// object must not be drawn again.
    /// </summary>
    public void Free()
    {
        guiRes.Free();
        guiFishCultureRes.Free();
        desRes.Free();

        // Textures loaded with Resources.Load are unloaded explicitly here, since they are not
        // part of the layouts freed above.
        Resources.UnloadAsset(prayBtnStyle.normal.background);
        Resources.UnloadAsset(prayBtnStyle.active.background);
        prayBtnStyle = null;

        CommonTexture2.LoadSelectFrameSquare(false);

        Control.homelandManager.FreeCropsIcon();
        if (levelUpNeed != null)
        {
            FacilityNeed.LoadIcon(ref levelUpNeed.levelUpNeed, true);
        }

        // Clearing the static here means the next Instance call builds a new object, while this
        // one finishes freeing its own icons below.
        fishpondGUI = null;

        LoadFryIcon(true);
    }

    public void Open()
    {
        guiData.isShow = true;
    }

    /// <summary>
    /// Hiding and freeing happen together, so reopening needs Instance and Init again rather than
    /// Open alone.
    /// </summary>
    public void Close()
    {
        guiData.isShow = false;
        Free();

    }

    /// <summary>
    /// Draws nothing until Init has built guiData and Open has set isShow.
    /// </summary>
    public void Draw()
    {
        if (guiData != null && guiData.isShow)
        {
            // Renders an unstyled window at the layout position with BasicWindow as its contents,
            // then raises it above other windows every frame.
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), BasicWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(guiData.id);
        }
    }

    /// <summary>
    /// Draws the window's contents back to front: frames and labels first, then the level panel,
    /// then one of the two views, the description panel and the one-key banner, so later draws
    /// cover earlier ones.
    /// </summary>
    void BasicWindow(int iWindowID)
    {
        GUI.DrawTexture(guiRes.rects[15], guiRes.images[15]);

        GUI.DrawTexture(guiRes.rects[7], guiRes.images[7]);
        GUI.DrawTexture(guiRes.rects[106], guiRes.images[106]);
        GUI.DrawTexture(guiRes.rects[107], guiRes.images[107]);


        GUI.DrawTexture(guiRes.rects[24], guiRes.images[15]);

        GUI.DrawTexture(guiRes.rects[26], guiRes.images[26]);
        GUI.DrawTexture(guiRes.rects[27], guiRes.images[7]);

        GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);

        GUI.DrawTexture(guiRes.rects[129], guiRes.images[53]);

        GUI.DrawTexture(guiRes.rects[42], guiRes.images[42]);
        GUI.Label(guiRes.rects[47], "鱼塘", CommonText.str18middleStyles[0]);

        GUI.DrawTexture(guiRes.rects[58], guiRes.images[42]);

        GUI.DrawTexture(guiRes.rects[7], guiRes.images[7]);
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

        GUI.Label(guiRes.rects[28], "当前养殖数量：", CommonText.str16leftStyles[14]);
        GUI.Label(guiRes.rects[35], "下级养殖数量：", CommonText.str16leftStyles[2]);

        GUI.DrawTexture(guiRes.rects[30], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[32]);

        GUI.DrawTexture(guiRes.rects[43], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[44], guiRes.images[44]);

        GUI.DrawTexture(guiRes.rects[2], guiRes.images[53]);
        GUI.Label(guiRes.rects[25], "角色等级：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[56], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);

        // With no level info, every number reads 0 except the required level, which reads 1, and
        // the button is gray and inert whatever it says.
        if (levelUpNeed == null)
        {
            GUI.Label(guiRes.rects[34], "0", CommonText.str18leftStyles[2]);
            GUI.Label(guiRes.rects[36], "0", CommonText.str18leftStyles[2]);
            GUI.Label(guiRes.rects[55], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[60], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[103], "1", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[31], "需求", CommonText.str18middleStyles[14]);

            // This placeholder compares against the land level maximum rather than the fishpond
            // maximum to pick between the two gray button labels.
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
            // Current and next addition values come straight from the level info, while
            // DrawLevelUpNeed handles costs and the button.
            GUI.Label(guiRes.rects[34], "" + levelUpNeed.iCurrAddition, CommonText.str16leftStyles[2]);
            GUI.Label(guiRes.rects[36], "" + levelUpNeed.iNextAddition, CommonText.str16leftStyles[2]);
            DrawLevelUpNeed(levelUpNeed.levelUpNeed, levelUpNeed.isFullLevel);
        }

        // Exactly one view is drawn per frame, chosen by isShowCurrFryData.
        if (isShowCurrFryData)
        {
            DrawFishpondData();
        }
        else
        {
            DrawAllFry();
        }


        // Code 100 opens the description panel; GUIEvent rejects it while the panel is already
        // shown.
        if (GUI.Button(guiRes.rects[163], "说明", prayBtnStyle))
        {
            GUIEvent(100);
        }

        // Drawn after both views so it covers them.
        if (isShowDes)
        {
            DrawDes();
        }

        // Shows the one-key progress text while a one-key operation runs, drawn twice one pixel
        // apart with two styles, the second on top.
        if (isOneKeyOper)
        {
            // Dots cycle every two seconds in half-second bands: one, two, three, then none; at
            // Time.time 3.7, the remainder 1.7 falls in the last band, so the text shows without
            // dots.
            if (Time.time % 2 < 0.5)
            {
                GUI.Label(rectAutoRun1, strCurrOnekey + ".", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, strCurrOnekey + ".", CommonText.str22middleStyles[10]);
            }
            else if (Time.time % 2 >= 0.5 && Time.time % 2 < 1)
            {
                GUI.Label(rectAutoRun1, strCurrOnekey + "..", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, strCurrOnekey + "..", CommonText.str22middleStyles[10]);
            }
            else if (Time.time % 2 >= 1 && Time.time % 2 < 1.5)
            {
                GUI.Label(rectAutoRun1, strCurrOnekey + "...", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, strCurrOnekey + "...", CommonText.str22middleStyles[10]);
            }
            else
            {
                GUI.Label(rectAutoRun1, strCurrOnekey + "", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, strCurrOnekey + "", CommonText.str22middleStyles[10]);
            }
        }

        // Close button sends code 0, which asks the GUI manager to close the window.
        if (GUI.Button(guiRes.rects[29], "", CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
        }
    }

    /// <summary>
    /// Description panel: frames, a close button sending code 101, seven fixed lines of text, and a
    /// last line that embeds the remaining fishing count read from HomelandManager each frame.
    /// </summary>
    void DrawDes()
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

        // Code 101 is the only code GUIEvent accepts while the panel is open, since every code up
        // to 100 is rejected then.
        if (GUI.Button(desRes.rects[9], "", CommonStyle.closeButtonStyle2))
        {
            GUIEvent(101);
        }

        GUI.Label(desRes.rects[4], "1）钓鱼所需的鱼饵可通过农田种植获得；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[12], "2）每天在他人家园里钓鱼次数有限,请好好利用；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[5], "3）不同的鱼苗的养殖需求不同,养殖前请先看清楚；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[1], "4）不同的鱼苗的加速需求不同,加速前请先看清楚；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[2], "5）钓鱼过程中有可能触发一些未知的事情,请留意；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[3], "6）移动或者攻击都会打断正在进行的钓鱼；", CommonText.str18leftStyles[14]);
        // The count is formatted into a rich-text color tag, so the style must allow rich text for
        // the tag to render rather than show literally.
        GUI.Label(desRes.rects[6], string.Format("7）在他人家园里剩余钓鱼次数<color=yellow>X{0}</color>", HomelandManager.iSurFishingTime), CommonText.str18leftStyles[14]);
    }

    /// <summary>
    /// Draws upgrade or open costs, up to three prop icons, and the action button; a null need
    /// shows gray placeholders and returns early.
    /// </summary>
    void DrawLevelUpNeed(FacilityNeed need, bool fullLevel)
    {
        if (need == null)
        {
            GUI.Label(guiRes.rects[31], "升级需求", CommonText.str18middleStyles[14]);
            GUI.Button(guiRes.rects[75], "升级", CommonStyle.buttonGrayStyle2);
            return;
        }

        // The extra texture appears only when the cost is not in golden ingots, marking the other
        // currency.
        if (!need.IsGoldenIngot)
        {
            GUI.DrawTexture(guiRes.rects[101], guiRes.images[101]);
        }
        // Each number's style index comes from the need's own color fields, so meeting or missing
        // a requirement changes its color.
        GUI.Label(guiRes.rects[55], "" + need.iMoney, CommonText.str18rightStyles[need.iMoneyColor]);
        GUI.Label(guiRes.rects[60], "" + need.Ingot, CommonText.str18rightStyles[need.iIngotColor]);
        GUI.Label(guiRes.rects[103], "" + need.iLevel, CommonText.str18rightStyles[need.iLevelColor]);

        if (need.props != null)
        {
            // Props past index 2 are skipped because only three icon and count rects exist; null
            // entries leave their slot empty.
            for (int i = 0; i < need.props.Length; i++)
            {
                if (i >= 3)
                {
                    break;
                }
                if (need.props[i] == null) continue;

                if (need.props[i].icon != null)
                {
                    GUI.DrawTexture(upPropIconRect[i], need.props[i].icon);
                }
                // An invisible button over each icon records the prop id and sends code 9, which
                // opens that prop's info window when the id is positive.
                if (GUI.Button(upPropIconRect[i], "", GUIStyle.none))
                {
                    iSelectedPropsId = need.props[i].iProp;
                    GUIEvent(9);
                }
                GUI.Label(upPropNumberRect[i], "" + need.props[i].iNeedCount, CommonText.str14rightStyles[need.props[i].iColor]);
            }
        }

        // Level 0 means the pond is not yet open, so the title and button switch to the open
        // wording; both still send code 7.
        if (iCurrLevel >= 1)
        {
            GUI.Label(guiRes.rects[31], "升级需求", CommonText.str18middleStyles[14]);
            // At full level the button is gray and ignores clicks, even when the need is
            // satisfied.
            if (fullLevel)
            {
                GUI.Button(guiRes.rects[75], "满级", CommonStyle.buttonGrayStyle2);
            }
            else if (need.isSatisfy)
            {
                if (GUI.Button(guiRes.rects[75], "升级", CommonStyle.buttonStyle2))
                {
                    GUIEvent(7);
                }
            }
            else
            {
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
                    GUIEvent(7);
                }
            }
            else
            {
                GUI.Button(guiRes.rects[75], "开启", CommonStyle.buttonGrayStyle2);
            }
        }
    }

    /// <summary>
    /// Fry list view: static frames and labels, a page of up to four fry cells with selection and
    /// paging, the selected fry's stats and its culture requirement, and a return button sending
    /// code 2.
    /// </summary>
    void DrawAllFry()
    {
        GUI.Label(guiRes.rects[59], "鱼苗", CommonText.str18middleStyles[0]);

        GUI.DrawTexture(guiRes.rects[74], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[77], guiRes.images[44]);

        GUI.DrawTexture(guiRes.rects[79], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[80], guiRes.images[57]);

        GUI.DrawTexture(guiRes.rects[37], guiRes.images[53]);
        GUI.Label(guiRes.rects[38], "养殖需求", CommonText.str18middleStyles[14]);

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

        GUI.Label(guiRes.rects[97], "鱼塘等级：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[99], guiRes.images[53]);

        GUI.Label(guiRes.rects[100], "基础信息", CommonText.str18middleStyles[14]);

        GUI.DrawTexture(guiRes.rects[9], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[9]);

        GUI.DrawTexture(guiRes.rects[1], guiRes.images[53]);
        GUI.Label(guiRes.rects[5], "出售单价：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[13], guiRes.images[53]);
        GUI.Label(guiRes.rects[109], "最大重量：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[114], guiRes.images[53]);
        GUI.Label(guiRes.rects[115], "收获经验：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[117], guiRes.images[53]);
        GUI.Label(guiRes.rects[118], "禁钓时间：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[104], guiRes.images[53]);
        GUI.Label(guiRes.rects[111], "加速消耗：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[123], guiRes.images[53]);
        GUI.Label(guiRes.rects[124], "当前/最大养殖：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[120], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[121], guiRes.images[32]);

        // Without a list both page buttons draw disabled in the else branch.
        if (currFryList != null)
        {
            int start = 0;
            // Walks from iStartFry and fills cells in order; null entries are skipped without
            // using a cell, and the loop stops once i is four or more past iStartFry.
            for (int i = iStartFry; i < currFryList.Count; i++)
            {
                if (currFryList[i] == null) continue;

                if (i - iStartFry >= 4)
                {
                    break;
                }
                if (start > 4)
                {
                    break;
                }

                if (currFryList[i].icon != null)
                {
                    GUI.DrawTexture(fryRect[start], currFryList[i].icon);
                }
                // Clicking an unselected cell records its list index and sends code 8; clicking
                // the selected cell does nothing.
                if (GUI.Button(fryRect[start], "", GUIStyle.none))
                {
                    if (i != iSelectedFry)
                    {
                        iClickFry = i;
                        GUIEvent(8);
                    }
                }
                // The frame is drawn after the icon so it stays visible above it.
                if (iSelectedFry == i)
                {
                    GUI.DrawTexture(fryRect[start], CommonTexture2.SelectFrameSquare);
                }

                GUI.DrawTexture(fryNameBgRect[start], guiRes.images[53]);
                // The name label's style is picked by the fry's quality value, which must be a
                // valid index into str14middleStyles.
                GUI.Label(fryNameRect[start], currFryList[i].strName, CommonText.str14middleStyles[currFryList[i].iQuality]);

                start++;
            }

            // Left paging is live only from the second page on; for 10 fries and iStartFry 8, one
            // click moves to 4 and another to 0.
            if (iStartFry >= 4)
            {
                if (GUI.Button(guiRes.rects[105], "", CommonStyle.leftPageButtonStyle2))
                {
                    iStartFry -= 4;
                    // The clamp keeps the start inside the list, so it can never go negative or
                    // run past the last index.
                    iStartFry = Mathf.Clamp(iStartFry, 0, currFryList.Count - 1);
                }
            }
            else
            {
                // Disabling GUI around the button draws it grayed and ignores clicks, and
                // re-enabling right after keeps later controls live.
                GUI.enabled = false;
                GUI.Button(guiRes.rects[105], "", CommonStyle.leftPageButtonStyle2);
                GUI.enabled = true;
            }

            // Right paging is live while another page exists; with 10 fries, 0+4 and 4+4 are below
            // 10, but 8+4 is not, so the last page shows items 8 and 9 with the button disabled.
            if ((iStartFry + 4) < currFryList.Count)
            {
                if (GUI.Button(guiRes.rects[108], "", CommonStyle.rightPageButtonStyle2))
                {
                    iStartFry += 4;
                    iStartFry = Mathf.Clamp(iStartFry, 0, currFryList.Count - 1);
                }
            }
            else
            {
                GUI.enabled = false;
                GUI.Button(guiRes.rects[108], "", CommonStyle.rightPageButtonStyle2);
                GUI.enabled = true;
            }
        }
        else
        {
            GUI.enabled = false;
            GUI.Button(guiRes.rects[105], "", CommonStyle.leftPageButtonStyle2);
            GUI.Button(guiRes.rects[108], "", CommonStyle.rightPageButtonStyle2);
            GUI.enabled = true;
        }

        // Stats come from the selected fry; the fish time goes through Utils.TimeFormate.
        if (selectedFry != null)
        {
            GUI.Label(guiRes.rects[6], "" + selectedFry.iSellMoney, CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[119], Utils.TimeFormate(selectedFry.iFishTime, true), CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[116], "" + selectedFry.iGetExp, CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[110], "" + selectedFry.iMaxWeight, CommonText.str18rightStyles[2]);
            // An accelerate cost of -1 shows the cannot-accelerate text in another style instead
            // of a number.
            if (selectedFry.iAccIngot != -1)
            {
                GUI.Label(guiRes.rects[122], "" + selectedFry.iAccIngot, CommonText.str18rightStyles[2]);
            }
            else
            {
                GUI.Label(guiRes.rects[122], "无法加速", CommonText.str18rightStyles[9]);
            }
            GUI.Label(guiRes.rects[125], selectedFry.strFramCount, CommonText.str18rightStyles[2]);

            // Chooses the currency icon by the fry's isGoldenIngot flag.
            if (selectedFry.isGoldenIngot)
            {
                GUI.DrawTexture(guiRes.rects[126], guiRes.images[57]);
            }
            else
            {
                GUI.DrawTexture(guiRes.rects[126], guiRes.images[101]);
            }

            // The full flag grays out the culture buttons in DrawPlantNeed even when the need is
            // satisfied.
            DrawPlantNeed(selectedFry.plantNeed, selectedFry.isFullFramCount);
        }
        else
        {
            GUI.Label(guiRes.rects[6], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[119], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[116], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[110], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[122], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[125], "0/0", CommonText.str18rightStyles[9]);
            GUI.DrawTexture(guiRes.rects[126], guiRes.images[101]);

            DrawPlantNeed(null, false);
        }

        // Code 2 returns to the slot view.
        if (GUI.Button(guiRes.rects[54], "", CommonStyle.returnButtonStyle2))
        {
            GUIEvent(2);
        }
    }

    /// <summary>
    /// Slot view: static frames and labels, ten fixed number labels drawn over the slot area, then
    /// DrawFishpond for the slot grid and the selected slot's details.
    /// </summary>
    void DrawFishpondData()
    {
        GUI.Label(guiRes.rects[59], "当前养殖", CommonText.str18middleStyles[0]);

        GUI.DrawTexture(guiFishCultureRes.rects[170], guiFishCultureRes.images[170]);
        GUI.Label(guiFishCultureRes.rects[122], "详情", CommonText.str18middleStyles[14]);

        GUI.DrawTexture(guiFishCultureRes.rects[131], guiFishCultureRes.images[131]);
        GUI.DrawTexture(guiFishCultureRes.rects[132], guiFishCultureRes.images[131]);

        GUI.DrawTexture(guiFishCultureRes.rects[169], guiFishCultureRes.images[170]);
        GUI.Label(guiFishCultureRes.rects[144], "成熟时间：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiFishCultureRes.rects[167], guiFishCultureRes.images[170]);
        GUI.Label(guiFishCultureRes.rects[168], "出售单价：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiFishCultureRes.rects[175], guiFishCultureRes.images[166]);

        GUI.DrawTexture(guiFishCultureRes.rects[104], guiFishCultureRes.images[170]);
        GUI.Label(guiFishCultureRes.rects[111], "最大重量：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiFishCultureRes.rects[156], guiFishCultureRes.images[170]);
        GUI.Label(guiFishCultureRes.rects[172], "当前养殖：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiFishCultureRes.rects[147], guiFishCultureRes.images[170]);
        GUI.Label(guiFishCultureRes.rects[149], "收获经验：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiFishCultureRes.rects[150], guiFishCultureRes.images[170]);
        GUI.Label(guiFishCultureRes.rects[152], "加速消耗：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiFishCultureRes.rects[1], guiFishCultureRes.images[170]);
        GUI.Label(guiFishCultureRes.rects[2], "禁钓时间：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiFishCultureRes.rects[4], guiFishCultureRes.images[170]);
        GUI.Label(guiFishCultureRes.rects[5], "最小重量：", CommonText.str18leftStyles[14]);

        // These labels are constant strings placed at fixed rects; they do not come from slot
        // data.
        GUI.Label(guiFishCultureRes.rects[154], "5", CommonText.str18middleStyles[2]);
        GUI.Label(guiFishCultureRes.rects[155], "2", CommonText.str18middleStyles[2]);
        GUI.Label(guiFishCultureRes.rects[157], "6", CommonText.str18middleStyles[2]);
        GUI.Label(guiFishCultureRes.rects[158], "1", CommonText.str18middleStyles[2]);
        GUI.Label(guiFishCultureRes.rects[159], "10", CommonText.str18middleStyles[2]);
        GUI.Label(guiFishCultureRes.rects[160], "7", CommonText.str18middleStyles[2]);
        GUI.Label(guiFishCultureRes.rects[161], "8", CommonText.str18middleStyles[2]);
        GUI.Label(guiFishCultureRes.rects[162], "3", CommonText.str18middleStyles[2]);
        GUI.Label(guiFishCultureRes.rects[173], "9", CommonText.str18middleStyles[2]);
        GUI.Label(guiFishCultureRes.rects[174], "4", CommonText.str18middleStyles[2]);

        DrawFishpond(currFishLandDatas);
    }

    /// <summary>
    /// Draws each slot as closed, open, or open with a fry icon, marks the selected one, then fills
    /// the detail panel and action buttons from selectedFishLand; a null or empty array draws every
    /// slot closed with zeros and gray buttons.
    /// </summary>
    void DrawFishpond(FishLandData[] lands)
    {
        // This early exit also draws gray culture and accelerate buttons, so no code is sent
        // without data.
        if (lands == null || lands.Length <= 0)
        {
            for (int i = 0; i < landRects.Length; i++)
            {
                GUI.DrawTexture(landRects[i], guiFishCultureRes.images[166]);
            }

            GUI.Label(guiFishCultureRes.rects[3], "00:00:00", CommonText.str18rightStyles[2]);

            GUI.Label(guiFishCultureRes.rects[6], "", CommonText.str18rightStyles[2]);

            GUI.Label(guiFishCultureRes.rects[145], "00:00:00", CommonText.str18rightStyles[2]);

            GUI.Label(guiFishCultureRes.rects[146], "0", CommonText.str18rightStyles[2]);

            GUI.Label(guiFishCultureRes.rects[148], "0", CommonText.str18rightStyles[2]);

            GUI.Label(guiFishCultureRes.rects[151], "0", CommonText.str18rightStyles[2]);

            GUI.DrawTexture(guiFishCultureRes.rects[153], guiFishCultureRes.images[153]);
            GUI.Label(guiFishCultureRes.rects[171], "无", CommonText.str18rightStyles[2]);

            GUI.Label(guiFishCultureRes.rects[139], "0", CommonText.str18rightStyles[2]);

            GUI.Button(guiFishCultureRes.rects[123], "养殖", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiFishCultureRes.rects[125], "加速", CommonStyle.buttonGrayStyle2);
            return;
        }

        // Slot i uses landRects[i], and entries at positions ten and beyond stop the loop.
        for (int i = 0; i < lands.Length; i++)
        {
            if (lands[i] == null)
            {
                GUI.DrawTexture(landRects[i], guiFishCultureRes.images[166]);
                continue;
            }

            if (i >= landRects.Length)
            {
                break;
            }

            // Only open slots react to clicks; a click records the position and sends code 6,
            // which moves the selection.
            if (lands[i].isOpen)
            {
                GUI.DrawTexture(landRects[i], guiFishCultureRes.images[163]);
                if (lands[i].fryIcon != null)
                {
                    GUI.DrawTexture(landRects[i], lands[i].fryIcon);
                }
                if (GUI.Button(landRects[i], "", GUIStyle.none))
                {
                    iClickFishLand = i;
                    GUIEvent(6);
                }
            }
            else
            {
                GUI.DrawTexture(landRects[i], guiFishCultureRes.images[166]);
            }
            // The frame is drawn last for the selected slot, open or not.
            if (i == iSelectedFishLand)
            {
                GUI.DrawTexture(landRects[i], CommonTexture2.SelectFrameSquare);
            }
        }

        // A missing or closed selected slot shows zeros and gray harvest, culture and one-key
        // buttons.
        if (selectedFishLand == null || !selectedFishLand.isOpen)
        {
            GUI.Label(guiFishCultureRes.rects[146], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiFishCultureRes.rects[151], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiFishCultureRes.rects[139], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiFishCultureRes.rects[148], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiFishCultureRes.rects[145], "00:00:00", CommonText.str18rightStyles[2]);
            GUI.Label(guiFishCultureRes.rects[6], "", CommonText.str18rightStyles[2]);

            GUI.Label(guiFishCultureRes.rects[171], "无", CommonText.str18rightStyles[2]);
            GUI.Label(guiFishCultureRes.rects[3], "00:00:00", CommonText.str18rightStyles[2]);

            GUI.Button(guiFishCultureRes.rects[125], "收获", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiFishCultureRes.rects[123], "养殖", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiFishCultureRes.rects[10], "一键收获", CommonStyle.buttonGrayStyle2);


            GUI.DrawTexture(guiFishCultureRes.rects[153], guiFishCultureRes.images[153]);
        }
        else
        {
            GUI.Label(guiFishCultureRes.rects[146], "" + selectedFishLand.iSellMoney, CommonText.str18rightStyles[2]);
            if (selectedFishLand.iAccIngot != -1)
            {
                GUI.Label(guiFishCultureRes.rects[151], "" + selectedFishLand.iAccIngot, CommonText.str18rightStyles[2]);
            }
            else
            {
                GUI.Label(guiFishCultureRes.rects[151], "无法加速", CommonText.str18rightStyles[9]);
            }
            GUI.Label(guiFishCultureRes.rects[139], "" + selectedFishLand.iMaxWeight, CommonText.str18rightStyles[2]);
            GUI.Label(guiFishCultureRes.rects[148], "" + selectedFishLand.iGetExp, CommonText.str18rightStyles[2]);
            GUI.Label(guiFishCultureRes.rects[6], "" + selectedFishLand.iMinWeight, CommonText.str18rightStyles[2]);

            // Golden-ingot slots draw one currency icon and other slots another, at different
            // rects.
            if (selectedFishLand.isGoldenIngot)
            {
                GUI.DrawTexture(guiFishCultureRes.rects[80], guiFishCultureRes.images[80]);
            }
            else
            {
                GUI.DrawTexture(guiFishCultureRes.rects[153], guiFishCultureRes.images[153]);
            }

            // Occupied slots show timers and accelerate or harvest buttons; empty open slots
            // enable culture instead.
            if (selectedFishLand.iFryId > 0)
            {
                // A timer at zero, set by SetBaseData's clamp or by Action's countdown, switches
                // the text to a ready label in another style.
                if (selectedFishLand.fSurMatureTime <= 0)
                {
                    GUI.Label(guiFishCultureRes.rects[145], "已成熟", CommonText.str18rightStyles[3]);
                }
                else
                {
                    GUI.Label(guiFishCultureRes.rects[145], Utils.TimeFormate((int)(selectedFishLand.fSurMatureTime), true), CommonText.str18rightStyles[2]);
                }

                if (selectedFishLand.fSurFishTime <= 0)
                {
                    GUI.Label(guiFishCultureRes.rects[3], "可钓", CommonText.str18rightStyles[3]);
                }
                else
                {
                    GUI.Label(guiFishCultureRes.rects[3], Utils.TimeFormate((int)(selectedFishLand.fSurFishTime), true), CommonText.str18rightStyles[2]);
                }

                GUI.Button(guiFishCultureRes.rects[123], "养殖", CommonStyle.buttonGrayStyle2);
                // While still maturing, accelerate (code 4) and one-key accelerate (code 11) are
                // live only if the slot's cost is not -1.
                if (selectedFishLand.fSurMatureTime > 0)
                {
                    if (selectedFishLand.iAccIngot != -1)
                    {
                        if (GUI.Button(guiFishCultureRes.rects[125], "加速", CommonStyle.buttonStyle2))
                        {
                            GUIEvent(4);
                        }
                        if (GUI.Button(guiFishCultureRes.rects[10], "一键加速", CommonStyle.buttonStyle2))
                        {
                            GUIEvent(11);
                        }
                    }
                    else
                    {
                        GUI.Button(guiFishCultureRes.rects[125], "加速", CommonStyle.buttonGrayStyle2);
                        GUI.Button(guiFishCultureRes.rects[10], "一键加速", CommonStyle.buttonGrayStyle2);
                    }
                }
                else
                {
                    // Once mature, harvest sends code 5 and one-key harvest sends code 12.
                    if (GUI.Button(guiFishCultureRes.rects[125], "收获", CommonStyle.buttonStyle2))
                    {
                        GUIEvent(5);
                    }
                    if (GUI.Button(guiFishCultureRes.rects[10], "一键收获", CommonStyle.buttonStyle2))
                    {
                        GUIEvent(12);
                    }
                }

                GUI.Label(guiFishCultureRes.rects[171], selectedFishLand.strFryName, CommonText.str18rightStyles[selectedFishLand.iQuality]);
            }
            else
            {
                GUI.Label(guiFishCultureRes.rects[3], "00:00:00", CommonText.str18rightStyles[2]);
                GUI.Label(guiFishCultureRes.rects[145], "00:00:00", CommonText.str18rightStyles[2]);
                GUI.Label(guiFishCultureRes.rects[171], "无", CommonText.str18rightStyles[2]);

                // On an empty open slot, culture sends code 1, which switches to the fry list so a
                // fry can be chosen.
                if (GUI.Button(guiFishCultureRes.rects[123], "养殖", CommonStyle.buttonStyle2))
                {
                    GUIEvent(1);
                }

                GUI.Button(guiFishCultureRes.rects[125], "加速", CommonStyle.buttonGrayStyle2);
                GUI.Button(guiFishCultureRes.rects[10], "一键加速", CommonStyle.buttonGrayStyle2);
            }
        }
    }

    /// <summary>
    /// Returns to the slot view once culture finishes.
    /// </summary>
    public void FinishPlant()
    {
        isShowCurrFryData = true;
    }

    /// <summary>
    /// Updates the level and its requirements only when it changes: it recomputes the selected
    /// fry's need, frees the old level-up icons, fetches and loads the new level info, and flags
    /// full level.
    /// </summary>
    public void LandLevelUp(int level)
    {
        if (iCurrLevel != level)
        {
            iCurrLevel = level;

            // Recomputes the fry need for the new pond level but does not reload its icons, since
            // the fry itself has not changed.
            if (selectedFry != null)
            {
                FacilityNeed.ComputeNeed(ref selectedFry.plantNeed, iCurrLevel);
            }

            // The old need's icons are released before the reference is replaced, or they would
            // stay loaded with nothing pointing at them.
            if (levelUpNeed != null)
            {
                FacilityNeed.LoadIcon(ref levelUpNeed.levelUpNeed, true);
            }
            levelUpNeed = Control.homelandManager.GetLevelInfo(iCurrLevel, 1, 2);
            if (levelUpNeed != null)
            {
                FacilityNeed.ComputeNeed(ref levelUpNeed.levelUpNeed, PlayerManager.player.iLevel);
                FacilityNeed.LoadIcon(ref levelUpNeed.levelUpNeed, false);

                // Uses greater-or-equal, so a level reported above the maximum is also marked
                // full.
                if (iCurrLevel >= Control.homelandManager.iMaxFishpondLevel)
                {
                    levelUpNeed.isFullLevel = true;
                }
            }
        }
    }

    /// <summary>
    /// Draws the selected fry's culture requirement: costs, mature time, up to three prop icons,
    /// and culture and one-key culture buttons that are live only when the need is met and the
    /// maxFram flag is false.
    /// </summary>
    void DrawPlantNeed(FacilityNeed need, bool maxFram)
    {
        if (need == null)
        {
            GUI.Label(guiRes.rects[78], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[81], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[98], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[94], "0", CommonText.str18rightStyles[2]);

            GUI.Button(guiRes.rects[72], "养殖", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiRes.rects[127], "一键养殖", CommonStyle.buttonGrayStyle2);
            return;
        }

        // The extra currency icon is shown only for non-golden-ingot costs, as in DrawLevelUpNeed.
        if (!need.IsGoldenIngot)
        {
            GUI.DrawTexture(guiRes.rects[102], guiRes.images[101]);
        }

        GUI.Label(guiRes.rects[78], "" + need.iMoney, CommonText.str18rightStyles[need.iMoneyColor]);
        GUI.Label(guiRes.rects[81], "" + need.Ingot, CommonText.str18rightStyles[need.iIngotColor]);
        GUI.Label(guiRes.rects[98], "" + need.iLevel, CommonText.str18rightStyles[need.iLevelColor]);
        GUI.Label(guiRes.rects[94], Utils.TimeFormate(selectedFry.iMatureTime, true), CommonText.str18rightStyles[2]);

        // Capped at three props for the three rects; clicking an icon sends code 9 with that
        // prop's id.
        if (need.props != null)
        {
            for (int i = 0; i < need.props.Length; i++)
            {
                if (i >= 3)
                {
                    break;
                }
                if (need.props[i] == null) continue;

                if (need.props[i].icon != null)
                {
                    GUI.DrawTexture(plantNeedIconRect[i], need.props[i].icon);
                }
                GUI.Label(plantNeedNumberRect[i], "" + need.props[i].iNeedCount, CommonText.str14rightStyles[need.props[i].iColor]);

                if (GUI.Button(plantNeedIconRect[i], "", GUIStyle.none))
                {
                    iSelectedPropsId = need.props[i].iProp;
                    GUIEvent(9);
                }
            }
        }

        // Culture sends code 3 and one-key culture sends code 10; both stay gray when the need is
        // unmet or culture is full.
        if (need.isSatisfy && !maxFram)
        {
            if (GUI.Button(guiRes.rects[72], "养殖", CommonStyle.buttonStyle2))
            {
                GUIEvent(3);
            }

            if (GUI.Button(guiRes.rects[127], "一键养殖", CommonStyle.buttonStyle2))
            {
                GUIEvent(10);
            }
        }
        else
        {
            GUI.Button(guiRes.rects[72], "养殖", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiRes.rects[127], "一键养殖", CommonStyle.buttonGrayStyle2);
        }
    }

    /// <summary>
    /// Returns the same guiData built in Init, or null before Init.
    /// </summary>
    public GuiData GetGUIData()
    {
        return guiData;
    }

    /// <summary>
    /// Central handler for every button code; it records the code, rejects input without focus,
    /// without input state, or with the description open, then acts per code: view switches and
    /// selection changes locally, costly actions by confirmation dialog, and others straight
    /// through the homeland manager.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        // Recorded before any checks, so a rejected event still updates the GUI manager's status
        // type.
        Control.guiManager.currentGUIStatusType = eventType;

        // Both checks must pass; an unfocused window or a false input state drops the event.
        if (!guiData.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        // While the description shows, every code up to 100 is dropped, so only 101 gets through;
        // this also blocks code 100 from reopening it.
        if (eventType <= 100 && isShowDes)
        {
            return;
        }

        switch (eventType)
        {
            case 0:
                {
                    Control.guiManager.CloseGUI();
                }
                break;
            case 1:
                {
                    isShowCurrFryData = false;
                }
                break;
            case 2:
                {
                    isShowCurrFryData = true;
                }
                break;
            case 3:
                {
                    if (selectedFry != null)
                    {
                        // Golden-ingot culture goes through a confirmation dialog that carries the
                        // request parameters; otherwise culture is requested directly with the
                        // same template, slot index and level.
                        if (selectedFry.plantNeed != null && selectedFry.plantNeed.IsGoldenIngot)
                        {
                            // Parameter order is fry template, slot index as byte, level as byte,
                            // then false, where one-key culture (code 10) passes true.
                            object[] para = new object[4];

                            para[0] = selectedFry.iTemplate;
                            para[1] = (byte)iSelectedIndex;
                            para[2] = (byte)iCurrLevel;
                            para[3] = false;

                            ConsumeIngotInHomelandQuestion Qevent = new ConsumeIngotInHomelandQuestion(EIngotConsInHomeland.EFishCulture, para);
                            // Wraps the fry name in a color tag taken from the fry's quality, for
                            // the confirmation text.
                            string strFrayName = string.Format("<color={0}>{1}</color>", Utils.ColorToHex(CommonText.textColors[selectedFry.iQuality]), selectedFry.strName);
                            QuestionGUI gui = new QuestionGUI(string.Format("确认消耗<color=yellow>金元宝X{0}</color>养殖{1}", selectedFry.plantNeed.Ingot, strFrayName), Qevent);
                            Control.guiManager.OpenGUI(gui);
                        }
                        else
                        {
                            Control.homelandManager.HandleFishCulture(true, selectedFry.iTemplate, (byte)iSelectedIndex, (byte)iCurrLevel);
                        }
                    }
                }
                break;
            case 4:
                {
                    // Accelerate needs an occupied selected slot; the message changes to the
                    // golden-ingot wording when the slot's isGoldenIngot is set.
                    if (selectedFishLand != null && selectedFishLand.iFryId > 0)
                    {
                        AccHarvestQuestion Qevent = new AccHarvestQuestion(1, selectedFishLand.iIndex, (byte)iCurrLevel, selectedFishLand.iFryId, false);
                        string strCost = string.Format("确认消耗银元宝X{0}直接收获?\n\n<color=red>银元宝不足的部分，将用金元宝代替</color>", selectedFishLand.iAccIngot);
                        if (selectedFishLand.isGoldenIngot)
                        {
                            strCost = string.Format("确认消耗<color=yellow>金元宝X{0}</color>直接收获?", selectedFishLand.iAccIngot);
                        }
                        QuestionGUI gui = new QuestionGUI(strCost, Qevent);
                        Control.guiManager.OpenGUI(gui);
                    }
                }
                break;
            case 5:
                {
                    if (selectedFishLand != null && selectedFishLand.iFryId > 0)
                    {
                        // Direct harvest of the selected slot, with no confirmation.
                        Control.homelandManager.HandleHarvestFish(true, selectedFishLand.iIndex, 0, (byte)iCurrLevel, selectedFishLand.iFryId);
                    }
                }
                break;
            case 6:
                {
                    // Reselecting the current slot does nothing; otherwise the click position is
                    // bounds-checked before the slot, its position and its reported index are all
                    // updated together.
                    if (iClickFishLand != iSelectedFishLand)
                    {
                        if (currFishLandDatas != null && iClickFishLand >= 0 && currFishLandDatas.Length > iClickFishLand)
                        {
                            selectedFishLand = currFishLandDatas[iClickFishLand];
                            iSelectedFishLand = iClickFishLand;

                            iSelectedIndex = currFishLandDatas[iSelectedFishLand].iIndex;
                        }
                    }
                }
                break;
            case 8:
                {
                    // The click index is checked against the list count; the old fry's need icons
                    // are freed before the new fry's need is computed and loaded.
                    if (iClickFry != iSelectedFry)
                    {
                        if (currFryList != null && currFryList.Count > iClickFry)
                        {
                            if (selectedFry != null)
                            {
                                FacilityNeed.LoadIcon(ref selectedFry.plantNeed, true);
                            }

                            iSelectedFry = iClickFry;
                            selectedFry = currFryList[iSelectedFry];

                            if (selectedFry != null)
                            {
                                FacilityNeed.ComputeNeed(ref selectedFry.plantNeed, iCurrLevel);
                                FacilityNeed.LoadIcon(ref selectedFry.plantNeed, false);
                            }
                        }
                    }
                }
                break;
            case 7:
                {
                    // Upgrade or open costing golden ingots asks for confirmation with the level
                    // as a byte parameter; otherwise the upgrade is requested directly.
                    if (levelUpNeed != null && levelUpNeed.levelUpNeed != null && levelUpNeed.levelUpNeed.IsGoldenIngot)
                    {
                        object[] para = new object[1];
                        para[0] = (byte)(iCurrLevel);

                        ConsumeIngotInHomelandQuestion Qevent = new ConsumeIngotInHomelandQuestion(EIngotConsInHomeland.EUpFishpond, para);
                        QuestionGUI gui = new QuestionGUI(string.Format("确认消耗<color=yellow>金元宝X{0}</color>升级鱼塘?", levelUpNeed.levelUpNeed.Ingot), Qevent);
                        Control.guiManager.OpenGUI(gui);
                    }
                    else
                    {
                        Control.homelandManager.HandleUpFishpond(true, (byte)(iCurrLevel), null);
                    }
                }
                break;
            case 9:
                {
                    // Prop ids of zero or below open nothing.
                    if (iSelectedPropsId > 0)
                    {
                        Control.guiManager.OpenGUI(new PropsInfoGUI(iSelectedPropsId));
                    }
                }
                break;
            case 10:
                {
                    // One-key culture first needs the VIP permission; its message lists the
                    // per-fry price and currency only when the ingot cost is positive.
                    if (Control.vipManager.CheckPermisssion(EnumPermission.CultivationOnKey))
                    {
                        if (selectedFry != null && selectedFry.plantNeed != null)
                        {
                            object[] para = new object[4];

                            para[0] = selectedFry.iTemplate;
                            para[1] = (byte)iSelectedIndex;
                            para[2] = (byte)iCurrLevel;
                            para[3] = true;

                            string strFrayName = string.Format("<color={0}>{1}</color>", Utils.ColorToHex(CommonText.textColors[selectedFry.iQuality]), selectedFry.strName);
                            string strMessage = string.Format("确认将所有空闲鱼塘都养殖<color=yellow>{0}</color>?", strFrayName);

                            if (selectedFry.plantNeed.Ingot > 0)
                            {
                                strMessage += string.Format("\n该鱼苗养殖单价为<color=yellow>{0}X{1}</color>", selectedFry.plantNeed.IsGoldenIngot ? "金元宝" : "银元宝", selectedFry.plantNeed.Ingot);
                            }

                            ConsumeIngotInHomelandQuestion Qevent = new ConsumeIngotInHomelandQuestion(EIngotConsInHomeland.EFishCulture, para);
                            QuestionGUI gui = new QuestionGUI(strMessage, Qevent);
                            Control.guiManager.OpenGUI(gui);
                        }
                    }
                }
                break;
            case 11:
                {
                    if (Control.vipManager.CheckPermisssion(EnumPermission.CultivationOnKey))
                    {
                        // One-key accelerate passes true as the last argument, where single
                        // accelerate (code 4) passes false.
                        AccHarvestQuestion Qevent = new AccHarvestQuestion(1, selectedFishLand.iIndex, (byte)iCurrLevel, selectedFishLand.iFryId, true);
                        string strCost = "确认对所有鱼苗进行加速?\n加速消耗按单个鱼苗加速消耗叠加!\n<color=red>银元宝不足的部分，将用金元宝代替</color>";
                        QuestionGUI gui = new QuestionGUI(strCost, Qevent);
                        Control.guiManager.OpenGUI(gui);
                    }
                }
                break;
            case 12:
                {
                    if (Control.vipManager.CheckPermisssion(EnumPermission.CultivationOnKey))
                    {
                        // One-key harvest calls the same manager method as code 5, with two extra
                        // arguments marking it as one-key.
                        Control.homelandManager.HandleHarvestFish(true, selectedFishLand.iIndex, 0, (byte)iCurrLevel, selectedFishLand.iFryId, null, true);
                    }
                }
                break;
            case 100:
                {
                    // Codes 100 and 101 only toggle the description flag.
                    isShowDes = true;
                }
                break;
            case 101:
                {
                    isShowDes = false;
                }
                break;
        }
    }

    /// <summary>
    /// The GUI manager toggles focus here; GUIEvent acts only while it is set.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }

    /// <summary>
    /// Per-frame countdown of both slot timers by Time.deltaTime, clamped at zero, for occupied
    /// slots only; it never refetches data, so the countdown continues from SetBaseData's values.
    /// </summary>
    public void Action()
    {
        if (guiData == null) return;

        if (currFishLandDatas != null)
        {
            foreach (FishLandData data in currFishLandDatas)
            {
                if (data == null) continue;

                if (data.iFryId > 0)
                {
                    // Each timer is decremented only while positive, so a timer at zero stays at
                    // zero rather than going negative.
                    if (data.fSurMatureTime > 0)
                    {
                        data.fSurMatureTime -= Time.deltaTime;
                        if (data.fSurMatureTime < 0)
                        {
                            data.fSurMatureTime = 0;
                        }
                    }

                    if (data.fSurFishTime > 0)
                    {
                        data.fSurFishTime -= Time.deltaTime;
                        if (data.fSurFishTime < 0)
                        {
                            data.fSurFishTime = 0;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Always returns -1.
    /// </summary>
    public int CurrentClickButton()
    {
        return -1;
    }

    /// <summary>
    /// Has an empty body.
    /// </summary>
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }

    /// <summary>
    /// One-key banner state set by the two setters below and read in BasicWindow; the banner rects
    /// are built in Init.
    /// </summary>
    bool isOneKeyOper;
    string strCurrOnekey;
    Rect rectAutoRun1;
    Rect rectAutoRun2;

    /// <summary>
    /// Turns the banner on or off; type 0 selects the harvesting text, and any other value selects
    /// the accelerating text.
    /// </summary>
    public void SetOnekeyHarvestInfo(bool onekey, int type)
    {
        isOneKeyOper = onekey;
        if (type == 0)
        {
            strCurrOnekey = "一键收获中";
        }
        else
            strCurrOnekey = "一键加速中";
    }

    /// <summary>
    /// The type argument is ignored; the culture text is always used.
    /// </summary>
    public void SetOnekeyCultureInfo(bool onekey, int type)
    {
        isOneKeyOper = onekey;
        strCurrOnekey = "一键养殖中";
    }
}
