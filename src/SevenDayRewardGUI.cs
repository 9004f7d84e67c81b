/*
 * Shows a centred window that lists the entries of DailyLoginManager.aSevenDayRewards as
 * scrollable rows, each with item icons, counts, a description and a claim button. Init reads the
 * layout from GUIResource and precomputes every row rectangle in scroll-content coordinates. Each
 * frame, Action advances the highlight shader and reads the slider offset, and Window paints the
 * frame and the rows inside two nested groups shifted by that offset. A click stores the chosen
 * item or day in a field and raises GUIEvent, which opens item info, sends the claim request or
 * closes the window. Close releases textures and icons and recomputes
 * DailyLoginManager.isSevenDayRewardEnable from the reward flags.
 */
using UnityEngine;

public class SevenDayRewardGUI : IGUI
{
    /// <summary>
    /// Each value is an index into both guiRes.rects and guiRes.images, so it must match the
    /// numbering in the layout resource. Numbers missing from the sequence are entries this window
    /// never reads.
    /// </summary>
    private enum ImageName
    {
        EXP_BAR_HINT = 1,
        CHANCE_FIRSTLABEL = 2,
        TITLE_BOX = 3,
        COMMON_TITLE = 4,
        BOX_LEFT_UP = 6,
        BOX_TITLE_LEFT = 7,
        BOX_HERO_GRAY = 8,
        BOX_BKNOCOLOR = 9,
        BOX_ROLXTIONB3 = 13,
        TXT_GJ = 14,
        CTT_OFFLINE = 22,
        COMMON_BACK = 24,
        BTN_CLOSE2 = 29,
        BOX_TIANGONG = 39,
        BOX_BUSHU = 40,
        BOX_HERO_GRAY2 = 41,
        SYMBOL_QIANG = 42,
        EXPLAIN_ABOVE = 45,
        EXPLAIN_BELOW = 46,
        EXPLAIN_JB = 47,
        BOX_BLUE = 51,
        BOX_CENCEL = 61,
        BOX_CENCEL2 = 62,
        BOX_ROLXTIONBAR = 94,
        YZ_ZSJH = 111,
        TITLE_BOX1 = 112,
        WHITEBAR2 = 113,
        REWARD_WORLD = 114,
        BOX_GJDJB = 115,
        BOX_DECORATE1 = 117,
        BOX_DECORATE2 = 118,
        BOX_SHANG_JIAO = 119,
        BOX_YOUSHANG_JIAO = 120,
        BOX_JIAO_YOU = 121,
        BOX_YOUXIA_JIAO = 122,
        BOX_XIA_JIAO = 123,
        BOX_ZUOXIA_JIAO = 124,
        BOX_JIAO_ZUO = 125,
        BOX_CETR = 126,
        BOX_SETPAGE = 129,
        BOX_GJDJB2 = 131,
        BOX_GJDJB3 = 132,
        C_BUY = 136,
    }

    /// <summary>
    /// These values reach GUIEvent as plain ints, and GUIEvent also stores them in
    /// Control.guiManager.currentGUIStatusType.
    /// </summary>
    private enum EventID
    {
        CLOSE_WINDOW = 0,
        TO_PROPSINFO = 1,
        GET_DAYREWARD = 2,
    }

    private GuiData gdata;
    private GUIResource guiRes;
    private Material material;
    private SliderControl sliderControl;

    /// <summary>
    /// rectSlider is the scroll area in screen coordinates and is used only to build the
    /// SliderControl. The drawn rows use group-relative rectangles instead.
    /// </summary>
    private Rect rectSlider;
    /// <summary>
    /// The offset last returned by SliderControl, applied each frame as the y position of the inner
    /// scroll group.
    /// </summary>
    private float fSliderY;
    /// <summary>
    /// Height of the whole scroll content: the row count times the height of EXP_BAR_HINT, which
    /// serves as the row height.
    /// </summary>
    private float fTotalHeight;

    /// <summary>
    /// iSelectDay and iSelectPropsID carry the clicked row's data from Window into GUIEvent, which
    /// reads them in the same call.
    /// </summary>
    private int iSelectDay;
    private int iSelectPropsID;
    /// <summary>
    /// Rectangle of the last clicked item icon, in content coordinates. It remains the default
    /// empty rect until the first click, so no selection frame shows before then.
    /// </summary>
    private Rect rectSelect;

