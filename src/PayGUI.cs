/*
 * Draws a payment window with three tabs, one for each payment route, and turns button clicks into
 * payment requests. Init must run before Open or Draw. It builds the window data, loads the main
 * layout and one layout per tab, and loads the button textures that Close later unloads. On each
 * GUI pass Draw lays out the window through Window, which draws the tab that is selected. Clicks
 * go through GUIEvent, which hands payments to Control.payManager with the tab index as the
 * payment type, and which opens other windows for cancelling and for choosing a card value.
 */
using UnityEngine;

public class PayGUI : IGUI
{
    /// <summary>
    /// Layout of the outer window. guiRes1 to guiRes3 hold the layouts of the three tabs, and each
    /// is read by index from its rects and images.
    /// </summary>
    private GUIResource guiRes;
    private GUIResource guiRes1;
    private GUIResource guiRes2;
    private GUIResource guiRes3;
    private GuiData gdata;

    private GUIStyle returnButtonStyle;
    private GUIStyle tabButtonStyle;
    private GUIStyle payButtonStyle;
    private GUIStyle cardAmountStyle;

    private Texture2D tabButtonUpImage;
    private Texture2D tabButtonDownImage;

    /// <summary>
    /// Index of the selected tab, 0 to 2 in strTitles order. GUIEvent passes it to
    /// PayManager.HandlerPay as the payment type, so the order must match PAYTYPE_ALIPAY,
    /// PAYTYPE_UNIONPAY and PAYTYPE_SHENZHOUPAY.
    /// </summary>
    private int tabSelect;

    private string[] strTitles = { "支付宝", "银联卡", "充值卡" };

    /// <summary>
    /// Amount in whole units. It is shown as it is when fixed; otherwise GUIEvent overwrites it
    /// from strPayAmount when paying.
    /// </summary>
    public int payAmount = 0;
    private string itemName = "金元宝"; //物品名字
    private string userID; //玩家ID

    /// <summary>
    /// Typed on the card tab. Both values are passed to HandlerPay from every tab, and they stay
    /// empty unless the card tab was edited.
    /// </summary>
    private string cardNumber = string.Empty;
    private string cardPassword = string.Empty;

    /// <summary>
    /// False when the caller passes an amount below 1. In that case the first two tabs show an
    /// editable field bound to strPayAmount instead of payAmount.
    /// </summary>
    private bool isFixedAmount = true;
    private string strPayAmount = "10";
    /// <summary>
    /// Card value shown on the card tab, and parsed into payAmount when paying from it. It is
    /// public so code outside this class can set it; the value picker opened by event 3 receives
    /// this instance.
    /// </summary>
    public string cardAmountString = "10";

    /// <summary>
    /// For example, an amount of 0 makes isFixedAmount false, so the user starts with "10" in an
    /// editable field. An amount of 30 shows a fixed 30.
    /// </summary>
    public PayGUI(int itemNumber, int amount, string userid)
    {
        payAmount = amount;
        userID = userid;
        if (amount < 1)
        {
            isFixedAmount = false; //自己去输入充值金额
        }
    }

