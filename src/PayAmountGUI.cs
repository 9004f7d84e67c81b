/*
 * Lets the player pick one recharge amount from seven fixed values and hands the choice back to
 * the PayGUI given at construction. Window draws one toggle per amount on each pass and writes
 * each toggle's state into selectIndex. Action then reduces those independent toggles to a single
 * choice by tracking currentIndex and clearing the previously selected slot. Confirming writes the
 * chosen amount as text into the PayGUI's cardAmountString and closes the dialog. Init must run
 * before Open, Draw or Close, and Close releases the loaded textures and the layout.
 */
using System;
using UnityEngine;

public class PayAmountGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;
    private GUIStyle closeButtonStyle;
    private GUIStyle selectToggleButtonStyle;

    private PayGUI payGUI;

    private int amount;

    /// <summary>
    /// Amounts are listed in the order of the toggles, so slot i of selectIndex stands for
    /// amountIndex[i]. Both arrays must stay seven long.
    /// </summary>
    int[] amountIndex = {10,20,30,50,100,300,500};
    private int currentIndex;
    private int lastIndex;
    private bool[] selectIndex = new bool[7];

    public PayAmountGUI(PayGUI payGUI)
    {
        this.payGUI = payGUI;
        // currentIndex and lastIndex start at 0, so the 10 amount is preselected when the dialog
        // first opens.
        this.selectIndex[this.currentIndex] = true;
    }

    #region IGUI

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = 4;
        guiRes = new GUIResource("PayAmountGUI", true, 0, 0);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;

        this.closeButtonStyle = new GUIStyle();
        this.closeButtonStyle.normal.textColor = CommonText.textColors[2];
        this.closeButtonStyle.normal.background = (Texture2D)Resources.Load("UI3/btn_1_up", typeof(Texture2D));
        this.closeButtonStyle.active.textColor = CommonText.textColors[2];
        this.closeButtonStyle.active.background = (Texture2D)Resources.Load("UI3/btn_1_down", typeof(Texture2D));
        this.closeButtonStyle.alignment = TextAnchor.MiddleCenter;
        this.closeButtonStyle.font = CommonFont.commonFont;
        this.closeButtonStyle.fontSize = CommonFont.normalSize;

        this.selectToggleButtonStyle = new GUIStyle();
        this.selectToggleButtonStyle.normal.background = (Texture2D)Resources.Load("UI3/single_choice_unchecked", typeof(Texture2D));
        // onNormal supplies the checked image that Unity uses while a toggle is on; normal is the
        // unchecked one.
        this.selectToggleButtonStyle.onNormal.background = (Texture2D)Resources.Load("UI3/single_choice_checked", typeof(Texture2D));
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        Resources.UnloadAsset(this.closeButtonStyle.normal.background);
        Resources.UnloadAsset(this.closeButtonStyle.active.background);
        Resources.UnloadAsset(this.selectToggleButtonStyle.normal.background);
        Resources.UnloadAsset(this.selectToggleButtonStyle.onNormal.background);

        this.closeButtonStyle = null;
        this.selectToggleButtonStyle = null;
        if (guiRes != null)
        {
            this.guiRes.Free();
            guiRes = null;
        }
        gdata = null;
    }

    public void Action()
    {
        // Keeps exactly one toggle selected: the first set flag that is not the current one
        // becomes current, and the old one is cleared. For example, with slot 0 current the player
        // ticks 50 (slot 3); the loop finds slot 3, sets currentIndex and lastIndex to 3 and
        // clears slot 0. If the player unticks the current toggle, no other flag is set,
        // currentIndex stays put and confirming still uses that amount.
        for (int i = 0; i < this.selectIndex.Length; i++)
        { 
            if(this.selectIndex[i] && i != this.currentIndex)
            {
                this.currentIndex = i;
                this.selectIndex[this.lastIndex] = false;
                this.lastIndex = i;
                break;
            }
        }
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Window, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    private void Window(int windowID)
    {
        if (gdata == null) return;

        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.Label(guiRes.rects[20], "请选择充值面值", CommonText.str18leftStyles[11]);

        //第一行
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.Label(guiRes.rects[3], "10元", CommonText.str18leftStyles[11]);
        // Each toggle's return value is written back on every pass, so a click flips the flag here
        // and Action resolves it afterwards.
        selectIndex[0] = GUI.Toggle(new Rect(guiRes.rects[4]), selectIndex[0], string.Empty, this.selectToggleButtonStyle);

        GUI.DrawTexture(guiRes.rects[5], guiRes.images[2]);
        GUI.Label(guiRes.rects[7], "20元", CommonText.str18leftStyles[11]);
        selectIndex[1] = GUI.Toggle(new Rect(guiRes.rects[8]), selectIndex[1], string.Empty, this.selectToggleButtonStyle);

        GUI.DrawTexture(guiRes.rects[9], guiRes.images[2]);
        GUI.Label(guiRes.rects[10], "30元", CommonText.str18leftStyles[11]);
        selectIndex[2] = GUI.Toggle(new Rect(guiRes.rects[11]), selectIndex[2], string.Empty, this.selectToggleButtonStyle);

        GUI.DrawTexture(guiRes.rects[12], guiRes.images[2]);
        GUI.Label(guiRes.rects[13], "50元", CommonText.str18leftStyles[11]);
        selectIndex[3] = GUI.Toggle(new Rect(guiRes.rects[14]), selectIndex[3], string.Empty, this.selectToggleButtonStyle);

        GUI.DrawTexture(guiRes.rects[15], guiRes.images[2]);
        GUI.Label(guiRes.rects[16], "100元", CommonText.str18leftStyles[11]);
        selectIndex[4] = GUI.Toggle(new Rect(guiRes.rects[17]), selectIndex[4], string.Empty, this.selectToggleButtonStyle);

        GUI.DrawTexture(guiRes.rects[18], guiRes.images[2]);

        // The confirm button sits between the two rows in draw order. After a click the method
        // returns, so the second row is skipped for that pass.
        if (GUI.Button(guiRes.rects[6], "确定", this.closeButtonStyle))
        {
            GUIEvent(1);
            return;
        }

        //第二行
        GUI.Label(guiRes.rects[22], "300元", CommonText.str18leftStyles[11]);
        selectIndex[5] = GUI.Toggle(new Rect(guiRes.rects[23]), selectIndex[5], string.Empty, this.selectToggleButtonStyle);

        GUI.DrawTexture(guiRes.rects[24], guiRes.images[2]);
        GUI.Label(guiRes.rects[25], "500元", CommonText.str18leftStyles[11]);
        selectIndex[6] = GUI.Toggle(new Rect(guiRes.rects[26]), selectIndex[6], string.Empty, this.selectToggleButtonStyle);

        GUI.DrawTexture(guiRes.rects[27], guiRes.images[2]);
    }

    public void GUIEvent(int eventType)
    {
        // Recorded before the focus and input check, so it is set even when the click is ignored.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState()) return;
        if (eventType == 1)
        {
            // Converts the current choice to text; for example, currentIndex 4 gives "100".
            this.payGUI.cardAmountString = amountIndex[this.currentIndex].ToString();
            Control.guiManager.CloseGUI();
        }
    }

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
        return gdata;
    }
    #endregion
}