    /// <summary>
    /// The per-row arrays below share the indexing of aSevenDayRewards and hold content coordinates
    /// inside the inner group. They are allocated only when Init finds at least one reward.
    /// </summary>
    private Rect[] rectDay;
    private Rect[] rectLeftUp;    
    private Rect[] rectLeftDown;
    private Rect[] rectLeft;
    private Rect[] rectRightUp;
    private Rect[] rectRightDown;
    private Rect[] rectRight;
    private Rect[] rectUp;
    private Rect[] rectDown;
    private Rect[] rectCenter;
    private Rect[] rectLine;
    private Rect[] rectFirstProps;
    private Rect[] rectFirstNum;

    private Rect[] rectBtn;
    private Rect[] rectDes;

    /// <summary>
    /// Slot 0 is never filled. Slots 1 to 7 hold the day images, so row i draws slot i + 1.
    /// </summary>
    private Texture2D[] aTexDays;

    public SevenDayRewardGUI()
    {

    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.id = GUIDef.GUI_SevenDayRewardGUI;
        guiRes = new GUIResource("SevenDayRewardGUI", true, -1, -1);
        // Centres the window on screen. For example, a 1280-wide screen and an 800-wide resource
        // give x = 240.
        gdata.x = (Screen.width - guiRes.width) / 2;
        gdata.y = (Screen.height - guiRes.height) / 2;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        // Passing true loads the shared quality frames and the selection frame. Close passes false
        // to release them.
        CommonTexture2.LoadPropsColorBGSquare(true);
        CommonTexture2.LoadSelectFrameSquare(true);

        aTexDays = new Texture2D[8];
        // Starts at 1 so that each image's slot number equals the number in its resource name.
        for (int i = 1; i < aTexDays.Length; ++i)
        {
            aTexDays[i] = (Texture2D)Resources.Load("UI3/sys1_tjcf_" + i, typeof(Texture2D));
        }

        // Init reads the length directly, so aSevenDayRewards must already be filled when the
        // window is built.
        int iLength = DailyLoginManager.aSevenDayRewards.Length;
        if (iLength > 0)
        {
            rectDay = new Rect[iLength];
            rectLeftUp = new Rect[iLength];
            rectLeftDown = new Rect[iLength];
            rectLeft = new Rect[iLength];
            rectRightUp = new Rect[iLength];
            rectRightDown = new Rect[iLength];
            rectRight = new Rect[iLength];
            rectUp = new Rect[iLength];
            rectDown = new Rect[iLength];
            rectCenter = new Rect[iLength];
            rectLine = new Rect[iLength];
            rectFirstProps = new Rect[iLength];
            rectFirstNum = new Rect[iLength];
            rectBtn = new Rect[iLength];
            rectDes = new Rect[iLength];

            for (int i = 0; i < iLength; ++i)
            {
                // fX and fY move the layout's window coordinates into the scroll group's content
                // space. Subtracting the origin of BOX_ROLXTIONBAR makes them relative to the
                // scroll area, and i times the row height stacks the rows. For example, with the
                // area at (40,120) and rows 100 high, a layout element at (60,130) lands at
                // (20,10) in row 0 and at (20,210) in row 2.
                float fX = -guiRes.rects[(int)ImageName.BOX_ROLXTIONBAR].x;
                float fY = (i * guiRes.rects[(int)ImageName.EXP_BAR_HINT].height) - guiRes.rects[(int)ImageName.BOX_ROLXTIONBAR].y;

                // Each row rectangle copies the template element's size from the layout and shifts
                // only its position.
                rectDay[i] = new Rect(guiRes.rects[(int)ImageName.TXT_GJ].x + fX, guiRes.rects[(int)ImageName.TXT_GJ].y + fY,
                                      guiRes.rects[(int)ImageName.TXT_GJ].width, guiRes.rects[(int)ImageName.TXT_GJ].height);

                rectLeftUp[i] = new Rect(guiRes.rects[(int)ImageName.BOX_LEFT_UP].x + fX, guiRes.rects[(int)ImageName.BOX_LEFT_UP].y + fY,
                                         guiRes.rects[(int)ImageName.BOX_LEFT_UP].width, guiRes.rects[(int)ImageName.BOX_LEFT_UP].height);
                rectLeftDown[i] = new Rect(guiRes.rects[(int)ImageName.BOX_ZUOXIA_JIAO].x + fX, guiRes.rects[(int)ImageName.BOX_ZUOXIA_JIAO].y + fY,
                                           guiRes.rects[(int)ImageName.BOX_ZUOXIA_JIAO].width, guiRes.rects[(int)ImageName.BOX_ZUOXIA_JIAO].height);
                rectLeft[i] = new Rect(guiRes.rects[(int)ImageName.BOX_JIAO_ZUO].x + fX, guiRes.rects[(int)ImageName.BOX_JIAO_ZUO].y + fY,
                                       guiRes.rects[(int)ImageName.BOX_JIAO_ZUO].width, guiRes.rects[(int)ImageName.BOX_JIAO_ZUO].height);
                rectRightUp[i] = new Rect(guiRes.rects[(int)ImageName.BOX_YOUSHANG_JIAO].x + fX, guiRes.rects[(int)ImageName.BOX_YOUSHANG_JIAO].y + fY,
                                          guiRes.rects[(int)ImageName.BOX_YOUSHANG_JIAO].width, guiRes.rects[(int)ImageName.BOX_YOUSHANG_JIAO].height);
                rectRightDown[i] = new Rect(guiRes.rects[(int)ImageName.BOX_YOUXIA_JIAO].x + fX, guiRes.rects[(int)ImageName.BOX_YOUXIA_JIAO].y + fY,
                                            guiRes.rects[(int)ImageName.BOX_YOUXIA_JIAO].width, guiRes.rects[(int)ImageName.BOX_YOUXIA_JIAO].height);
                rectRight[i] = new Rect(guiRes.rects[(int)ImageName.BOX_JIAO_YOU].x + fX, guiRes.rects[(int)ImageName.BOX_JIAO_YOU].y + fY,
                                        guiRes.rects[(int)ImageName.BOX_JIAO_YOU].width, guiRes.rects[(int)ImageName.BOX_JIAO_YOU].height);
                rectUp[i] = new Rect(guiRes.rects[(int)ImageName.BOX_SHANG_JIAO].x + fX, guiRes.rects[(int)ImageName.BOX_SHANG_JIAO].y + fY,
                                     guiRes.rects[(int)ImageName.BOX_SHANG_JIAO].width, guiRes.rects[(int)ImageName.BOX_SHANG_JIAO].height);
                rectDown[i] = new Rect(guiRes.rects[(int)ImageName.BOX_XIA_JIAO].x + fX, guiRes.rects[(int)ImageName.BOX_XIA_JIAO].y + fY,
                                       guiRes.rects[(int)ImageName.BOX_XIA_JIAO].width, guiRes.rects[(int)ImageName.BOX_XIA_JIAO].height);
                rectCenter[i] = new Rect(guiRes.rects[(int)ImageName.BOX_CETR].x + fX, guiRes.rects[(int)ImageName.BOX_CETR].y + fY,
                                         guiRes.rects[(int)ImageName.BOX_CETR].width, guiRes.rects[(int)ImageName.BOX_CETR].height);
                rectLine[i] = new Rect(guiRes.rects[(int)ImageName.BOX_ROLXTIONB3].x + fX, guiRes.rects[(int)ImageName.BOX_ROLXTIONB3].y + fY,
                                       guiRes.rects[(int)ImageName.BOX_ROLXTIONB3].width, guiRes.rects[(int)ImageName.BOX_ROLXTIONB3].height);
                rectFirstProps[i] = new Rect(guiRes.rects[(int)ImageName.BOX_BKNOCOLOR].x + fX, guiRes.rects[(int)ImageName.BOX_BKNOCOLOR].y + fY,
                                             guiRes.rects[(int)ImageName.BOX_BKNOCOLOR].width, guiRes.rects[(int)ImageName.BOX_BKNOCOLOR].height);
                rectFirstNum[i] = new Rect(guiRes.rects[(int)ImageName.CHANCE_FIRSTLABEL].x + fX, guiRes.rects[(int)ImageName.CHANCE_FIRSTLABEL].y + fY,
                                           guiRes.rects[(int)ImageName.CHANCE_FIRSTLABEL].width, guiRes.rects[(int)ImageName.CHANCE_FIRSTLABEL].height);
                rectBtn[i] = new Rect(guiRes.rects[(int)ImageName.C_BUY].x + fX, guiRes.rects[(int)ImageName.C_BUY].y + fY,
                                      guiRes.rects[(int)ImageName.C_BUY].width, guiRes.rects[(int)ImageName.C_BUY].height);
                rectDes[i] = new Rect(guiRes.rects[(int)ImageName.BOX_TITLE_LEFT].x + fX, guiRes.rects[(int)ImageName.BOX_TITLE_LEFT].y + fY,
                                      guiRes.rects[(int)ImageName.BOX_TITLE_LEFT].width, guiRes.rects[(int)ImageName.BOX_TITLE_LEFT].height);
            }
        }

        // With no rewards this is 0 and the row arrays stay null. Window's loop then runs zero
        // times, so the arrays are never read.
        fTotalHeight = iLength * guiRes.rects[(int)ImageName.EXP_BAR_HINT].height;

        // This rectangle is placed in screen coordinates, not group-relative ones like the rows,
        // and it is the only rectangle the SliderControl receives.
        rectSlider = new Rect(gdata.x + guiRes.rects[(int)ImageName.BOX_ROLXTIONBAR].x, gdata.y + guiRes.rects[(int)ImageName.BOX_ROLXTIONBAR].y,
                              guiRes.rects[(int)ImageName.BOX_ROLXTIONBAR].width, guiRes.rects[(int)ImageName.BOX_ROLXTIONBAR].height);
        sliderControl = new SliderControl(rectSlider, Control.inputManager);
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        // Freeing guiRes and nulling gdata makes the gdata checks in Action and Draw skip their
        // drawing and slider work afterwards.
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;

        CommonTexture2.LoadPropsColorBGSquare(false);
        CommonTexture2.LoadSelectFrameSquare(false);
        if (aTexDays != null)
        {
            // Starts at 1 to match Init, because slot 0 was never loaded.
            for (int i = 1; i < aTexDays.Length; ++i)
            {
                Resources.UnloadAsset(aTexDays[i]);
            }
        }

        // The material is created lazily in Action and is destroyed here together with the other
        // GPU resources.
        if (material != null)
        {
            Object.DestroyImmediate(material);
        }

        sliderControl = null;

        // Releases the item icons that Window fetched on demand through Resource.GetIcon.
        FreeIcons();

        Graphics.FreeFlyIconAndString();

        // The flag ends up true if any reward still has iFlag 1, the same value that makes
        // Window's claim button active. In that case the fight GUI's tianjiecifu twinkler is
        // triggered once, because the break stops at the first such entry.
        if (DailyLoginManager.aSevenDayRewards != null)
        {
            DailyLoginManager.isSevenDayRewardEnable = false;
            foreach (Reward reward in DailyLoginManager.aSevenDayRewards)
            {
                if (reward.iFlag == 1)
                {
                    DailyLoginManager.isSevenDayRewardEnable = true;
                    Control.fightGUI.HandleSingleTwinkler(FightGUI.Func.tianjiecifu);
                    break;
                }
            }
        }
    }

