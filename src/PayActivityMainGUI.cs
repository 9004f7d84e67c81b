/*
 * Shows a window listing the recharge activities from Control.rechargeAwardsManager as a
 * scrollable column of buttons, and hosts one child panel per activity in the area at
 * guiRes.rects[72]. Each frame Action moves a highlight shader and, while focused, passes input to
 * the current child and reads the list's scroll offset from the slider. Draw opens an IMGUI window
 * whose callback MainWindow paints the frame art, the button list with badges, the recharge, VIP
 * and close buttons, and the current child. Clicking a row stores its index and act_type, then
 * GUIEvent(3) either re-initialises the awards manager or opens a child through OpenSonGUI. Init
 * must run before Action or Draw, because it creates the material, styles and slider they use.
 */
using UnityEngine;

public class PayActivityMainGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;
    /// <summary>
    /// These two textures load when the object is built, not in Init, and Free unloads them.
    /// </summary>
    private Texture2D btnUp = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D));
    private Texture2D btnDown = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D));
    /// <summary>
    /// Highlight material built in Init; Action advances its _LightPos every frame, and MainWindow
    /// draws rects[129] through it.
    /// </summary>
    private Material material;
    private GUIStyle btnStyle;
    private GUIStyle rechargeStyle;
    private SliderControl sliderControl;
    /// <summary>
    /// Vertical offset of the inner list group, taken each focused frame from SliderUpDown.
    /// </summary>
    private float sliderY;
    /// <summary>
    /// Full height of the button column: entry count times row height, set once in Init.
    /// </summary>
    private float sideHeight;
    /// <summary>
    /// Index of the row shown as selected; tempSelectType holds the clicked row until GUIEvent(3)
    /// accepts it.
    /// </summary>
    public int selectType;
    public int tempSelectType;
    public FirstPayGUI firstPayGUI;
    public SinglePayGUI singlePayGUI;
    public DailyFirstPayGUI dailyFirstPayGUI;
    public MultiDayPayGUI multiDayPayGUI;
    public DailyAccumulatedPayGUI dailyAccumulatedPayGUI;
    public AccumulatedPayGUI accumulatedPayGUI;
    public ConsumedGiftGUI consumedGiftGUI;
    public ConsumedRankingGUI consumedRankingGUI;
    public RelicDiggerGUI relicDiggerGUI;
    public RechargeRankingGUI rechargeRankingGUI;
    public MysteryShopGUI mysteryShopGUI;
    /// <summary>
    /// act_type of the last clicked row, read by GUIEvent(3) to choose between re-initialising the
    /// manager and opening a child.
    /// </summary>
    public int tempInt;
    /// <summary>
    /// Key of the child that ActionSonGUI and DrawSonGUI act on, in the range 1 to 11 when a child
    /// exists.
    /// </summary>
    public int currentAct;
    /// <summary>
    /// Offsets inside the list group, relative to rects[25]; all six are computed in Init.
    /// </summary>
    private float X_1;
    private float X_2;
    private float Y_1;
    private float X_3;
    private float Y_2;
    private float Y_3;

    /// <summary>
    /// Starts hidden, with position and size copied from the GUIResource layout; Open sets isShow
    /// later.
    /// </summary>
    public PayActivityMainGUI()
    {
        this.gdata = new GuiData();
        this.gdata.isShow = false;
        this.gdata.id = GUIDef.GUI_PayActivityMainGUI;
        this.guiRes = new GUIResource("PayActivityMainGUI", true, -1, -1);
        this.gdata.x = (int)this.guiRes.ox;
        this.gdata.y = (int)this.guiRes.oy;
        this.gdata.width = this.guiRes.width;
        this.gdata.height = this.guiRes.height;
    }

    /// <summary>
    /// currentAct is set before the switch, so the chosen key becomes the one that is acted and
    /// drawn even if its child already exists; then the existing instance is kept with its state
    /// and nothing else is called. A key outside 1 to 11 sets currentAct but builds nothing, so the
    /// child area stays empty. Keys 9 and 11 get their child from a static Instance(this) call, the
    /// rest from a constructor; every new child is initialised, opened and focused in that order.
    /// </summary>
    public void OpenSonGUI(int index)
    {
        this.currentAct = index;
        switch (index)
        {
            case 1:
                if (this.firstPayGUI == null)
                {
                    this.firstPayGUI = new FirstPayGUI(this);
                    this.firstPayGUI.Init();
                    this.firstPayGUI.Open();
                    this.firstPayGUI.SetFoucs(true);
                }
                break;
            case 2:
                if (this.singlePayGUI == null)
                {
                    this.singlePayGUI = new SinglePayGUI(this);
                    this.singlePayGUI.Init();
                    this.singlePayGUI.Open();
                    this.singlePayGUI.SetFoucs(true);
                }
                break;
            case 3:
                if (this.accumulatedPayGUI == null)
                {
                    this.accumulatedPayGUI = new AccumulatedPayGUI(this);
                    this.accumulatedPayGUI.Init();
                    this.accumulatedPayGUI.Open();
                    this.accumulatedPayGUI.SetFoucs(true);
                }
                break;
            case 4:
                if (this.dailyFirstPayGUI == null)
                {
                    this.dailyFirstPayGUI = new DailyFirstPayGUI(this);
                    this.dailyFirstPayGUI.Init();
                    this.dailyFirstPayGUI.Open();
                    this.dailyFirstPayGUI.SetFoucs(true);
                }
                break;
            case 5:
                if (this.dailyAccumulatedPayGUI == null)
                {
                    this.dailyAccumulatedPayGUI = new DailyAccumulatedPayGUI(this);
                    this.dailyAccumulatedPayGUI.Init();
                    this.dailyAccumulatedPayGUI.Open();
                    this.dailyAccumulatedPayGUI.SetFoucs(true);
                }
                break;
            case 6:
                if (this.multiDayPayGUI == null)
                {
                    this.multiDayPayGUI = new MultiDayPayGUI(this);
                    this.multiDayPayGUI.Init();
                    this.multiDayPayGUI.Open();
                    this.multiDayPayGUI.SetFoucs(true);
                }
                break;
            case 7:
                if (this.consumedGiftGUI == null)
                {
                    this.consumedGiftGUI = new ConsumedGiftGUI(this);
                    this.consumedGiftGUI.Init();
                    this.consumedGiftGUI.Open();
                    this.consumedGiftGUI.SetFoucs(true);
                }
                break;
            case 8:
                if (this.consumedRankingGUI == null)
                {
                    this.consumedRankingGUI = new ConsumedRankingGUI(this);
                    this.consumedRankingGUI.Init();
                    this.consumedRankingGUI.Open();
                    this.consumedRankingGUI.SetFoucs(true);
                }
                break;
            case 9:
                if (this.relicDiggerGUI == null)
                {
                    this.relicDiggerGUI = RelicDiggerGUI.Instance(this);
                    this.relicDiggerGUI.Init();
                    this.relicDiggerGUI.Open();
                    this.relicDiggerGUI.SetFoucs(true);
                }
                break;
            case 10:
                if (this.rechargeRankingGUI == null)
                {
                    this.rechargeRankingGUI = new RechargeRankingGUI(this);
                    this.rechargeRankingGUI.Init();
                    this.rechargeRankingGUI.Open();
                    this.rechargeRankingGUI.SetFoucs(true);
                }
                break;

            case 11:
                if (this.mysteryShopGUI == null)
                {
                    this.mysteryShopGUI = MysteryShopGUI.Instance(this);
                    this.mysteryShopGUI.Init();
                    this.mysteryShopGUI.Open();
                    this.mysteryShopGUI.SetFoucs(true);
                }
                break;
        }
    }

    /// <summary>
    /// Closes each live child and clears its field, so a later OpenSonGUI for that key builds a
    /// fresh one. For the relic digger the manager is told through HandleExitDigUI(true) after the
    /// close.
    /// </summary>
    public void FreeSonGUI()
    {
        if (this.firstPayGUI != null)
        {
            this.firstPayGUI.Close();
            this.firstPayGUI = null;
        }
        if (this.singlePayGUI != null)
        {
            this.singlePayGUI.Close();
            this.singlePayGUI = null;
        }
        if (this.accumulatedPayGUI != null)
        {
            this.accumulatedPayGUI.Close();
            this.accumulatedPayGUI = null;
        }
        if (this.dailyFirstPayGUI != null)
        {
            this.dailyFirstPayGUI.Close();
            this.dailyFirstPayGUI = null;
        }
        if (this.dailyAccumulatedPayGUI != null)
        {
            this.dailyAccumulatedPayGUI.Close();
            this.dailyAccumulatedPayGUI = null;
        }
        if (this.multiDayPayGUI != null)
        {
            this.multiDayPayGUI.Close();
            this.multiDayPayGUI = null;
        }
        if (this.consumedGiftGUI != null)
        {
            this.consumedGiftGUI.Close();
            this.consumedGiftGUI = null;
        }
        if (this.consumedRankingGUI != null)
        {
            this.consumedRankingGUI.Close();
            this.consumedRankingGUI = null;
        }
        if (this.relicDiggerGUI != null)
        {
            this.relicDiggerGUI.Close();
            this.relicDiggerGUI = null;
            PlayerManager.relicDiggerManager.HandleExitDigUI(true);
        }
        if (this.rechargeRankingGUI != null)
        {
            this.rechargeRankingGUI.Close();
            this.rechargeRankingGUI = null;
        }
        if (this.mysteryShopGUI != null)
        {
            this.mysteryShopGUI.Close();
            this.mysteryShopGUI = null;
        }
    }

    /// <summary>
    /// Only the child matching the key gets its Action; other live children stay idle for the
    /// frame.
    /// </summary>
    private void ActionSonGUI(int index)
    {
        switch (index)
        {
            case 1:
                if (this.firstPayGUI != null) this.firstPayGUI.Action(); break;
            case 2:
                if (this.singlePayGUI != null) this.singlePayGUI.Action(); break;
            case 3:
                if (this.accumulatedPayGUI != null) this.accumulatedPayGUI.Action(); break;
            case 4:
                if (this.dailyFirstPayGUI != null) this.dailyFirstPayGUI.Action(); break;
            case 5:
                if (this.dailyAccumulatedPayGUI != null) this.dailyAccumulatedPayGUI.Action(); break;
            case 6:
                if (this.multiDayPayGUI != null) this.multiDayPayGUI.Action(); break;
            case 7:
                if (this.consumedGiftGUI != null) this.consumedGiftGUI.Action(); break;
            case 8:
                if (this.consumedRankingGUI != null) this.consumedRankingGUI.Action(); break;
            case 9:
                if (this.relicDiggerGUI != null) this.relicDiggerGUI.Action(); break;
            case 10:
                if (this.rechargeRankingGUI != null) this.rechargeRankingGUI.Action(); break;
            case 11:
                if (this.mysteryShopGUI != null) this.mysteryShopGUI.Action(); break;
        }
    }

    private void DrawSonGUI(int index)
    {
        switch (index)
        {
            case 1:
                if (this.firstPayGUI != null) this.firstPayGUI.Draw(); break;
            case 2:
                if (this.singlePayGUI != null) this.singlePayGUI.Draw(); break;
            case 3:
                if (this.accumulatedPayGUI != null) this.accumulatedPayGUI.Draw(); break;
            case 4:
                if (this.dailyFirstPayGUI != null) this.dailyFirstPayGUI.Draw(); break;
            case 5:
                if (this.dailyAccumulatedPayGUI != null) this.dailyAccumulatedPayGUI.Draw(); break;
            case 6:
                if (this.multiDayPayGUI != null) this.multiDayPayGUI.Draw(); break;
            case 7:
                if (this.consumedGiftGUI != null) this.consumedGiftGUI.Draw(); break;
            case 8:
                if (this.consumedRankingGUI != null) this.consumedRankingGUI.Draw(); break;
            case 9:
                if (this.relicDiggerGUI != null) this.relicDiggerGUI.Draw(); break;
            case 10:
                if (this.rechargeRankingGUI != null) this.rechargeRankingGUI.Draw(); break;
            case 11:
                if (this.mysteryShopGUI != null) this.mysteryShopGUI.Draw(); break;
        }
    }

    /// <summary>
    /// Reaches every live child, not only the current one.
    /// </summary>
    private void SetSonGUIFoucs(bool ok)
    {
        if (this.firstPayGUI != null) this.firstPayGUI.SetFoucs(ok);
        if (this.singlePayGUI != null) this.singlePayGUI.SetFoucs(ok);
        if (this.accumulatedPayGUI != null) this.accumulatedPayGUI.SetFoucs(ok);
        if (this.dailyFirstPayGUI != null) this.dailyFirstPayGUI.SetFoucs(ok);
        if (this.dailyAccumulatedPayGUI != null) this.dailyAccumulatedPayGUI.SetFoucs(ok);
        if (this.multiDayPayGUI != null) this.multiDayPayGUI.SetFoucs(ok);
        if (this.consumedGiftGUI != null) this.consumedGiftGUI.SetFoucs(ok);
        if (this.consumedRankingGUI != null) this.consumedRankingGUI.SetFoucs(ok);
        if (this.relicDiggerGUI != null) this.relicDiggerGUI.SetFoucs(ok);
        if (this.rechargeRankingGUI != null) this.rechargeRankingGUI.SetFoucs(ok);
        if (this.mysteryShopGUI != null) this.mysteryShopGUI.SetFoucs(ok);
    }

    /// <summary>
    /// Window-local area where children draw; MainWindow wraps DrawSonGUI in a group on this rect,
    /// so child coordinates start at its corner.
    /// </summary>
    public Rect SonGUIRect
    {
        get { return this.guiRes.rects[72]; }
    }

    public void Init()
    {
        this.btnStyle = new GUIStyle();
        this.btnStyle.normal.background = this.btnUp;
        this.btnStyle.active.background = this.btnDown;
        this.btnStyle.font = CommonFont.commonFont;
        this.btnStyle.fontSize = CommonFont.normalSize;
        this.btnStyle.normal.textColor = CommonText.textColors[2];
        this.btnStyle.active.textColor = CommonText.textColors[2];
        this.btnStyle.onNormal.textColor = CommonText.textColors[2];
        this.btnStyle.alignment = TextAnchor.MiddleCenter;

        this.rechargeStyle = new GUIStyle();
        this.rechargeStyle.normal.textColor = CommonText.textColors[2];
        this.rechargeStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_chongzhi_button_up", typeof(Texture2D));
        this.rechargeStyle.active.textColor = CommonText.textColors[2];
        this.rechargeStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_chongzhi_button_down", typeof(Texture2D));
        this.rechargeStyle.alignment = TextAnchor.MiddleLeft;
        this.rechargeStyle.font = CommonFont.commonFont;
        this.rechargeStyle.fontSize = CommonFont.normalSize;

        // The slider gets the list rect with the window origin added; MainWindow subtracts gdata.x
        // and gdata.y again when it draws the bar, so both use the same place.
        this.sliderControl = new SliderControl(new Rect(this.guiRes.rects[25].x + this.gdata.x, this.guiRes.rects[25].y + this.gdata.y,
            this.guiRes.rects[25].width, this.guiRes.rects[25].height), Control.inputManager, 12, 0);
        // Example: 8 entries in actBtnList with 60-pixel rows (rects[26].height) give 480. It is
        // computed only here, so later changes to the list size do not change the scroll range.
        this.sideHeight = Control.rechargeAwardsManager.actBtnList.Count * this.guiRes.rects[26].height;
        this.sliderY = 0;

        // Button x, marker x and y, and badge x and y, all relative to rects[25] because the list
        // is drawn inside a group on that rect.
        this.X_1 = this.guiRes.rects[42].x - this.guiRes.rects[25].x;
        this.X_2 = this.guiRes.rects[105].x - this.guiRes.rects[25].x;
        this.Y_1 = this.guiRes.rects[105].y - this.guiRes.rects[25].y;
        this.X_3 = this.guiRes.rects[65].x - this.guiRes.rects[25].x;
        // Y_3 is half the marker height and pads the top of the button column; Y_2 adds the same
        // half so the badge keeps its place beside each shifted button. With a 40-pixel marker,
        // Y_3 is 20 and row i starts at 20 + i times the row height.
        this.Y_2 = this.guiRes.rects[65].y - this.guiRes.rects[25].y + this.guiRes.rects[105].height / 2;
        this.Y_3 = this.guiRes.rects[105].height / 2;

        // Width, power and angle are fixed here; only _LightPos changes later.
        this.material = new Material(Shader.Find("TalraLia/UI Effect/HighLight"));
        this.material.SetFloat("_LightWidth", 0.1f);
        this.material.SetFloat("_LightPower", 1.5f);
        this.material.SetFloat("_LightAngel", 0.2f);
    }

    /// <summary>
    /// Setting gdata to null makes the guards in Draw and Action skip their work; the child panels
    /// are closed last through FreeSonGUI.
    /// </summary>
    private void Free()
    {
        if (this.material != null)
            UnityEngine.Object.DestroyImmediate(this.material);
        if (this.guiRes != null)
        {
            this.guiRes.Free();
            this.guiRes = null;
        }
        this.gdata = null;
        Resources.UnloadAsset(this.btnUp);
        Resources.UnloadAsset(this.btnDown);
        this.btnUp = null;
        this.btnDown = null;
        this.btnStyle = null;
        Graphics.FreeFlyIconAndString();
        this.sliderControl = null;
        Resources.UnloadAsset(rechargeStyle.normal.background);
        Resources.UnloadAsset(rechargeStyle.active.background);
        this.rechargeStyle = null;
        FreeSonGUI();
    }

    public void Open()
    {
        this.gdata.isShow = true;
    }

    /// <summary>
    /// Close does more than hide: it releases textures, styles, layout and all children through
    /// Free.
    /// </summary>
    public void Close()
    {
        this.Free();
    }

    /// <summary>
    /// _LightPos grows with time, e.g. 4.0 at 10 seconds, and it moves even without focus, whereas
    /// child input and scrolling need focus.
    /// </summary>
    public void Action()
    {
        this.material.SetFloat("_LightPos", Time.time * 0.4f);
        if (this.gdata != null && this.gdata.isFocus)
        {
            ActionSonGUI(this.currentAct);
        }
        if (this.sliderControl != null && this.gdata != null && this.gdata.isFocus)
        {
            // The returned offset becomes the y of the inner list group in MainWindow.
            this.sliderY = this.sliderControl.SliderUpDown(this.sideHeight, 0);
        }
    }

    /// <summary>
    /// The window uses GUIStyle.none, so only the textures drawn in MainWindow show; bringing it to
    /// front on every frame keeps it above other IMGUI windows.
    /// </summary>
    public void Draw()
    {
        if (this.gdata != null && this.gdata.isShow)
        {
            GUI.Window(this.gdata.id, new Rect(this.gdata.x, this.gdata.y, this.gdata.width, this.gdata.height), this.MainWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(this.gdata.id);
        }
    }

    private void MainWindow(int windowID)
    {
        GUI.DrawTexture(this.guiRes.rects[1], this.guiRes.images[1]);
        GUI.DrawTexture(this.guiRes.rects[6], this.guiRes.images[6]);
        GUI.DrawTexture(this.guiRes.rects[7], this.guiRes.images[7]);
        GUI.DrawTexture(this.guiRes.rects[8], this.guiRes.images[8]);
        GUI.DrawTexture(this.guiRes.rects[9], this.guiRes.images[9]);
        GUI.DrawTexture(this.guiRes.rects[10], this.guiRes.images[10]);
        GUI.DrawTexture(this.guiRes.rects[11], this.guiRes.images[11]);
        GUI.DrawTexture(this.guiRes.rects[12], this.guiRes.images[12]);
        GUI.DrawTexture(this.guiRes.rects[13], this.guiRes.images[13]);

        GUI.DrawTexture(this.guiRes.rects[15], this.guiRes.images[15]);
        GUI.DrawTexture(this.guiRes.rects[16], this.guiRes.images[16]);
        GUI.DrawTexture(this.guiRes.rects[17], this.guiRes.images[17]);
        GUI.DrawTexture(this.guiRes.rects[18], this.guiRes.images[18]);
        GUI.DrawTexture(this.guiRes.rects[19], this.guiRes.images[19]);
        GUI.DrawTexture(this.guiRes.rects[20], this.guiRes.images[20]);
        GUI.DrawTexture(this.guiRes.rects[21], this.guiRes.images[21]);
        GUI.DrawTexture(this.guiRes.rects[22], this.guiRes.images[22]);
        // rects[23] reuses images[21].
        GUI.DrawTexture(this.guiRes.rects[23], this.guiRes.images[21]);
        
        // Drawn with the highlight material before rects[14], so that piece lies on top of the
        // moving highlight.
        if (this.material != null)
            UnityEngine.Graphics.DrawTexture(this.guiRes.rects[129], this.guiRes.images[129], this.material);

        GUI.DrawTexture(this.guiRes.rects[14], this.guiRes.images[14]);

        GUI.Label(this.guiRes.rects[100], "精彩活动", CommonText.str22middleStyles[0]);
        // The outer group clips to the list area; the inner one is moved by sliderY and made
        // taller by sideHeight, so rows scroll inside the clip.
        GUI.BeginGroup(this.guiRes.rects[25]);
        GUI.BeginGroup(new Rect(0, this.sliderY, this.guiRes.rects[25].width, this.guiRes.rects[25].height + this.sideHeight));
        // Rows come from strTitles while badge and type data come from actBtnList at the same
        // index, so actBtnList needs at least as many entries as strTitles.
        for (int i = 0; i < Control.rechargeAwardsManager.strTitles.Length; i++)
        {
            if (GUI.Button(new Rect(this.X_1, this.Y_3 + i * this.guiRes.rects[26].height, this.guiRes.rects[42].width, this.guiRes.rects[42].height),
                Control.rechargeAwardsManager.strTitles[i], this.btnStyle))
            {
                // A press counts only when sliderControl.IsClick is true, and pressing the row
                // that is already selected does nothing.
                if (this.sliderControl.IsClick)
                {
                    this.tempSelectType = i;
                    if (this.tempSelectType != this.selectType)
                    {
                        // selectType changes only inside GUIEvent(3), so when that call exits
                        // early the marker stays on the old row.
                        this.tempInt = Control.rechargeAwardsManager.actBtnList[i].act_type;
                        GUIEvent(3);
                    }
                }
            }
            if (this.selectType == i)
            {
                GUI.DrawTexture(new Rect(this.X_2, this.Y_1 + i * this.guiRes.rects[26].height, this.guiRes.rects[105].width, this.guiRes.rects[105].height), this.guiRes.images[105]);
            }
            // A positive times value draws the badge with its count; zero or less shows none.
            int num = Control.rechargeAwardsManager.actBtnList[i].times;
            if (num > 0)
            {
                GUI.DrawTexture(new Rect(this.X_3, this.Y_2 + i * this.guiRes.rects[26].height, this.guiRes.rects[65].width, this.guiRes.rects[65].height), this.guiRes.images[65]);
                GUI.Label(new Rect(this.X_3, this.Y_2 + i * this.guiRes.rects[26].height, this.guiRes.rects[65].width, this.guiRes.rects[65].height), num.ToString(), CommonText.str14middleStyles[2]);
            }
        }
        GUI.EndGroup();
        GUI.EndGroup();
        // The recharge, VIP and close buttons return at once after their event, so nothing more is
        // drawn this frame once the GUI manager has been asked to close windows.
        if (GUI.Button(this.guiRes.rects[24], "　我要充值", this.rechargeStyle))
        {
            GUIEvent(4);
            return;
        }
        GUI.DrawTexture(this.guiRes.rects[44], this.guiRes.images[44]);
        if (GUI.Button(this.guiRes.rects[41], "　VIP特权", this.rechargeStyle))
        {
            GUIEvent(5);
            return;
        }
        GUI.DrawTexture(this.guiRes.rects[48], this.guiRes.images[48]);
        Graphics.DrawUIGBElement(GUIElement.BACK_BUTTON, this.gdata.width, this.gdata.height);
        if (GUI.Button(this.guiRes.rects[28], "", CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
            return;
        }

        // The current child is drawn after the list and buttons, inside the rects[72] group, so it
        // lies above them.
        GUI.BeginGroup(this.guiRes.rects[72]);
        DrawSonGUI(this.currentAct);
        GUI.EndGroup();
        Graphics.DrawFlyString();
        if (this.sliderControl != null && this.sliderControl.IsNeedDrawBar)
        {
            // The bar rect is in screen terms, so the window origin is subtracted to place it
            // inside this window.
            GUI.Label(new Rect(this.sliderControl.SliderBarRect().x - this.gdata.x, this.sliderControl.SliderBarRect().y - this.gdata.y,
               this.sliderControl.SliderBarRect().width, this.sliderControl.SliderBarRect().height), string.Empty, CommonStyle.sliderBarStyle2);
        }
    }

    /// <summary>
    /// Returns 0 in every case.
    /// </summary>
    public int CurrentClickButton()
    {
        return 0;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }

    public GuiData GetGUIData()
    {
        return this.gdata;
    }

    /// <summary>
    /// The event code goes to guiManager before the focus and input check, so it is recorded even
    /// when the event is then ignored. Codes: 0 closes this window, 3 switches activity, 4 closes
    /// all GUIs and starts recharge, 5 closes all GUIs and opens VIPDesGUI.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if (!this.gdata.isFocus || !Control.inputManager.GetState())
            return;
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);

        if (eventType == 0)
        {
            Control.guiManager.CloseGUI(GUIDef.GUI_PayActivityMainGUI);

        }
        else if (eventType == 3)
        {
            // act_type 9 or 11 opens the child with that same key, e.g. 11 leads to OpenSonGUI(11)
            // and the mystery shop panel; any other type, e.g. 3, goes to
            // rechargeAwardsManager.Init(true, 3). In each branch the clicked row becomes
            // selected.
            if (this.tempInt > 0 && this.tempInt < 9)
            {
                Control.rechargeAwardsManager.Init(true, this.tempInt);
                this.selectType = this.tempSelectType;
            }
            else if (this.tempInt == 9 || this.tempInt == 11)
            {
                OpenSonGUI(this.tempInt);
                this.selectType = this.tempSelectType;
            }
            else
            {
                Control.rechargeAwardsManager.Init(true, this.tempInt);
                this.selectType = this.tempSelectType;
            }
        }
        else if (eventType == 4)
        {
            Control.guiManager.CloseAllGUI();
            Control.playerManager.HandleRecharge();
        }
        else if (eventType == 5)
        {
            Control.guiManager.CloseAllGUI();
            Control.guiManager.OpenGUI(new VIPDesGUI());
        }
    }

    /// <summary>
    /// Focus spreads to the slider and to every live child through SetSonGUIFoucs.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        this.gdata.isFocus = ok;
        if (this.sliderControl != null)
            this.sliderControl.SetFoucs(ok);

        SetSonGUIFoucs(ok);
    }

    /// <summary>
    /// The text appears over the child area, with rects[72] turned into screen terms by adding the
    /// window origin.
    /// </summary>
    public void FlyGetRewardString(string strInfo)
    {
        Graphics.AddStringReadyToFly(strInfo, this.gdata,
            new Rect(this.guiRes.rects[72].x + this.gdata.x, this.guiRes.rects[72].y + this.gdata.y,
            this.guiRes.rects[72].width, this.guiRes.rects[72].height), 4.0f, 0);
    }
}
