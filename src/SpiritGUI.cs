/*
 * Draws and runs a two-tab window over eight spirit slots held in Control.spiritManager. One tab
 * strengthens the selected spirit with gold and optional blessing points; the other trains it by
 * spending PlayerManager.player.iJiangHun. Init loads textures and three GUIResource layouts and
 * precomputes slot positions. Action runs each frame to update the cooldown text, the pulsing icon
 * alpha and the hold-to-train preview, while Draw and Window render the IMGUI window and turn most
 * clicks into numbered GUIEvent calls. GUIEvent applies the event filter, focus and sound before
 * acting, and ResetZhuFu recomputes blessing level, cost and bonus from the manager's tables.
 */
using UnityEngine;
using System;

public class SpiritGUI : IGUI
{
    /// <summary>
    /// Holds the window id, position, size, show and focus flags and the event filter; created in
    /// Init and set to null in Close, so Open and SetFoucs need Init to have run first.
    /// </summary>
    private GuiData gdata;
    /// <summary>
    /// Main frame layout: tab toolbar, currency display and close button.
    /// </summary>
    private GUIResource guiRes1;
    /// <summary>
    /// Layout for the spirit list and the training tab (drawn when preTabSelectIndex is 1).
    /// </summary>
    private GUIResource guiRes2;
    /// <summary>
    /// Layout for the strengthen tab (drawn when preTabSelectIndex is 0).
    /// </summary>
    private GUIResource guiRes3;
    /// <summary>
    /// Value returned by the toolbar this frame; index 0 is the strengthen tab and 1 the training
    /// tab, following the order of tabString.
    /// </summary>
    private int tabSelectIndex;
    /// <summary>
    /// Tab whose content is actually drawn; it only follows tabSelectIndex through GUIEvent 8 or
    /// 15, so a filtered or unfocused event keeps the old tab content on screen.
    /// </summary>
    private int preTabSelectIndex;
    private string[] tabString = new string[] { "强化", "修炼" };

    /// <summary>
    /// One icon per quality grade; GetTexturesWithSelectID maps pinzhi 2 to 7 onto these, and any
    /// other value onto huiTexture.
    /// </summary>
    private Texture2D huiTexture,baiTexture,lvTexture,lanTexture,ziTexture,chengTexture,jinTexture;
    /// <summary>
    /// Digit images 0 to 9, used to draw two-digit level numbers on the strengthen tab.
    /// </summary>
    private Texture2D[] numberTextures;
    /// <summary>
    /// Per-spirit icon picked by quality, filled only for spirits whose state is 1; other entries
    /// stay null and are skipped when drawing the list.
    /// </summary>
    private Texture2D[] currentTexture;

    private Texture2D selectCircle;
    private Texture2D lockTexture;

    /// <summary>
    /// Square sizes read from the guiRes2 layout in Init; the slot background and the selection
    /// ring both use the width of rect 51.
    /// </summary>
    private float spiritBG_width;
    private float selectSpirit_width;
    private float spirit_width;
    private float lock_width;

    /// <summary>
    /// Top-left corners of the eight slots, found by subtracting half the size from a layout rect's
    /// x and y, so those coordinates act as slot centres; a centre x of 200 with width 80 gives
    /// 160.
    /// </summary>
    private Vector2[] spiritBG_vectors;
    private Vector2[] selectSpirit_vectors;
    private Vector2[] spirit_vectors;
    private Vector2[] lock_vectors;
    /// <summary>
    /// Label rects for the eight spirit names, taken directly from the layout rather than derived
    /// from the icon centres.
    /// </summary>
    private Rect[] spiritNameRect;

    /// <summary>
    /// Slot index of the last icon clicked; it reaches spiritManager.selectSpirit only when
    /// GUIEvent(9) passes the filter and focus checks.
    /// </summary>
    private int tempSelectSpirit = 0;

    //修炼
    private bool trainBtnState = false;
    /// <summary>
    /// Remembers that a hold took place, so the frame after release sends one training request and
    /// resets the counters.
    /// </summary>
    private bool trainFlag = false;
    /// <summary>
    /// Seconds the train button has been held, multiplied by trainSpeed to get the number of steps.
    /// </summary>
    private float trainTime = 0f;
    private float trainSpeed = 6;
    /// <summary>
    /// Minutes and seconds of the manager's cooldown timer, refreshed in Action while the
    /// strengthen tab is selected.
    /// </summary>
    private int min, sec;
    /// <summary>
    /// Per-step amount; it starts at SpiritManager.JIANGHUN_STEP, grows by one each held frame and
    /// returns to the constant on release.
    /// </summary>
    private int tempStep = SpiritManager.JIANGHUN_STEP;

    //强化
    public bool isStrengthenWithBless = false;
    public int zhufu_dengji = 0;
    public int zhufu = 0;
    public float zhufu_gailv = 0f;
    /// <summary>
    /// Total-order thresholds shown in the description table; the loop that draws it indexes
    /// JiachengShuoming with the same i, so both arrays must keep the same length (15 each).
    /// </summary>
    private string[] PinzhiShuoming = { "3", "4", "8", "12", "16", "20", "24", "28", "32", "36", "40", "44", "48", "52", "56" };
    private string[] JiachengShuoming = { "0.8", "0.9", "1.00", "1.08", "1.17", "1.25", "1.33", "1.42", "1.50", "1.58", "1.67", "1.75", "1.83", "1.92", "2.00" };

    //extra
    private Color[] sampleColors = new Color[] { new Color(100f / 255f, 100f / 255f, 100f / 255f), new Color(1f, 1f, 1f), new Color(160f / 255f, 1f, 0, 1), new Color(40f / 255f, 156f / 255f, 1, 1), new Color(230f / 255f, 70f / 255f, 1, 1), new Color(1, 100 / 255f, 0, 1), new Color(1, 1, 0, 1) };
    /// <summary>
    /// One pulsing alpha per slot, recomputed every frame in Action.
    /// </summary>
    float[] effectAlpha = new float[8] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
    /// <summary>
    /// Tint per spirit, copied from sampleColors by quality; sampleColors has seven entries,
    /// indexed by pinzhi minus one.
    /// </summary>
    private Color[] qualityColors;
    /// <summary>
    /// One material per slot, so each slot keeps its own tint and alpha; the large icon of the
    /// selected spirit reuses the material of its slot.
    /// </summary>
    private Material[] effectMaterials = { new Material(Shader.Find("AnZhuoYi/UI Effect/Alpha Blended")), new Material(Shader.Find("AnZhuoYi/UI Effect/Alpha Blended")), new Material(Shader.Find("AnZhuoYi/UI Effect/Alpha Blended")), new Material(Shader.Find("AnZhuoYi/UI Effect/Alpha Blended")), new Material(Shader.Find("AnZhuoYi/UI Effect/Alpha Blended")), new Material(Shader.Find("AnZhuoYi/UI Effect/Alpha Blended")), new Material(Shader.Find("AnZhuoYi/UI Effect/Alpha Blended")), new Material(Shader.Find("AnZhuoYi/UI Effect/Alpha Blended")) };

    /// <summary>
    /// True while the description panel is open; while it is, slot clicks, the upgrade button and
    /// the train button are ignored, and Action clears it on a click outside rect 15 and rect 81.
    /// </summary>
    private bool isShowDes = false;