    /// <summary>
    /// Must run before Open, since Open and Draw read gdata. The window takes its size and origin
    /// from the "PayGUI" layout, and the three tab layouts are loaded here too, so all are ready
    /// before the first Draw.
    /// </summary>
    public void Init()
    {
        gdata = new GuiData();
        gdata.id = GUIDef.GUI_PayGUI;
        guiRes = new GUIResource("PayGUI", true, -1, -1);

        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;

        OpenSubPayGUI();

        tabButtonUpImage = (Texture2D)Resources.Load("UI3/left_s_bg_up", typeof(Texture2D));
        tabButtonDownImage = (Texture2D)Resources.Load("UI3/left_s_bg_down", typeof(Texture2D));

        returnButtonStyle = new GUIStyle();
        returnButtonStyle.normal.textColor = (Color)CommonText.textColors[2];
        returnButtonStyle.normal.background = (Texture2D)Resources.Load("UI3/btn_nor.9", typeof(Texture2D));
        returnButtonStyle.active.textColor = (Color)CommonText.textColors[0];
        returnButtonStyle.active.background = (Texture2D)Resources.Load("UI3/btn_press.9", typeof(Texture2D));
        returnButtonStyle.alignment = TextAnchor.MiddleCenter;
        returnButtonStyle.font = CommonFont.commonFont;
        returnButtonStyle.fontSize = CommonFont.normalSize;

        payButtonStyle = new GUIStyle();
        payButtonStyle.normal.textColor = (Color)CommonText.textColors[2];
        payButtonStyle.normal.background = (Texture2D)Resources.Load("UI3/btn_nor1_up", typeof(Texture2D));
        payButtonStyle.active.textColor = (Color)CommonText.textColors[0];
        payButtonStyle.active.background = (Texture2D)Resources.Load("UI3/btn_nor1_down", typeof(Texture2D));
        payButtonStyle.alignment = TextAnchor.MiddleCenter;
        payButtonStyle.font = CommonFont.commonFont;
        payButtonStyle.fontSize = CommonFont.normalSize;

        cardAmountStyle = new GUIStyle();
        cardAmountStyle.normal.textColor = (Color)CommonText.textColors[2];
        cardAmountStyle.normal.background = (Texture2D)Resources.Load("UI3/dropdown_normal_up", typeof(Texture2D));
        cardAmountStyle.active.textColor = (Color)CommonText.textColors[0];
        cardAmountStyle.active.background = (Texture2D)Resources.Load("UI3/dropdown_pressed_down", typeof(Texture2D));
        cardAmountStyle.alignment = TextAnchor.MiddleCenter;
        cardAmountStyle.font = CommonFont.commonFont;
        cardAmountStyle.fontSize = CommonFont.normalSize;

        // The tab style uses the up image normally and the down image in the on state, which
        // SelectionGrid applies to the selected tab.
        tabButtonStyle = new GUIStyle();
        tabButtonStyle.normal.background = tabButtonUpImage;
        tabButtonStyle.onNormal.background = tabButtonDownImage;
        tabButtonStyle.font = CommonFont.commonFont;
        tabButtonStyle.fontSize = CommonFont.bigSize;
        tabButtonStyle.normal.textColor = (Color)CommonText.textColors[0];
        tabButtonStyle.active.textColor = (Color)CommonText.textColors[2];
        tabButtonStyle.onNormal.textColor = (Color)CommonText.textColors[2];
        tabButtonStyle.alignment = TextAnchor.MiddleCenter;
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    /// <summary>
    /// Unloads each texture that Init loaded, frees all four layouts and clears gdata. After this,
    /// Draw and Window draw nothing, and the instance needs Init again before reuse.
    /// </summary>
    public void Close()
    {
        Resources.UnloadAsset((UnityEngine.Object)returnButtonStyle.normal.background);
        Resources.UnloadAsset((UnityEngine.Object)returnButtonStyle.active.background);
        Resources.UnloadAsset((UnityEngine.Object)payButtonStyle.normal.background);
        Resources.UnloadAsset((UnityEngine.Object)payButtonStyle.active.background);
        Resources.UnloadAsset((UnityEngine.Object)cardAmountStyle.normal.background);
        Resources.UnloadAsset((UnityEngine.Object)cardAmountStyle.active.background);

        Resources.UnloadAsset((UnityEngine.Object)tabButtonUpImage);
        Resources.UnloadAsset((UnityEngine.Object)tabButtonDownImage);

      

        tabButtonUpImage = null;
        tabButtonDownImage = null;
        tabButtonStyle = null;
        

        returnButtonStyle = null;
        payButtonStyle = null;
        cardAmountStyle = null;

        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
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

        gdata = null;
    }

    public void Action()
    {
    }

    /// <summary>
    /// Called on every GUI pass. The window is drawn only between Open and Close, and it is brought
    /// to the front on each pass so other windows do not cover it.
    /// </summary>
    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.Window(gdata.id, new Rect((float)gdata.x, (float)gdata.y, (float)gdata.width, (float)gdata.height), new GUI.WindowFunction(Window), string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    /// <summary>
    /// Draws the frame, title and return button, then the tab list and the body of the selected
    /// tab. A click on the return button returns at once, so the tabs are not drawn in that pass.
    /// </summary>
    private void Window(int windowID)
    {
        if (gdata == null) return;
        if (gdata != null)
        {
            GUI.DrawTexture(guiRes.rects[1], (Texture)guiRes.images[1]);
            GUI.Label(guiRes.rects[28], "简逸支付", CommonText.str22middleStyles[2]);
            if (GUI.Button(guiRes.rects[2], "返回", returnButtonStyle))
            {
                GUIEvent(1);
                return;
            }

            GUI.BeginGroup  (guiRes.rects[4]);
            GUI.EndGroup();

            GUI.DrawTexture(guiRes.rects[5], (Texture)guiRes.images[5]);
            // With one column, the three titles form a single vertical list. SelectionGrid returns
            // the clicked index, or the old index when nothing was clicked.
            tabSelect = GUI.SelectionGrid(guiRes.rects[10], tabSelect, strTitles, 1, tabButtonStyle);
            if (tabSelect == 0)
            {
                ShowAlipayGUI();
            }
            else if (tabSelect == 1)
            {
                ShowUnionpayGUI();
            }
            else if (tabSelect == 2)
            {
                ShowShenzhoupayGUI();
            }

        }
    }

    /// <summary>
    /// Builds one layout per tab, all with the same arguments apart from the name. They live until
    /// Close frees them.
    /// </summary>
    private void OpenSubPayGUI()
    {
        guiRes1 = new GUIResource("AliPayGUI", true, 150, 72);//支付宝；
        guiRes2 = new GUIResource("UnionPayGUI", true, 150, 72);//银联
        guiRes3 = new GUIResource("ShenzhouPayGUI", true, 150, 72);//充值卡

    }

    /// <summary>
    /// 显示支付宝支付
    /// </summary>
    private void ShowAlipayGUI()
    {
        GUI.DrawTexture(guiRes1.rects[5], (Texture)guiRes1.images[5]);
        GUI.DrawTexture(guiRes1.rects[10], (Texture)guiRes1.images[10]);
        GUI.DrawTexture(guiRes1.rects[77], (Texture)guiRes1.images[77]);
        GUI.Label(guiRes1.rects[13], "支付金额：", CommonText.str18middleStyles[9]);
        // With a fixed amount the value is only shown. Otherwise the text area writes back into
        // strPayAmount, limited to 255 characters, and GUIEvent parses that text when paying.
        if (isFixedAmount)
        {
            GUI.Label(guiRes1.rects[14],payAmount.ToString(), CommonText.str18middleStyles[9]);
        }
        else
        {
            // strPayAmount is shared with the bank card tab, so a value typed here is still there
            // after switching tabs.
            strPayAmount = GUI.TextArea(guiRes1.rects[14], strPayAmount, 255, CommonText.str18middleStyles[9]);
        }
        GUI.Label(guiRes1.rects[15], "元", CommonText.str18middleStyles[9]);

        GUI.Label(guiRes1.rects[16], "商品：", CommonText.str18middleStyles[12]);
        GUI.Label(guiRes1.rects[17], itemName, CommonText.str18middleStyles[12]);
        GUI.Label(guiRes1.rects[18], "用户：", CommonText.str18middleStyles[12]);
        GUI.Label(guiRes1.rects[19], userID, CommonText.str18middleStyles[12]);

        GUI.Label(guiRes1.rects[20], "确认无误后去支付宝付款", CommonText.str18leftStyles[11]);
        // Event 2 starts the payment, and GUIEvent reads tabSelect, which is 0 here, as the
        // payment type.
        if (GUI.Button(guiRes1.rects[49], "去支付宝付款", payButtonStyle))
        {
            GUIEvent(2);
        }
    }

    /// <summary>
    /// 显示银联支付
    /// </summary>
    private void ShowUnionpayGUI()
    {
        // Draws the same amount, item and user rows as the first tab from the second layout,
        // followed by the list of supported banks.
        GUI.DrawTexture(guiRes2.rects[5], (Texture)guiRes2.images[5]);
        GUI.DrawTexture(guiRes2.rects[10], (Texture)guiRes2.images[10]);
        GUI.Label(guiRes2.rects[13], "支付金额：", CommonText.str18middleStyles[9]);
        GUI.DrawTexture(guiRes2.rects[77], (Texture)guiRes2.images[77]);
        if (isFixedAmount)
        {
            GUI.Label(guiRes2.rects[14], payAmount.ToString(), CommonText.str18middleStyles[9]);
        }
        else
        {
            strPayAmount = GUI.TextArea(guiRes2.rects[14], strPayAmount, 255, CommonText.str18middleStyles[9]);
        }
        GUI.Label(guiRes2.rects[15], "元", CommonText.str18middleStyles[9]);

        GUI.Label(guiRes2.rects[16], "商品：", CommonText.str18middleStyles[12]);
        GUI.Label(guiRes2.rects[17], itemName, CommonText.str18middleStyles[12]);
        GUI.Label(guiRes2.rects[18], "用户：", CommonText.str18middleStyles[12]);
        GUI.Label(guiRes2.rects[19], userID, CommonText.str18middleStyles[12]);

        GUI.Label(guiRes2.rects[20], "目前支持全部银行的信用卡，储蓄卡不支持工商银行和交通银行", CommonText.str18leftStyles[11]);

        // Image 21 is drawn at its own rect for each of the eight bank entries, followed by that
        // bank's image and name label.
        GUI.DrawTexture(guiRes2.rects[21], (Texture)guiRes2.images[21]);
        GUI.DrawTexture(guiRes2.rects[22], (Texture)guiRes2.images[22]);
        GUI.Label(guiRes2.rects[23], "中国银行", CommonText.str18middleStyles[11]);
        GUI.DrawTexture(guiRes2.rects[24], (Texture)guiRes2.images[21]);
        GUI.DrawTexture(guiRes2.rects[25], (Texture)guiRes2.images[25]);
        GUI.Label(guiRes2.rects[26], "建设银行", CommonText.str18middleStyles[11]);
        GUI.DrawTexture(guiRes2.rects[27], (Texture)guiRes2.images[21]);
        GUI.DrawTexture(guiRes2.rects[29], (Texture)guiRes2.images[29]);
        GUI.Label(guiRes2.rects[30], "农业银行", CommonText.str18middleStyles[11]);
        GUI.DrawTexture(guiRes2.rects[31], (Texture)guiRes2.images[21]);
        GUI.DrawTexture(guiRes2.rects[32], (Texture)guiRes2.images[32]);
        GUI.Label(guiRes2.rects[33], "招商银行", CommonText.str18middleStyles[11]);
        GUI.DrawTexture(guiRes2.rects[34], (Texture)guiRes2.images[21]);
        GUI.DrawTexture(guiRes2.rects[35], (Texture)guiRes2.images[35]);
        GUI.Label(guiRes2.rects[36], "兴业银行", CommonText.str18middleStyles[11]);
        GUI.DrawTexture(guiRes2.rects[37], (Texture)guiRes2.images[21]);
        GUI.DrawTexture(guiRes2.rects[38], (Texture)guiRes2.images[38]);
        GUI.Label(guiRes2.rects[39], "广发银行", CommonText.str18middleStyles[11]);
        GUI.DrawTexture(guiRes2.rects[40], (Texture)guiRes2.images[21]);
        GUI.DrawTexture(guiRes2.rects[41], (Texture)guiRes2.images[41]);
        GUI.Label(guiRes2.rects[42], "中信银行", CommonText.str18middleStyles[11]);
        GUI.DrawTexture(guiRes2.rects[43], (Texture)guiRes2.images[21]);
        GUI.DrawTexture(guiRes2.rects[44], (Texture)guiRes2.images[44]);
        GUI.Label(guiRes2.rects[45], "广州银行", CommonText.str18middleStyles[11]);

        GUI.Label(guiRes2.rects[46], "单笔金额超过2000元时，请使用其他支付方式", CommonText.str18leftStyles[11]);
        if (GUI.Button(guiRes2.rects[49], "立即付款", payButtonStyle))
        {
            GUIEvent(2);
        }
    }

    /// <summary>
    /// 显示充值卡
    /// </summary>
    private void ShowShenzhoupayGUI()
    {
        // This tab has no amount field: the amount comes from cardAmountString, and the card
        // number and password are typed here.
        GUI.DrawTexture(guiRes3.rects[5], (Texture)guiRes3.images[5]);
        GUI.DrawTexture(guiRes3.rects[10], (Texture)guiRes3.images[10]);

        GUI.Label(guiRes3.rects[16], "商品：", CommonText.str18middleStyles[12]);
        GUI.Label(guiRes3.rects[17], itemName, CommonText.str18middleStyles[12]);
        GUI.Label(guiRes3.rects[18], "用户：", CommonText.str18middleStyles[12]);
        GUI.Label(guiRes3.rects[19], userID, CommonText.str18middleStyles[12]);

        GUI.Label(guiRes3.rects[20], "支持移动、联通、电信充值卡", CommonText.str18leftStyles[11]);
        if (GUI.Button(guiRes3.rects[49], "立即付款", payButtonStyle))
        {
            GUIEvent(2);
        }

        // The button has no text of its own, and the chosen value is drawn as a separate label.
        // Clicking it raises event 3, which opens the value picker.
        if (GUI.Button(guiRes3.rects[1], string.Empty, cardAmountStyle))
        {
            GUIEvent(3);
        }

        GUI.Label(guiRes3.rects[2], "面        值：", CommonText.str18leftStyles[11]);
        GUI.Label(guiRes3.rects[3], cardAmountString + "元", CommonText.str18leftStyles[11]);
        GUI.DrawTexture(guiRes3.rects[4], (Texture)guiRes3.images[4]);

        GUI.Label(guiRes3.rects[6], "卡        号：", CommonText.str18leftStyles[11]);
        // The text areas are drawn only while this window has focus, so keys are not taken in
        // otherwise. The card number is limited to 20 characters and the password to 22.
        if (gdata != null && gdata.isFocus)
        {
            cardNumber = GUI.TextArea(guiRes3.rects[7], cardNumber, 20, CommonText.str18leftStyles[9]);
        }
        // When the field is empty, a placeholder label is drawn at the same rect as the text area.
        if (cardNumber.Length == 0)
        {
            GUI.Label(guiRes3.rects[7], "请输入卡号", CommonText.str18leftStyles[9]);
        }
        GUI.DrawTexture(guiRes3.rects[8], (Texture)guiRes3.images[4]);

        GUI.Label(guiRes3.rects[9], "密        码：", CommonText.str18leftStyles[11]);
        if (gdata != null && gdata.isFocus)
        {
            cardPassword = GUI.TextArea(guiRes3.rects[13], cardPassword, 22, CommonText.str18leftStyles[9]);
        }

        if (cardPassword.Length == 0)
        {
            GUI.Label(guiRes3.rects[13], "请输入密码", CommonText.str18leftStyles[9]);
        }
        GUI.Label(guiRes3.rects[14], "所选面值与卡实际面值不符时，会导致充值失败或余额丢失", CommonText.str18leftStyles[11]);
    }

    /// <summary>
    /// Records eventType as the manager's current status before any check. It then acts only if
    /// this window has focus and Control.inputManager.GetState() returns true. Event 1 opens the
    /// cancel question, event 2 pays, and event 3 opens the card value picker with this instance.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;

        if (!this.gdata.isFocus || !Control.inputManager.GetState())
            return;

        if (eventType == 1)
        {
            Control.guiManager.OpenGUI(new CancelPayQuestionGUI());
        }
        else if (eventType == 2)
        {
            // int.Parse throws a FormatException on empty or non-numeric text, and an
            // OverflowException beyond the int range. In those cases HandlerPay is not reached.
            if (!isFixedAmount)
            {
                payAmount = int.Parse(strPayAmount);
            }

            // The card value overrides any typed amount. For example, with strPayAmount "50" and
            // cardAmountString "30" on tab 2, payAmount becomes 30.
            if (tabSelect == 2)
            {
                payAmount = int.Parse(cardAmountString);
            }

            // The card number and password are passed for every tab, but PayManager checks their
            // lengths only for the card type.
            Control.payManager.HandlerPay(tabSelect, payAmount, cardNumber, cardPassword);
        }
        else if (eventType == 3)
        {
            Control.guiManager.OpenGUI(new PayAmountGUI(this));
        }
    }

    /// <summary>
    /// Set from outside this class. Focus gates both GUIEvent and the card text areas.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }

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
}