    public void Action()
    {
        // The first Action only creates the material, so the highlight starts moving on the next
        // frame. After that, _LightPos follows Time.time * 0.4; at 10 seconds it is 4. Window
        // draws BOX_SETPAGE only once this material exists.
        if (material == null)
        {
            material = new Material(Shader.Find("TalraLia/UI Effect/HighLight"));
            material.SetFloat("_LightWidth", 0.1f);
            material.SetFloat("_LightPower", 1.5f);
            material.SetFloat("_LightAngel", 0.2f);
        }
        else
        {
            material.SetFloat("_LightPos", Time.time * 0.4f);
        }

        // The offset is read only while the window is shown and focused, so an unfocused window
        // keeps its last scroll position. The call receives the content height and the row height.
        if (gdata != null && gdata.isShow && gdata.isFocus)
        {
            fSliderY = sliderControl.SliderUpDown(fTotalHeight, guiRes.rects[(int)ImageName.EXP_BAR_HINT].height, true);
        }
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            // The window has an empty title and GUIStyle.none, so only the textures drawn in
            // Window are visible. BringWindowToFront keeps it above other windows on every frame
            // it is drawn.
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Window, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    /// <summary>
    /// Static backgrounds are drawn first, then the close button. Once the close event is raised,
    /// the return skips everything else for that frame.
    /// </summary>
    private void Window(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[(int)ImageName.COMMON_BACK], guiRes.images[(int)ImageName.COMMON_BACK]);
        GUI.DrawTexture(guiRes.rects[(int)ImageName.TITLE_BOX], guiRes.images[(int)ImageName.TITLE_BOX]);
        GUI.DrawTexture(guiRes.rects[(int)ImageName.COMMON_TITLE], guiRes.images[(int)ImageName.COMMON_TITLE]);
        GUI.DrawTexture(guiRes.rects[(int)ImageName.BOX_HERO_GRAY], guiRes.images[(int)ImageName.BOX_HERO_GRAY]);
        GUI.DrawTexture(guiRes.rects[(int)ImageName.BOX_TIANGONG], guiRes.images[(int)ImageName.BOX_TIANGONG]);
        GUI.DrawTexture(guiRes.rects[(int)ImageName.BOX_BUSHU], guiRes.images[(int)ImageName.BOX_BUSHU]);
        GUI.DrawTexture(guiRes.rects[(int)ImageName.BOX_HERO_GRAY2], guiRes.images[(int)ImageName.BOX_HERO_GRAY2]);
        GUI.DrawTexture(guiRes.rects[(int)ImageName.EXPLAIN_ABOVE], guiRes.images[(int)ImageName.EXPLAIN_ABOVE]);
        GUI.DrawTexture(guiRes.rects[(int)ImageName.EXPLAIN_BELOW], guiRes.images[(int)ImageName.EXPLAIN_BELOW]);
        if (GUI.Button(guiRes.rects[(int)ImageName.BTN_CLOSE2], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((int)EventID.CLOSE_WINDOW);
            return;
        }

		// Two rects are painted with another entry's image: BOX_CENCEL uses COMMON_BACK's image
		// and BOX_GJDJB3 uses BOX_GJDJB2's image.
		GUI.DrawTexture(guiRes.rects[(int)ImageName.BOX_CENCEL], guiRes.images[(int)ImageName.COMMON_BACK]);
		GUI.DrawTexture(guiRes.rects[(int)ImageName.YZ_ZSJH], guiRes.images[(int)ImageName.YZ_ZSJH]);
		GUI.DrawTexture(guiRes.rects[(int)ImageName.TITLE_BOX1], guiRes.images[(int)ImageName.TITLE_BOX1]);
        GUI.DrawTexture(guiRes.rects[(int)ImageName.WHITEBAR2], guiRes.images[(int)ImageName.WHITEBAR2]);
		GUI.DrawTexture(guiRes.rects[(int)ImageName.REWARD_WORLD], guiRes.images[(int)ImageName.REWARD_WORLD]);
		GUI.DrawTexture(guiRes.rects[(int)ImageName.BOX_GJDJB], guiRes.images[(int)ImageName.BOX_GJDJB]);
        GUI.DrawTexture(guiRes.rects[(int)ImageName.BOX_CENCEL2], guiRes.images[(int)ImageName.BOX_CENCEL2]);
        GUI.DrawTexture(guiRes.rects[(int)ImageName.BOX_DECORATE1], guiRes.images[(int)ImageName.BOX_DECORATE1]);
        GUI.DrawTexture(guiRes.rects[(int)ImageName.BOX_DECORATE2], guiRes.images[(int)ImageName.BOX_DECORATE2]);
        GUI.DrawTexture(guiRes.rects[(int)ImageName.BOX_GJDJB2], guiRes.images[(int)ImageName.BOX_GJDJB2]);
        GUI.DrawTexture(guiRes.rects[(int)ImageName.BOX_GJDJB3], guiRes.images[(int)ImageName.BOX_GJDJB2]);
        if (material != null)
        {
            // The namespace is written out in full because the unqualified Graphics used elsewhere
            // in this class is a separate project class. This is the only image drawn with the
            // animated highlight material.
            UnityEngine.Graphics.DrawTexture(guiRes.rects[(int)ImageName.BOX_SETPAGE], guiRes.images[(int)ImageName.BOX_SETPAGE], material);
        }
		

        GUI.Label(guiRes.rects[(int)ImageName.CTT_OFFLINE], "亲，自您下凡的前7天，天界会给予大量奖励，千万别错过了哦！", CommonText.str18middleStyles[0]);
        GUI.DrawTexture(guiRes.rects[(int)ImageName.SYMBOL_QIANG], guiRes.images[(int)ImageName.SYMBOL_QIANG]);
        GUI.Label(guiRes.rects[(int)ImageName.EXPLAIN_JB], "天界赐福", CommonText.str22middleStyles[0]);

        // The outer group clips to the scroll area. The inner group is shifted by fSliderY and
        // sized to the full content height, so the content-space row rectangles scroll together.
        GUI.BeginGroup(guiRes.rects[(int)ImageName.BOX_ROLXTIONBAR]);
        GUI.BeginGroup(new Rect(0, fSliderY, guiRes.rects[(int)ImageName.BOX_ROLXTIONBAR].width, fTotalHeight));

        // The visible part of the scroll area, expressed in content coordinates. If fSliderY is
        // -150, it starts at content y = 150. DrawFlashTexture receives it below.
        Rect rectScreen = new Rect(0, -fSliderY, guiRes.rects[(int)ImageName.BOX_ROLXTIONBAR].width, 
                                                 guiRes.rects[(int)ImageName.BOX_ROLXTIONBAR].height);
        // The row arrays are indexed by the reward array's current length, so that array must not
        // grow after Init sized them.
        for (int i = 0; i < DailyLoginManager.aSevenDayRewards.Length; ++i)
        {
            if (DailyLoginManager.aSevenDayRewards[i] != null)
            {
                GUI.DrawTexture(rectLeftUp[i], guiRes.images[(int)ImageName.BOX_LEFT_UP]);
                GUI.DrawTexture(rectUp[i], guiRes.images[(int)ImageName.BOX_SHANG_JIAO]);
                GUI.DrawTexture(rectRightUp[i], guiRes.images[(int)ImageName.BOX_YOUSHANG_JIAO]);
                GUI.DrawTexture(rectRight[i], guiRes.images[(int)ImageName.BOX_JIAO_YOU]);
                GUI.DrawTexture(rectRightDown[i], guiRes.images[(int)ImageName.BOX_YOUXIA_JIAO]);
                GUI.DrawTexture(rectDown[i], guiRes.images[(int)ImageName.BOX_XIA_JIAO]);
                GUI.DrawTexture(rectLeftDown[i], guiRes.images[(int)ImageName.BOX_ZUOXIA_JIAO]);
                GUI.DrawTexture(rectLeft[i], guiRes.images[(int)ImageName.BOX_JIAO_ZUO]);
                GUI.DrawTexture(rectCenter[i], guiRes.images[(int)ImageName.BOX_CETR]);
                GUI.DrawTexture(rectLine[i], guiRes.images[(int)ImageName.BOX_ROLXTIONB3]);

                // Rows past the seventh find no slot in aTexDays and are drawn without a day
                // image.
                if (i + 1 > 0 && i + 1 < aTexDays.Length && aTexDays[i + 1] != null)
                {
                    GUI.DrawTexture(rectDay[i], aTexDays[i + 1]);
                }

                if (DailyLoginManager.aSevenDayRewards[i].aAwardProps != null)
                {
                    for (int j = 0; j < DailyLoginManager.aSevenDayRewards[i].aAwardProps.Length; ++j)
                    {
                        if (DailyLoginManager.aSevenDayRewards[i].aAwardProps[j] != null)
                        {
                            // Items in a row are spaced by the width of BOX_BLUE. With a width of
                            // 70, the third item (j = 2) sits 140 to the right of the row's first
                            // item.
                            float fOffset = j * guiRes.rects[(int)ImageName.BOX_BLUE].width;
                            // These locals hide the fields of the same name, which is why the
                            // fields are reached through this.
                            Rect rectFirstProps = new Rect(this.rectFirstProps[i].x + fOffset, this.rectFirstProps[i].y,
                                                           this.rectFirstProps[i].width, this.rectFirstProps[i].height);
                            Rect rectFirstNum = new Rect(this.rectFirstNum[i].x + fOffset, this.rectFirstNum[i].y,
                                                         this.rectFirstNum[i].width, this.rectFirstNum[i].height);

                            GUI.DrawTexture(rectFirstProps, guiRes.images[(int)ImageName.BOX_BKNOCOLOR]);

                            // A missing icon is requested on one frame and drawn from the next.
                            // The background, quality frame and count are still drawn on the frame
                            // it is fetched.
                            if (DailyLoginManager.aSevenDayRewards[i].aAwardProps[j].texIcon == null)
                            {
                                DailyLoginManager.aSevenDayRewards[i].aAwardProps[j].texIcon = Resource.GetIcon(
                                    DailyLoginManager.aSevenDayRewards[i].aAwardProps[j].strIcon, 1, 1, false, false);
                            }
                            else
                            {
                                GUI.DrawTexture(rectFirstProps, DailyLoginManager.aSevenDayRewards[i].aAwardProps[j].texIcon);
                            }

                            // Qualities 1 to 4 get a static frame from PropsColorBGSquare.
                            // Qualities 5 to 7 go through DrawFlashTexture, whose rect adds
                            // fSliderY back to convert content y into scroll-area y. Any other
                            // quality gets no frame.
                            int iPropsQor = DailyLoginManager.aSevenDayRewards[i].aAwardProps[j].iQuality;
                            if (iPropsQor > 0 && iPropsQor <= 7)
                            {
                                if (iPropsQor < 5)
                                {
                                    GUI.DrawTexture(rectFirstProps, CommonTexture2.PropsColorBGSquare[iPropsQor]);
                                }
                                else
                                {
                                    Graphics.DrawFlashTexture(rectScreen,
                                        new Rect(rectFirstProps.x, rectFirstProps.y + fSliderY,
                                                 rectFirstProps.width, rectFirstProps.height),
                                        CommonTexture2.PropsColorBGSquare[iPropsQor]);
                                }
                            }

                            GUI.Label(rectFirstNum, string.Empty + DailyLoginManager.aSevenDayRewards[i].aAwardProps[j].iNum,
                                       CommonText.str14lowerrightStyles[2]);

                            // A press counts only when sliderControl.IsClick is true; presses the
                            // slider does not report as clicks are ignored.
                            if (GUI.Button(rectFirstProps, string.Empty, CommonStyle.rectEmptyButtonStyle))
                            {
                                if (sliderControl.IsClick)
                                {
                                    // The clicked rect is kept in a field so the selection frame
                                    // drawn after the loop stays on it in later frames.
                                    rectSelect = rectFirstProps;
                                    iSelectPropsID = DailyLoginManager.aSevenDayRewards[i].aAwardProps[j].iPropsId;
                                    GUIEvent((int)EventID.TO_PROPSINFO);
                                    // The two groups opened above are closed before returning.
                                    GUI.EndGroup();
                                    GUI.EndGroup();
                                    return;
                                }
                            }
                        }
                    }
                    // The description and the claim button are drawn only for rows whose
                    // aAwardProps is not null.
                    GUI.Label(rectDes[i], DailyLoginManager.aSevenDayRewards[i].strSevenDayDes,
                              CommonText.str18middleStyles[10]);

                    // Only iFlag 1 gives an active button. iFlag 0 and every other value give a
                    // grey button whose click is ignored.
                    if (DailyLoginManager.aSevenDayRewards[i].iFlag == 0)
                    {
                        GUI.Button(rectBtn[i], "已领取", CommonStyle.buttonGrayStyle2);
                    }
                    else if (DailyLoginManager.aSevenDayRewards[i].iFlag == 1)
                    {
						if (GUI.Button(rectBtn[i], "领取", CommonStyle.buttonStyle2))
	                    {
	                        if (sliderControl.IsClick)
	                        {
	                            // The day sent is the reward's iCreatRoleDays, not the row index.
	                            // GUIEvent casts it to byte, so values above 255 wrap around.
	                            iSelectDay = DailyLoginManager.aSevenDayRewards[i].iCreatRoleDays;
	                            GUIEvent((int)EventID.GET_DAYREWARD);
	                            // As with the item click, both open groups are ended before
	                            // returning.
	                            GUI.EndGroup();
	                            GUI.EndGroup();
	                            return;
	                        }
	                    }
                    }
                    else
                    {
                        GUI.Button(rectBtn[i], "领取", CommonStyle.buttonGrayStyle2);
                    }
                }
            }
        }

        // Drawn inside the inner group after all rows, so the selection frame scrolls with the
        // content and sits on top of the icons.
        GUI.DrawTexture(rectSelect, CommonTexture2.SelectFrameSquare);

        // Flying strings queued by FlyGetRewardString are drawn here in content space, so they
        // move with the row they started from.
        Graphics.DrawFlyString();

        // The arrow is drawn after the inner group closes, so it stays fixed in the scroll area
        // instead of scrolling.
        GUI.EndGroup();

        if (sliderControl != null)
        {
            sliderControl.DrawFlashingArrow(false);
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Always returns 0.
    /// </summary>
    public int CurrentClickButton()
    {
        return 0;
    }

    /// <summary>
    /// Empty body; no hint box is drawn.
    /// </summary>
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    public void GUIEvent(int eventType)
    {
        // The status is recorded before the checks below, so it changes even when the event is
        // then ignored.
        Control.guiManager.currentGUIStatusType = eventType;

        // Events are dropped unless the window has focus and the input manager's state is true.
        // gdata must not be null at this point.
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        switch (eventType)
        {
            case (int)EventID.CLOSE_WINDOW:
                Control.guiManager.CloseGUI(gdata.id);
                break;

            case (int)EventID.TO_PROPSINFO:
                // The new window receives the item id that Window stored just before raising this
                // event.
                Control.guiManager.OpenGUI(new PropsInfoGUI(iSelectPropsID, false));               
                break;

            case (int)EventID.GET_DAYREWARD:
                // Sends the day stored in iSelectDay, narrowed to a byte.
                Control.dailyLoginManager.GetSevenDayReward(true, (byte)iSelectDay, null);
                break;
        }
    }

    /// <summary>
    /// Keeps the slider's focus in step with the window's, since Action reads the slider only while
    /// the window is focused.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
        sliderControl.SetFoucs(ok);
    }

    /// <summary>
    /// Walks the same rewards and items as Window and skips null entries, so every icon key Window
    /// could have fetched is released.
    /// </summary>
    public void FreeIcons()
    {
        for (int i = 0; i < DailyLoginManager.aSevenDayRewards.Length; ++i)
        {
            if (DailyLoginManager.aSevenDayRewards[i] != null)
            {
                if (DailyLoginManager.aSevenDayRewards[i].aAwardProps != null)
                {
                    for (int j = 0; j < DailyLoginManager.aSevenDayRewards[i].aAwardProps.Length; ++j)
                    {
                        if (DailyLoginManager.aSevenDayRewards[i].aAwardProps[j] != null)
                        {
                            Resource.FreeIcon(DailyLoginManager.aSevenDayRewards[i].aAwardProps[j].strIcon);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// iDays is 1-based. For example, 3 selects index 2, and the reward text flies from that row's
    /// center rect. The bound uses the reward array length, which also sized rectCenter in Init, so
    /// rectCenter must have been filled and gdata must still be set.
    /// </summary>
    public void FlyGetRewardString(int iDays)
    {
        if (iDays > 0 && iDays <= DailyLoginManager.aSevenDayRewards.Length)
        {
            int iIndex = iDays - 1;
            Graphics.AddStringReadyToFly(DailyLoginManager.aSevenDayRewards[iIndex].TipsForPerLine(),
                                         gdata, rectCenter[iIndex], 2.0f, 0,
                                         CommonText.str18middleStyles[10]);
        }
    }
}