    /// <summary>
    /// Loads the static tables only when zhufujishu is empty, so opening the window again does not
    /// reload them.
    /// </summary>
    public SpiritGUI()
    {
        if (Control.spiritManager.zhufujishu.Count == 0)
        {
            Control.spiritManager.LoadStaticInfo();
        }
    }

    /// <summary>
    /// Sizes the per-spirit arrays to spirits.Length before GetTexturesNeedToPaint fills them; the
    /// slot position arrays are fixed at eight, which Window also assumes when it loops over the
    /// spirits.
    /// </summary>
    public void Init()
    {
        currentTexture = new Texture2D[Control.spiritManager.spirits.Length];
        qualityColors = new Color[Control.spiritManager.spirits.Length];

        huiTexture = Resources.Load("UI3/sys1_yuanshen_hui", typeof(Texture2D)) as Texture2D;
        baiTexture = Resources.Load("UI3/sys1_yuanshen_bai", typeof(Texture2D)) as Texture2D;
        lvTexture = Resources.Load("UI3/sys1_yuanshen_lv", typeof(Texture2D)) as Texture2D;
        lanTexture = Resources.Load("UI3/sys1_yuanshen_lan", typeof(Texture2D)) as Texture2D;
        ziTexture = Resources.Load("UI3/sys1_yuanshen_zi", typeof(Texture2D)) as Texture2D;
        chengTexture = Resources.Load("UI3/sys1_yuanshen_cheng", typeof(Texture2D)) as Texture2D;
        jinTexture = Resources.Load("UI3/sys1_yuanshen_jin", typeof(Texture2D)) as Texture2D;

        numberTextures = new Texture2D[10];
        for (int i = 0; i < 10; i++)
        {
            // Builds names ending in 000 through 009 for i from 0 to 9.
            numberTextures[i] = Resources.Load("UI3/number/sys1_num_00" + i, typeof(Texture2D)) as Texture2D;
        }

        selectCircle = Resources.Load("UI3/sys1_tubiao_xuanze", typeof(Texture2D)) as Texture2D;
        lockTexture = Resources.Load("UI3/sys1_zhuangbei_suo", typeof(Texture2D)) as Texture2D;

        // The window frame takes its origin and size from the main layout, truncating the origin
        // to int.
        gdata = new GuiData();
        gdata.id = GUIDef.GUI_SpiritGUI;
        guiRes1 = new GUIResource("SpiritGUI", true);
        gdata.x = (int)guiRes1.ox;
        gdata.y = (int)guiRes1.oy;
        gdata.width = guiRes1.width;
        gdata.height = guiRes1.height;

        guiRes2 = new GUIResource("SpiritXiulianGUI", true);
        guiRes3 = new GUIResource("SpiritQianghuaGUI", true);

        // The numbers are indices into the layout resource's rect and image lists.
        spiritBG_width = guiRes2.rects[51].width;
        selectSpirit_width = guiRes2.rects[51].width;
        spirit_width = guiRes2.rects[69].width;
        lock_width = guiRes2.rects[101].width;

        //list
        spiritBG_vectors = new Vector2[8];
        // Slot i is centred on a fixed layout rect (52, 72, 92, 76, 56, 86, 89, 63 in slot order);
        // the same mapping repeats in all four position arrays, so moving a slot means changing
        // every one of them.
        spiritBG_vectors[0] = new Vector2(guiRes2.rects[52].x - spiritBG_width / 2f, guiRes2.rects[52].y - spiritBG_width / 2f);
        spiritBG_vectors[1] = new Vector2(guiRes2.rects[72].x - spiritBG_width / 2f, guiRes2.rects[72].y - spiritBG_width / 2f);
        spiritBG_vectors[2] = new Vector2(guiRes2.rects[92].x - spiritBG_width / 2f, guiRes2.rects[92].y - spiritBG_width / 2f);
        spiritBG_vectors[3] = new Vector2(guiRes2.rects[76].x - spiritBG_width / 2f, guiRes2.rects[76].y - spiritBG_width / 2f);
        spiritBG_vectors[4] = new Vector2(guiRes2.rects[56].x - spiritBG_width / 2f, guiRes2.rects[56].y - spiritBG_width / 2f);
        spiritBG_vectors[5] = new Vector2(guiRes2.rects[86].x - spiritBG_width / 2f, guiRes2.rects[86].y - spiritBG_width / 2f);
        spiritBG_vectors[6] = new Vector2(guiRes2.rects[89].x - spiritBG_width / 2f, guiRes2.rects[89].y - spiritBG_width / 2f);
        spiritBG_vectors[7] = new Vector2(guiRes2.rects[63].x - spiritBG_width / 2f, guiRes2.rects[63].y - spiritBG_width / 2f);

        selectSpirit_vectors = new Vector2[8];
        selectSpirit_vectors[0] = new Vector2(guiRes2.rects[52].x - selectSpirit_width / 2f, guiRes2.rects[52].y - selectSpirit_width / 2f);
        selectSpirit_vectors[1] = new Vector2(guiRes2.rects[72].x - selectSpirit_width / 2f, guiRes2.rects[72].y - selectSpirit_width / 2f);
        selectSpirit_vectors[2] = new Vector2(guiRes2.rects[92].x - selectSpirit_width / 2f, guiRes2.rects[92].y - selectSpirit_width / 2f);
        selectSpirit_vectors[3] = new Vector2(guiRes2.rects[76].x - selectSpirit_width / 2f, guiRes2.rects[76].y - selectSpirit_width / 2f);
        selectSpirit_vectors[4] = new Vector2(guiRes2.rects[56].x - selectSpirit_width / 2f, guiRes2.rects[56].y - selectSpirit_width / 2f);
        selectSpirit_vectors[5] = new Vector2(guiRes2.rects[86].x - selectSpirit_width / 2f, guiRes2.rects[86].y - selectSpirit_width / 2f);
        selectSpirit_vectors[6] = new Vector2(guiRes2.rects[89].x - selectSpirit_width / 2f, guiRes2.rects[89].y - selectSpirit_width / 2f);
        selectSpirit_vectors[7] = new Vector2(guiRes2.rects[63].x - selectSpirit_width / 2f, guiRes2.rects[63].y - selectSpirit_width / 2f);

        spirit_vectors = new Vector2[8];
        spirit_vectors[0] = new Vector2(guiRes2.rects[52].x - spirit_width / 2f, guiRes2.rects[52].y - spirit_width / 2f);
        spirit_vectors[1] = new Vector2(guiRes2.rects[72].x - spirit_width / 2f, guiRes2.rects[72].y - spirit_width / 2f);
        spirit_vectors[2] = new Vector2(guiRes2.rects[92].x - spirit_width / 2f, guiRes2.rects[92].y - spirit_width / 2f);
        spirit_vectors[3] = new Vector2(guiRes2.rects[76].x - spirit_width / 2f, guiRes2.rects[76].y - spirit_width / 2f);
        spirit_vectors[4] = new Vector2(guiRes2.rects[56].x - spirit_width / 2f, guiRes2.rects[56].y - spirit_width / 2f);
        spirit_vectors[5] = new Vector2(guiRes2.rects[86].x - spirit_width / 2f, guiRes2.rects[86].y - spirit_width / 2f);
        spirit_vectors[6] = new Vector2(guiRes2.rects[89].x - spirit_width / 2f, guiRes2.rects[89].y - spirit_width / 2f);
        spirit_vectors[7] = new Vector2(guiRes2.rects[63].x - spirit_width / 2f, guiRes2.rects[63].y - spirit_width / 2f);

        lock_vectors = new Vector2[8];
        lock_vectors[0] = new Vector2(guiRes2.rects[52].x - lock_width / 2f, guiRes2.rects[52].y - lock_width / 2f);
        lock_vectors[1] = new Vector2(guiRes2.rects[72].x - lock_width / 2f, guiRes2.rects[72].y - lock_width / 2f);
        lock_vectors[2] = new Vector2(guiRes2.rects[92].x - lock_width / 2f, guiRes2.rects[92].y - lock_width / 2f);
        lock_vectors[3] = new Vector2(guiRes2.rects[76].x - lock_width / 2f, guiRes2.rects[76].y - lock_width / 2f);
        lock_vectors[4] = new Vector2(guiRes2.rects[56].x - lock_width / 2f, guiRes2.rects[56].y - lock_width / 2f);
        lock_vectors[5] = new Vector2(guiRes2.rects[86].x - lock_width / 2f, guiRes2.rects[86].y - lock_width / 2f);
        lock_vectors[6] = new Vector2(guiRes2.rects[89].x - lock_width / 2f, guiRes2.rects[89].y - lock_width / 2f);
        lock_vectors[7] = new Vector2(guiRes2.rects[63].x - lock_width / 2f, guiRes2.rects[63].y - lock_width / 2f);

        spiritNameRect = new Rect[8];
        spiritNameRect[0] = guiRes2.rects[16];
        spiritNameRect[1] = guiRes2.rects[30];
        spiritNameRect[2] = guiRes2.rects[41];
        spiritNameRect[3] = guiRes2.rects[75];
        spiritNameRect[4] = guiRes2.rects[84];
        spiritNameRect[5] = guiRes2.rects[83];
        spiritNameRect[6] = guiRes2.rects[40];
        spiritNameRect[7] = guiRes2.rects[17];

        // Refreshes the manager's values for the current selection before the icons and colours
        // are computed.
        Control.spiritManager.ChangeValue(Control.spiritManager.selectSpirit);
        GetTexturesNeedToPaint();
    }

    public void Open()
    {
        // Only marks the window visible; Draw does nothing until this is set.
        gdata.isShow = true;
    }

    public void Close()
    {
        // Clearing gdata first makes Draw skip the window from now on.
        gdata = null;
        if (guiRes1 != null)
        {
            guiRes1.Free();
            guiRes1 = null;
        }
        if (guiRes2 != null)
        {
            guiRes2.Free();
            guiRes2 = null;
        }
        if (guiRes3 != null)
        {
            guiRes3.Free();
            guiRes3 = null;
        }
        tabString = null;

        // These textures came from Resources.Load in Init, so they are released with
        // Resources.UnloadAsset.
        Resources.UnloadAsset(selectCircle);
        selectCircle = null;
        Resources.UnloadAsset(lockTexture);
        lockTexture = null;

        // Entries point at the quality textures unloaded below, so they are only cleared here, not
        // unloaded twice.
        for (int i = 0; i < Control.spiritManager.spirits.Length; i++)
        {
            currentTexture[i] = null;
        }
        currentTexture = null;

        Resources.UnloadAsset(huiTexture);
        huiTexture = null;
        Resources.UnloadAsset(baiTexture);
        baiTexture = null;
        Resources.UnloadAsset(lvTexture);
        lvTexture = null;
        Resources.UnloadAsset(lanTexture);
        lanTexture = null;
        Resources.UnloadAsset(ziTexture);
        ziTexture = null;
        Resources.UnloadAsset(chengTexture);
        chengTexture = null;
        Resources.UnloadAsset(jinTexture);
        jinTexture = null;

        for (int i = 0; i < numberTextures.Length; i++)
        {
            Resources.UnloadAsset(numberTextures[i]);
            numberTextures[i] = null;
        }
        // Materials are dropped here without further calls on them.
        for (int i = 0; i < effectMaterials.Length; i++)
        {
            effectMaterials[i] = null;
        }

        // Resets the manager's working state and clears floating icons and text once the window
        // goes away.
        Control.spiritManager.Reset();
        Graphics.FreeFlyIconAndString();
    }

    /// <summary>
    /// Runs once per frame: cooldown text, icon pulse, icon refresh, hold-to-train preview, then
    /// closing the description on an outside click.
    /// </summary>
    public void Action()
    {
        //cooldown
        if (Control.spiritManager.timer != null && this.tabSelectIndex == 0)
        {
            // Splits the remaining seconds; 125 gives min 2 and sec 5, shown as 02:05.
            min = Control.spiritManager.timer.GetSurplusTime() / 60;
            sec = Control.spiritManager.timer.GetSurplusTime() % 60;
        }

        // effect colors
        for (int i = 0; i < effectAlpha.Length; i++)
        {
            // sin lies in -1..1, so the alpha runs from 0.6 to 1.4, with each slot 0.3 s behind
            // the previous one; for slot 0 at time 0, sin(0) is 0 and the alpha is 1.0.
            effectAlpha[i] = 0.6f + (Mathf.Sin((Time.time + 0.3f * i) * 7f) + 1) * 0.4f;
        }

        // The flag is cleared before recomputing, so each request set by the manager causes one
        // refresh.
        if (Control.spiritManager.updateTextures)
        {
            Control.spiritManager.updateTextures = false;
            GetTexturesNeedToPaint();
        }

        //Train
        if (this.trainBtnState)
        {
            // Marks that a hold happened so the release branch sends the request.
            this.trainFlag = true;
            this.trainTime += Time.deltaTime;
            this.tempStep++;
            // Amount equals ceil(held seconds × trainSpeed) × tempStep, and tempStep also grows
            // every frame, so it rises faster than linearly; after 0.5 s, ceil(3) × a step of 20
            // would give 60.
            int quitity = Mathf.CeilToInt(trainTime * trainSpeed) * tempStep;
            // Never preview more than the player owns.
            if (quitity > PlayerManager.player.iJiangHun)
            {
                quitity = PlayerManager.player.iJiangHun;
            }
            // What is still needed to fill the current order; the cap applies only when this is
            // positive, so a spirit with total 0 or already full is not capped here.
            int tmp = Control.spiritManager.spirits[Control.spiritManager.selectSpirit].total_jianghun - Control.spiritManager.spirits[Control.spiritManager.selectSpirit].current_jianghun;
            if (tmp > 0 && quitity > tmp)
            {
                quitity = tmp;
            }
            // The temp fields are preview values only; the real spirit values stay unchanged until
            // GUIEvent(2) sends the request.
            if (Control.spiritManager.tempCurrentJianghun < Control.spiritManager.tempTotalJianghun)
            {
                Control.spiritManager.tempCurrentJianghun = Control.spiritManager.spirits[Control.spiritManager.selectSpirit].current_jianghun + quitity;
                Control.spiritManager.tempJianghun_total = PlayerManager.player.iJiangHun - quitity;
                Control.spiritManager.tempTrainJianghun = quitity;
            }
        }
        else
        {
            // On the first frame after release, GUIEvent(2) runs before tempTrainJianghun is
            // cleared because it reads that amount for the check and the request.
            if (this.trainFlag)
            {
                this.trainFlag = false;
                this.trainTime = 0f;
                GUIEvent(2);
                Control.spiritManager.tempTrainJianghun = 0;
                tempStep = SpiritManager.JIANGHUN_STEP;
            }
        }

        // A click anywhere except the description panel (rect 15) or its button (rect 81) closes
        // the description.
        if (gdata != null && gdata.isFocus && Control.inputManager.GetMouseButtonDown(0))
        {
            Vector2 pos = Control.inputManager.GetPosition();
            if (!(guiRes2.rects[15].Contains(pos) || guiRes2.rects[81].Contains(pos)))
            {
                isShowDes = false;
            }
        }
    }

    /// <summary>
    /// IMGUI entry point; the window content is drawn in the Window callback with no title and no
    /// style.
    /// </summary>
    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Window, string.Empty, GUIStyle.none);
        }
    }

    private void Window(int windowID)
    {
        // The background is drawn first so every later element appears on top of it.
        Graphics.DrawUIGB(0);

        //头像背景
        GUI.DrawTexture(guiRes2.rects[20], guiRes2.images[20]);

        //列表
        if (Control.spiritManager.spirits != null)
        {
            // Always draws eight slots, indexing spirits directly.
            for (int i = 0; i < 8; i++)
            {
                GUI.DrawTexture(new Rect(spiritBG_vectors[i].x, spiritBG_vectors[i].y, spiritBG_width, spiritBG_width), guiRes2.images[51]);
                // State 1 means the spirit is unlocked: it is drawn with its quality icon and can
                // be selected; any other state shows a lock that opens a tip with the opening
                // level.
                if (Control.spiritManager.spirits[i].state == 1)
                {
                    if (Control.spiritManager.selectSpirit == i)
                    {
                        GUI.DrawTexture(new Rect(selectSpirit_vectors[i].x, selectSpirit_vectors[i].y, selectSpirit_width, selectSpirit_width), selectCircle);
                    }
                    // The tint uses the quality colour with this frame's pulsing alpha.
                    effectMaterials[i].SetColor("_TintColor", new Color(qualityColors[i].r, qualityColors[i].g, qualityColors[i].b, effectAlpha[i]));
                    if (currentTexture[i] != null)
                    {
                        UnityEngine.Graphics.DrawTexture(new Rect(spirit_vectors[i].x, spirit_vectors[i].y, spirit_width, spirit_width), currentTexture[i], effectMaterials[i]);
                    }
                    // An invisible button over the icon makes the slot clickable.
                    if (GUI.Button(new Rect(spirit_vectors[i].x, spirit_vectors[i].y, spirit_width, spirit_width), string.Empty, GUIStyle.none))
                    {
                        if (!this.isShowDes)
                        {
                            this.tempSelectSpirit = i;
                            GUIEvent(9);
                        }
                    }
                }
                else
                {
                    GUI.DrawTexture(new Rect(lock_vectors[i].x, lock_vectors[i].y, lock_width, lock_width), lockTexture);
                    if (GUI.Button(new Rect(lock_vectors[i].x, lock_vectors[i].y, lock_width, lock_width), string.Empty, GUIStyle.none))
                    {
                        if (!this.isShowDes)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, Control.spiritManager.spirits[i].kaifang_dengji + "级开放！"));
                        }
                    }
                }
                GUI.Label(spiritNameRect[i], Control.spiritManager.spirits[i].name, CommonText.str18middleStyles[2]);
            }

            GUI.DrawTexture(guiRes2.rects[18], guiRes2.images[18]);
            GUI.Label(guiRes2.rects[2], "加成倍率：", CommonText.str18leftStyles[14]);
            // N2 format keeps two decimals, so 1.5 shows as X1.50.
            GUI.Label(guiRes2.rects[3], "<color=lime>X" + string.Format("{0:N2}", Control.spiritManager.jiacheng) + "</color>", CommonText.str18rightStyles[2]);

            GUI.DrawTexture(guiRes2.rects[24], guiRes2.images[18]);
            GUI.Label(guiRes2.rects[25], "战力：", CommonText.str18leftStyles[14]);
            GUI.Label(guiRes2.rects[26], "<color=lime>+" + Control.spiritManager.force + "</color>", CommonText.str18middleStyles[2]);

            //修炼
            if (this.preTabSelectIndex == 1)
            {
                //背景
                GUI.DrawTexture(guiRes2.rects[64], guiRes2.images[64]);
                // Training tab: name, large icon centred on rect 93, order text, totals and the
                // remaining preview amount.
                GUI.Label(guiRes2.rects[28], Control.spiritManager.spirits[Control.spiritManager.selectSpirit].name, CommonText.str18middleStyles[2]);
                UnityEngine.Graphics.DrawTexture(new Rect(guiRes2.rects[93].x - spirit_width / 2, guiRes2.rects[93].y - spirit_width / 2, spirit_width, spirit_width), currentTexture[Control.spiritManager.selectSpirit], effectMaterials[Control.spiritManager.selectSpirit]);
                GUI.DrawTexture(guiRes2.rects[27], guiRes2.images[27]);
                //元神阶数
                GUI.Label(guiRes2.rects[109], Control.spiritManager.jieshu, CommonText.str22middleStyles[3]);
                GUI.Label(guiRes2.rects[59], "总阶数：", CommonText.str16leftStyles[14]);
                GUI.Label(guiRes2.rects[60], Control.spiritManager.totalPinzhi.ToString(), CommonText.str16leftStyles[2]);
                GUI.Label(guiRes2.rects[65], "剩余将魂：", CommonText.str16leftStyles[14]);
                GUI.Label(guiRes2.rects[66], Control.spiritManager.tempJianghun_total.ToString(), CommonText.str16leftStyles[2]);
                //提交按钮
                if (GUI.Button(guiRes2.rects[21], "获取将魂", CommonStyle.buttonStyle2))
                {
                    // Leaving Window right after opening another GUI skips drawing the rest of
                    // this window for the frame.
                    GUIEvent(13);
                    return;
                }
                //修炼进度
                GUI.DrawTexture(guiRes2.rects[110], guiRes2.images[110]);
                GUI.DrawTexture(guiRes2.rects[55], guiRes2.images[55]);
                // Fill ratio from the preview values; 30 of 120 gives 0.25, so the group clips the
                // bar to a quarter of rect 57's width.
                float jinduPercent = (float)Control.spiritManager.tempCurrentJianghun / (float)Control.spiritManager.tempTotalJianghun;
                GUI.BeginGroup(new Rect(guiRes2.rects[57].x, guiRes2.rects[57].y, guiRes2.rects[57].width * jinduPercent, guiRes2.rects[57].height));
                // The bar is drawn at full width inside the narrower group, so it is cut off
                // rather than stretched.
                GUI.DrawTexture(new Rect(0, 0, guiRes2.rects[57].width, guiRes2.rects[57].height), guiRes2.images[57]);
                GUI.EndGroup();

                //修炼按钮
                if (Control.spiritManager.spirits[Control.spiritManager.selectSpirit].total_jianghun == 0)
                {
                    GUI.Button(guiRes2.rects[45], "修炼", CommonStyle.buttonGrayStyle2);
                }
                else if (Control.spiritManager.spirits[Control.spiritManager.selectSpirit].current_jianghun >= Control.spiritManager.spirits[Control.spiritManager.selectSpirit].total_jianghun)
                {
                    if (GUI.Button(guiRes2.rects[45], "升级", CommonStyle.buttonStyle2))
                    {
                        if (!this.isShowDes)
                        {
                            GUIEvent(7);
                        }
                    }
                }
                else
                {
                    if (Control.spiritManager.isTrainBtnEnable && !this.isShowDes)
                    {
                        // RepeatButton returns true on every frame it is held, and Action reads
                        // the stored value; it is only assigned when this enabled branch is drawn.
                        this.trainBtnState = GUI.RepeatButton(guiRes2.rects[45], "修炼", CommonStyle.buttonStyle2);
                    }
                    else
                    {
                        GUI.Button(guiRes2.rects[45], "修炼", CommonStyle.buttonGrayStyle2);
                    }
                    GUI.Label(guiRes2.rects[23], "长按可连续修炼", CommonText.str18rightStyles[9]);
                }

                //几阶显示
                if (Control.spiritManager.spirits[Control.spiritManager.selectSpirit].total_jianghun == 0)
                {
                    // A total of 0 is treated as the top order, in place of a current/total count.
                    GUI.Label(guiRes2.rects[58], "已达最高阶！", CommonText.str18middleStyles[2]);
                }
                else
                {
                    // Shows the preview count over the total, with the total part coloured yellow.
                    GUI.Label(guiRes2.rects[58], Control.spiritManager.tempCurrentJianghun + "<color=yellow>/" + Control.spiritManager.tempTotalJianghun + "</color>", CommonText.str18middleStyles[2]);
                }

                GUI.DrawTexture(guiRes2.rects[116], guiRes2.images[110]);
                GUI.Label(guiRes2.rects[79], "元神总阶数加强强化属性", CommonText.str18leftStyles[14]);
                // Holding the button keeps setting isShowDes; Action leaves rect 81 out of its
                // outside-click test so this press does not close the panel at once.
                if (GUI.RepeatButton(guiRes2.rects[81], "元神说明", CommonStyle.buttonStyle2))
                {
                    GUIEvent(12);
                }

                if (isShowDes)
                {
                    GUI.DrawTexture(guiRes2.rects[5], guiRes2.images[5]);
                    GUI.DrawTexture(guiRes2.rects[111], guiRes2.images[111]);
                    GUI.DrawTexture(guiRes2.rects[112], guiRes2.images[112]);
                    GUI.DrawTexture(guiRes2.rects[113], guiRes2.images[113]);
                    GUI.DrawTexture(guiRes2.rects[14], guiRes2.images[4]);
                    GUI.DrawTexture(guiRes2.rects[114], guiRes2.images[114]);
                    GUI.DrawTexture(guiRes2.rects[115], guiRes2.images[115]);
                    GUI.DrawTexture(guiRes2.rects[4], guiRes2.images[4]);
                    GUI.DrawTexture(guiRes2.rects[117], guiRes2.images[117]);
                    GUI.DrawTexture(guiRes2.rects[118], guiRes2.images[118]);
                    GUI.Label(guiRes2.rects[13], "说明：", CommonText.str22leftStyles[13]);
                    GUI.Label(guiRes2.rects[120], "1、元神有<color=lime>8</color>个，分别对应角色的<color=lime>8</color>个属性；", CommonText.str18leftStyles[2]);
                    GUI.Label(guiRes2.rects[7], "2、每个元神对应<color=lime>7</color>个等阶，升阶可以增大加成倍率<color=red>（参照右表）</color>，", CommonText.str18leftStyles[2]);
                    GUI.Label(guiRes2.rects[8], "修炼升阶消耗<color=yellow>将魂</color>；", CommonText.str18leftStyles[2]);
                    GUI.Label(guiRes2.rects[9], "3、每一个等阶有<color=lime>12</color>个强化等级，强化可以增加额外属性值，", CommonText.str18leftStyles[2]);
                    GUI.Label(guiRes2.rects[10], "4、<color=lime>VIP5</color>以上玩家强化时不累加冷却时间；", CommonText.str18leftStyles[2]);
                    GUI.Label(guiRes2.rects[11], "5、总阶数达到<color=lime>24</color>、<color=lightblue>32</color>、<color=purple>40</color>、<color=orange>48</color>、<color=#ffff00>56</color>，将获得不同的酷炫元神球", CommonText.str18leftStyles[2]);
                    GUI.Label(guiRes2.rects[19], "跟随效果。", CommonText.str18leftStyles[2]);
                    GUI.Label(guiRes2.rects[12], "强化消耗金币，可用<color=lime>祝福</color>提升强化概率；", CommonText.str18leftStyles[2]);
                    GUI.Label(guiRes2.rects[119], "总阶数", CommonText.str14middleStyles[3]);
                    GUI.Label(guiRes2.rects[6], "倍率", CommonText.str14middleStyles[3]);
                    // Table rows are stacked under each header, offset by its height times (i +
                    // 1); row 0 sits one header height below.
                    for (int i = 0; i < PinzhiShuoming.Length; i++)
                    {
                        GUI.Label(new Rect(guiRes2.rects[119].x, guiRes2.rects[119].y + guiRes2.rects[119].height * (i + 1), guiRes2.rects[119].width, guiRes2.rects[119].height), PinzhiShuoming[i], CommonText.str14middleStyles[0]);
                        GUI.Label(new Rect(guiRes2.rects[6].x, guiRes2.rects[6].y + guiRes2.rects[6].height * (i + 1), guiRes2.rects[6].width, guiRes2.rects[6].height), JiachengShuoming[i], CommonText.str14middleStyles[0]);
                    }
                }
            }

            //强化
            else if (this.preTabSelectIndex == 0)
            {
                // Strengthen tab: icon, level digits, the spirit's bonus value, currency rows,
                // blessing controls, success chance and cooldown.
                GUI.DrawTexture(guiRes3.rects[64], guiRes3.images[64]);
                GUI.Label(guiRes3.rects[28], Control.spiritManager.spirits[Control.spiritManager.selectSpirit].name, CommonText.str18middleStyles[2]);
                if (currentTexture[Control.spiritManager.selectSpirit] != null)
                {
                    UnityEngine.Graphics.DrawTexture(new Rect(guiRes3.rects[93].x - spirit_width / 2, guiRes3.rects[93].y - spirit_width / 2, spirit_width, spirit_width), currentTexture[Control.spiritManager.selectSpirit], effectMaterials[Control.spiritManager.selectSpirit]);
                }
                // Levels are drawn as two digits by dividing and taking the remainder by 10; 7
                // shows as 0 and 7, 12 as 1 and 2, so only 0 to 99 fit.
                GUI.DrawTexture(guiRes3.rects[103], numberTextures[Control.spiritManager.currentLevel / 10]);
                GUI.DrawTexture(guiRes3.rects[104], numberTextures[Control.spiritManager.currentLevel % 10]);
                GUI.DrawTexture(guiRes3.rects[105], guiRes3.images[105]);
                GUI.DrawTexture(guiRes3.rects[106], numberTextures[Control.spiritManager.totalLevel / 10]);
                GUI.DrawTexture(guiRes3.rects[107], numberTextures[Control.spiritManager.totalLevel % 10]);
                GUI.DrawTexture(guiRes3.rects[27], guiRes3.images[27]);

                GUI.Label(guiRes3.rects[59], Control.spiritManager.spirits[Control.spiritManager.selectSpirit].name + "加成:", CommonText.str18leftStyles[14]);
                GUI.Label(guiRes3.rects[60], Control.spiritManager.spirits[Control.spiritManager.selectSpirit].property_value.ToString(), CommonText.str18leftStyles[2]);

                GUI.DrawTexture(guiRes3.rects[40], guiRes3.images[40]);
                GUI.Label(guiRes3.rects[55], "黄金", CommonText.str18rightStyles[0]);
                GUI.DrawTexture(guiRes3.rects[57], guiRes3.images[40]);
                GUI.Label(guiRes3.rects[109], "祝福", CommonText.str18rightStyles[0]);
                //获取祝福按钮
                if (GUI.Button(guiRes3.rects[6], "获取祝福", CommonStyle.buttonStyle2))
                {
                    GUIEvent(14);
                    return;
                }

                //强化概率
                GUI.DrawTexture(guiRes3.rects[110], guiRes3.images[110]);
                // Success chance as a fraction where 1 means 100 percent: base chance plus the
                // blessing bonus.
                float gailv = Control.spiritManager.spirits[Control.spiritManager.selectSpirit].qianghua_gailv + zhufu_gailv;
                // With blessing on, a button over rect 40 turns it off (event 10) and the cost
                // rows and plus/minus buttons appear; with it off, a button over rect 57 turns it
                // on (event 11).
                if (this.isStrengthenWithBless)
                {
                    GUI.DrawTexture(guiRes3.rects[46], guiRes3.images[108]);
                    if (GUI.Button(guiRes3.rects[40], string.Empty, GUIStyle.none))
                    {
                        GUIEvent(10);
                    }
                    GUI.DrawTexture(guiRes3.rects[108], guiRes3.images[46]);
                    GUI.Label(guiRes3.rects[79], "花费黄金：", CommonText.str18leftStyles[14]);
                    // Style 9 is used when the gold cost exceeds what the player has, style 2
                    // otherwise; the blessing cost below follows the same rule.
                    if (Control.spiritManager.spirits[Control.spiritManager.selectSpirit].qianghua_jinbi > PlayerManager.player.iGold)
                    {
                        GUI.Label(guiRes3.rects[80], Control.spiritManager.spirits[Control.spiritManager.selectSpirit].qianghua_jinbi.ToString(), CommonText.str18leftStyles[9]);
                    }
                    else
                    {
                        GUI.Label(guiRes3.rects[80], Control.spiritManager.spirits[Control.spiritManager.selectSpirit].qianghua_jinbi.ToString(), CommonText.str18leftStyles[2]);
                    }
                    GUI.Label(guiRes3.rects[111], "花费祝福：", CommonText.str18leftStyles[14]);
                    if (zhufu > PlayerManager.player.iZhuFu)
                    {
                        GUI.Label(guiRes3.rects[112], zhufu.ToString(), CommonText.str18leftStyles[9]);
                    }
                    else
                    {
                        GUI.Label(guiRes3.rects[112], zhufu.ToString(), CommonText.str18leftStyles[2]);
                    }
                    //减少祝福
                    if (zhufu_dengji <= 0)
                    {
                        // At level 0 the minus button is drawn in its gray style and does nothing.
                        GUI.Button(guiRes3.rects[113], string.Empty, CommonStyle.reduceButtonGrayStyle2);
                    }
                    else
                    {
                        if (GUI.Button(guiRes3.rects[113], string.Empty, CommonStyle.reduceButtonStyle2))
                        {
                            GUIEvent(3);
                        }
                    }
                    //增加祝福
                    if (zhufu_dengji >= 7 || gailv >= 1f)
                    {
                        // Adding is blocked at level 7 or once the chance has reached 100 percent;
                        // clicking the gray button only switches off an active guide.
                        if (GUI.Button(guiRes3.rects[114], string.Empty, CommonStyle.addButtonGrayStyle2))
                        {
                            if (Control.guideManager.GetState())
                            {
                                Control.guideManager.Disable();
                            }
                        }
                    }
                    else
                    {
                        if (GUI.Button(guiRes3.rects[114], string.Empty, CommonStyle.addButtonStyle2))
                        {
                            GUIEvent(4);
                        }
                    }
                }
                else
                {
                    GUI.DrawTexture(guiRes3.rects[46], guiRes3.images[46]);
                    GUI.DrawTexture(guiRes3.rects[108], guiRes3.images[108]);
                    if (GUI.Button(guiRes3.rects[57], string.Empty, GUIStyle.none))
                    {
                        GUIEvent(11);
                    }
                    GUI.Label(guiRes3.rects[2], "花费黄金：", CommonText.str18leftStyles[14]);
                    if (Control.spiritManager.spirits[Control.spiritManager.selectSpirit].qianghua_jinbi > PlayerManager.player.iGold)
                    {
                        GUI.Label(guiRes3.rects[3], Control.spiritManager.spirits[Control.spiritManager.selectSpirit].qianghua_jinbi.ToString(), CommonText.str18leftStyles[9]);
                    }
                    else
                    {
                        GUI.Label(guiRes3.rects[3], Control.spiritManager.spirits[Control.spiritManager.selectSpirit].qianghua_jinbi.ToString(), CommonText.str18leftStyles[2]);
                    }
                }
                GUI.DrawTexture(guiRes3.rects[115], guiRes3.images[115]);
                // Clamped for display only; 0.85 + 0.2 = 1.05 shows as 100%.
                if (gailv > 1)
                {
                    gailv = 1;
                }
                if (gailv == 1f)
                {
                    // The f0 format rounds to a whole percent, so 0.456 shows as 46%; style 3 is
                    // used at exactly 100 percent and style 9 below it.
                    GUI.Label(guiRes3.rects[115], string.Format("{0:f0}", gailv * 100) + "%", CommonText.str18leftStyles[3]);
                }
                else
                {
                    GUI.Label(guiRes3.rects[115], string.Format("{0:f0}", gailv * 100) + "%", CommonText.str18leftStyles[9]);
                }

                GUI.DrawTexture(guiRes3.rects[116], guiRes3.images[110]);
                GUI.Label(guiRes3.rects[58], "冷却时间：", CommonText.str18leftStyles[14]);
                // cool_down_lock 0 keeps the strengthen button (event 5); any other value shows
                // the countdown in style 9 and offers the reset button (event 6) in its place.
                if (Control.spiritManager.cool_down_lock == 0)
                {
                    // A cooldown time of 0 shows 00:00; otherwise the minutes and seconds from
                    // Action are shown.
                    if (Control.spiritManager.cool_down_time == 0)
                    {
                        GUI.Label(guiRes3.rects[67], "00:00", CommonText.str18leftStyles[2]);
                    }
                    else
                    {
                        GUI.Label(guiRes3.rects[67], string.Format("{0:00}", min) + ":" + string.Format("{0:00}", sec), CommonText.str18leftStyles[2]);
                    }
                    if (Control.spiritManager.isStrengthBtnEnable)
                    {
                        if (GUI.Button(guiRes3.rects[81], "强化", CommonStyle.buttonStyle2))
                        {
                            GUIEvent(5);
                        }
                    }
                    else
                    {
                        GUI.Button(guiRes3.rects[81], "强化", CommonStyle.buttonGrayStyle2);
                    }
                }
                else
                {
                    GUI.Label(guiRes3.rects[67], string.Format("{0:00}", min) + ":" + string.Format("{0:00}", sec), CommonText.str18leftStyles[9]);
                    if (Control.spiritManager.isStrengthBtnEnable)
                    {
                        if (GUI.Button(guiRes3.rects[81], "重置", CommonStyle.buttonStyle2))
                        {
                            GUIEvent(6);
                        }
                    }
                    else
                    {
                        GUI.Button(guiRes3.rects[81], "重置", CommonStyle.buttonGrayStyle2);
                    }
                }
            }
        }

        //关闭
        Graphics.DrawUIGBElement(0, gdata.width, gdata.height);
        //飘字
        Graphics.DrawFlyString();

        //标签
        this.tabSelectIndex = GUI.Toolbar(guiRes1.rects[84], this.tabSelectIndex, tabString, CommonStyle.selectionGridStyle2);
        // Going from strengthen to training raises event 8 and any other change raises 15; both
        // copy the index, but the separate ids let a guide's event filter allow one switch and
        // block the other.
        if (this.tabSelectIndex != this.preTabSelectIndex)
        {
            if (this.tabSelectIndex == 1 && this.preTabSelectIndex == 0)
            {
                GUIEvent(8);
            }
            else
            {
                GUIEvent(15);
            }
        }

        // Gold and blessing totals are drawn on the main frame, so they show on both tabs.
        GUI.DrawTexture(guiRes1.rects[3], guiRes1.images[3]);
        GUI.Label(guiRes1.rects[11], PlayerManager.player.iGold.ToString(), CommonText.str18rightStyles[2]);
        GUI.Label(guiRes1.rects[79], "黄金：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes1.rects[2], guiRes1.images[3]);
        GUI.Label(guiRes1.rects[6], PlayerManager.player.iZhuFu.ToString(), CommonText.str18rightStyles[2]);
        GUI.Label(guiRes1.rects[10], "祝福：", CommonText.str18leftStyles[14]);

        // Returning right after the close event ends drawing for this frame, once CloseGUI has
        // run.
        if (GUI.Button(guiRes1.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(1);
            return;
        }
    }

    #region 强化
    /// <summary>
    /// 重置祝福
    /// </summary>
    /// <param name="flag">1：开关；2：+1  3：-1   4：重置</param>
    public void ResetZhuFu(int flag)
    {
        // Flag 1 is used after a new spirit is selected: it fits the current blessing level to the
        // new spirit's base chance and level.
        if (flag == 1)
        {
            // With the base chance already at 100 percent or no blessing level, blessing is
            // switched off and cleared through flag 4.
            if (Control.spiritManager.spirits[Control.spiritManager.selectSpirit].qianghua_gailv >= 1f || this.zhufu_dengji == 0)
            {
                isStrengthenWithBless = false;
                ResetZhuFu(4);
            }
            else
            {
                int zhufu_dengji_temp = -1;
                // Finds the lowest level up to the current one that brings the chance to 100
                // percent; zhufujishu keys are level × 100 + spirit level, so level 3 on a level-5
                // spirit reads key 305.
                for (int i = 1; i <= this.zhufu_dengji; i++)
                {
                    if (Control.spiritManager.spirits[Control.spiritManager.selectSpirit].qianghua_gailv + Control.spiritManager.zhufujishu[i * 100 + Control.spiritManager.spirits[Control.spiritManager.selectSpirit].level].gailv >= 1f)
                    {
                        zhufu_dengji_temp = i;
                        break;
                    }
                }
                // If no lower level reaches 100 percent, the current level is kept and its cost
                // and bonus are recomputed for the new spirit; otherwise the level drops to the
                // level found.
                if (zhufu_dengji_temp == -1 || zhufu_dengji_temp > this.zhufu_dengji)
                {
                    // Cost is floor(ji_shu × zhufuxishu[qianghua_pinzhi]); a ji_shu of 10 with a
                    // factor of 1.5 gives 15 points.
                    float zhufu_temp = Control.spiritManager.zhufujishu[this.zhufu_dengji * 100 + Control.spiritManager.spirits[Control.spiritManager.selectSpirit].level].ji_shu * Control.spiritManager.zhufuxishu[Control.spiritManager.spirits[Control.spiritManager.selectSpirit].qianghua_pinzhi];
                    this.zhufu_gailv = Control.spiritManager.zhufujishu[this.zhufu_dengji * 100 + Control.spiritManager.spirits[Control.spiritManager.selectSpirit].level].gailv;
                    this.zhufu = (int)Mathf.Floor(zhufu_temp);
                }
                else
                {
                    float zhufu_temp = Control.spiritManager.zhufujishu[zhufu_dengji_temp * 100 + Control.spiritManager.spirits[Control.spiritManager.selectSpirit].level].ji_shu * Control.spiritManager.zhufuxishu[Control.spiritManager.spirits[Control.spiritManager.selectSpirit].qianghua_pinzhi];
                    this.zhufu_dengji = zhufu_dengji_temp;
                    this.zhufu_gailv = Control.spiritManager.zhufujishu[zhufu_dengji_temp * 100 + Control.spiritManager.spirits[Control.spiritManager.selectSpirit].level].gailv;
                    this.zhufu = (int)Mathf.Floor(zhufu_temp);
                }
            }
        }
        else
        {
            // Flags 2, 3 and 4 add one, subtract one or reset, then clamp to 7; a result below 0
            // matches neither branch below, so all fields keep their old values.
            int dengji_temp = this.zhufu_dengji;
            if (flag == 2)
            {
                dengji_temp++;
            }
            else if (flag == 3)
            {
                dengji_temp--;
            }
            else if (flag == 4)
            {
                dengji_temp = 0;
            }
            if (dengji_temp > 7)
            {
                dengji_temp = 7;
            }
            if (dengji_temp > 0)
            {
                float zhufu_temp = Control.spiritManager.zhufujishu[dengji_temp * 100 + Control.spiritManager.spirits[Control.spiritManager.selectSpirit].level].ji_shu * Control.spiritManager.zhufuxishu[Control.spiritManager.spirits[Control.spiritManager.selectSpirit].qianghua_pinzhi];
                this.zhufu_dengji = dengji_temp;
                this.zhufu_gailv = Control.spiritManager.zhufujishu[dengji_temp * 100 + Control.spiritManager.spirits[Control.spiritManager.selectSpirit].level].gailv;
                this.zhufu = (int)Mathf.Floor(zhufu_temp);
            }
            else if (dengji_temp == 0)
            {
                this.zhufu_dengji = dengji_temp;
                this.zhufu_gailv = 0;
                this.zhufu = 0;
            }
        }
    }
    #endregion

    #region 接口
    /// <summary>
    /// Quality 7 down to 2 pick the matching texture; quality 1 or any other value falls back to
    /// huiTexture.
    /// </summary>
    public Texture2D GetTexturesWithSelectID(int selectSpirit)
    {
        Texture2D tmpTexture = this.huiTexture;
        switch (Control.spiritManager.spirits[selectSpirit].pinzhi)
        {
            case 7:
                tmpTexture = jinTexture;
                break;
            case 6:
                tmpTexture = chengTexture;
                break;
            case 5:
                tmpTexture = ziTexture;
                break;
            case 4:
                tmpTexture = lanTexture;
                break;
            case 3:
                tmpTexture = lvTexture;
                break;
            case 2:
                tmpTexture = baiTexture;
                break;
        }
        return tmpTexture;
    }
    /// <summary>
    /// Quality 1 to 7 maps to indices 0 to 6 of sampleColors.
    /// </summary>
    public Color GetColorWithSelectID(int selectSpirit)
    {
        return sampleColors[Control.spiritManager.spirits[selectSpirit].pinzhi - 1];
    }
    /// <summary>
    /// Only unlocked spirits get a fresh icon and colour; locked spirits keep whatever the arrays
    /// already hold.
    /// </summary>
    private void GetTexturesNeedToPaint()
    {
        for (int i = 0; i < Control.spiritManager.spirits.Length; i++)
        {
            if (Control.spiritManager.spirits[i].state == 1)
            {
                currentTexture[i] = GetTexturesWithSelectID(i);
                qualityColors[i] = GetColorWithSelectID(i);
            }
        }
    }
    #endregion

    #region 引导相关
    #region 引导 按钮判断状态
    public int CurrentClickButton() 
    {
        return 0; 
    }
    #endregion
    #region 引导 Hint框接口
    public void DrawHintBox(Rect targetposition, bool showme, HintType type) { }
    #endregion
    #endregion

    #region GUI通用方法
    public GuiData GetGUIData()
    {
        return gdata;
    }

    /// <summary>
    /// Upgrade (7) switches off an active guide even when the event is later filtered out; a
    /// filterEvent of -1 allows every event.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        if (eventType == 7 && Control.guideManager.GetState()) //引导升级的期间关闭引导，交给引导管理器统一调度
        {
            Control.guideManager.Disable();
        }

        if (gdata.filterEvent != -1 && gdata.filterEvent != eventType)
        {
            return;
        }

        // The status type is recorded before the focus check, so it changes even when an unfocused
        // window ignores the event.
        Control.guiManager.currentGUIStatusType = eventType;
        //焦点
        if (!gdata.isFocus)
        {
            return;
        }
        // The click sound plays only for events that pass both the filter and the focus check.
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        //事件处理
        switch (eventType)
        {
            //关闭界面
            case 1:
                Control.guiManager.CloseGUI();
                break;
            // Training is requested only when the player's amount is nonzero and at least both the
            // previewed amount and one base step; otherwise a tip is shown.
            case 2:
                //检查将魂是否足够
                if (PlayerManager.player.iJiangHun == 0 || PlayerManager.player.iJiangHun < Control.spiritManager.tempTrainJianghun || PlayerManager.player.iJiangHun < SpiritManager.JIANGHUN_STEP)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "将魂不足！"));
                }
                else
                {
                    Control.spiritManager.Training(true, Control.spiritManager.spirits[Control.spiritManager.selectSpirit].id, Control.spiritManager.tempTrainJianghun);
                }
                break;

            //减少祝福
            case 3:
                // Callers guard the bounds as well, so ResetZhuFu receives only steps that stay
                // within 0 to 7.
                if (this.zhufu_dengji > 0)
                {
                    ResetZhuFu(3);
                }
                break;

            //增加祝福
            case 4:
                if (this.zhufu_dengji < 7)
                {
                    ResetZhuFu(2);
                }
                break;

            //强化
            case 5:
                //检测祝福
                if (this.zhufu > PlayerManager.player.iZhuFu)
                {
                    // Blessing points are checked before gold, so a single tip appears even when
                    // both are short.
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "祝福值不足！"));
                }

                //检测金币
                else if (Control.spiritManager.spirits[Control.spiritManager.selectSpirit].qianghua_jinbi > PlayerManager.player.iGold)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "金币不足！"));
                }
                else
                {
                    // Sends the current blessing level; when blessing is off it has been reset to
                    // 0 by event 10.
                    Control.spiritManager.Strengthen(true, Control.spiritManager.spirits[Control.spiritManager.selectSpirit].id, zhufu_dengji);
                }
                break;

            //立即冷却
            case 6:

                // The two currencies are added together and compared with the manager's price; the
                // confirmation dialog with CoolDownQuestion handles the payment.
                if ((PlayerManager.player.iIngot + PlayerManager.player.iYinPiao) >= Control.spiritManager.yuanbao)
                {
                    Control.guiManager.OpenGUI(new QuestionGUI(string.Format("快速冷却将花费{0}银元宝！如不足，扣除相应金元宝。", Control.spiritManager.yuanbao), new CoolDownQuestion()));
                }
                else
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "元宝不足！"));
                }
                break;

            //升级
            case 7:
                // Upgrades the selected spirit by its id; the training button switches to this
                // once current reaches total.
                Control.spiritManager.LevelUp(true, Control.spiritManager.spirits[Control.spiritManager.selectSpirit].id);
                break;

            //切换到修炼页
            case 8:
                // Makes the training tab the drawn tab.
                this.preTabSelectIndex = this.tabSelectIndex;
                break;
            //选择元神
            case 9:
                // The order matters: the selection is stored first, the manager refreshes values,
                // level and training amounts, and only then does ResetZhuFu(1) read the new
                // spirit's level and chance.
                Control.spiritManager.selectSpirit = this.tempSelectSpirit;
                Control.spiritManager.ChangeValue(Control.spiritManager.selectSpirit);
                Control.spiritManager.UpdateLevel();
                Control.spiritManager.UpdateJianghun();
                ResetZhuFu(1);
                break;
            //祝福开关
            case 10:
                // Switching blessing off also returns level, cost and bonus to 0.
                this.isStrengthenWithBless = false;
                ResetZhuFu(4);
                break;
            case 11:
                this.isStrengthenWithBless = true;
                break;
            case 12:
                // Opens the description panel; Action closes it again on a click outside it.
                this.isShowDes = true;
                break;
            case 13:
                Control.guiManager.OpenGUI(new ChallengeGUI());
                break;
            case 14:
                Control.guiManager.OpenGUI(new BlessGUI());
                break;
            case 15:
                // Any tab change other than strengthen to training lands here and makes the chosen
                // tab the drawn one.
                this.preTabSelectIndex = this.tabSelectIndex;
                break;
        }
    }

    /// <summary>
    /// Focus gates both GUIEvent handling and the outside-click check in Action.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }
    #endregion
}
