/*
 * Shows the hero challenge window: the player's ranking stats, up to five opponent cards with
 * challenge buttons, up to four report lines, and a button to buy more challenge attempts. Init
 * reads the window geometry from a GUIResource layout and works out per-card and per-report
 * offsets from one template position. Open loads the player's large icon and arms a one-time data
 * request, which Action sends once its delay has passed. WindowFunc reads everything it shows from
 * ChallengeManager on every frame and sends button presses to GUIEvent. GUIEvent starts a
 * challenge, closes the window, or opens a purchase confirmation whose BuyChallengeNumQuest
 * handler sends the purchase.
 */
using UnityEngine;

public class ChallengeGUI : IGUI
{

    /// <summary>
    /// WindowFunc indexes defendersOffset by the defender's position in
    /// ChallengeManager.ChallengeDefenders, so that list must hold no more than this many entries.
    /// </summary>
    public const int MAX_DEFENDERS_COUNT = 5;
    /// <summary>
    /// Same rule for reports: ChallengeManager.ChallengeReports must hold no more than this many
    /// entries, because WindowFunc indexes reportsOffset by report position.
    /// </summary>
    public const int MAX_REPORT_COUNT = 4;
    /// <summary>
    /// Event ids 0 to 4 are taken by the defender card indices in GUIEvent, so the window's own
    /// events start above that range.
    /// </summary>
    const int EVENT_CLOSE = 11;
    const int EVENT_BUY_CHALLENGE_NUM = 12;
    GuiData guiData;
    GUIResource guiRes;
    string playerPhotoFile = string.Empty;
    GUIStyle textStyle;
    Texture playerPhoto;
    /// <summary>
    /// Shift of each defender card from the first card's template rects. Init fills it.
    /// </summary>
    Vector2 [] defendersOffset = new Vector2[ChallengeGUI.MAX_DEFENDERS_COUNT];
    Vector2 [] reportsOffset = new Vector2[ChallengeGUI.MAX_REPORT_COUNT];
    /// <summary>
    /// PlayerID of the defender whose challenge button was pressed last. It stays -1 until then,
    /// and GUIEvent passes it to StartChallenge.
    /// </summary>
    long selectesDefender = -1; 
    /// <summary>
    /// Holds a relative delay in seconds until Open adds Time.time to make it a deadline. Action
    /// sets it to -1 after sending the request. Example: constructed with 2 and opened at Time.time
    /// 10, the deadline is 12.
    /// </summary>
    float getDataDelay;
    public ChallengeGUI(float getDataDelay = 0)
    {
        this.getDataDelay = getDataDelay;
    }
    public void Init()
    {
        // Every draw call below uses this layout's indexed rects and images, and the window's
        // origin and size also come from it.
        this.guiRes = new GUIResource("ChallengeGUI");
        this.guiData = new GuiData();
        this.guiData.isShow = false;
        this.guiData.id = GUIDef.GUI_ChallengeGUI;
        this.guiData.x = (int)this.guiRes.ox;
        this.guiData.y = (int)this.guiRes.oy;
        this.guiData.width = this.guiRes.width;
        this.guiData.height = this.guiRes.height;

        this.textStyle = new GUIStyle();
        this.textStyle.font = CommonFont.commonFont;
        // 设置字体大小
        this.textStyle.fontSize = CommonFont.littleSize;
        // 默认文字颜色
        this.textStyle.normal.textColor = Color.white;
        // 文字对齐方式
        this.textStyle.alignment = TextAnchor.MiddleLeft;
        this.textStyle.wordWrap = false;

        // Card 0 uses the template rects as they are. Each other card is shifted right by the x
        // distance from rect 31, the first card's anchor, to a matching rect in that card's slot.
        // Example: rects[40].x = 300 and rects[31].x = 100 draws card 1 200 px to the right.
        this.defendersOffset[0] = new Vector2(0,0);
        this.defendersOffset[1] = new Vector2(this.guiRes.rects[40].x - this.guiRes.rects[31].x, 0);
        this.defendersOffset[2] = new Vector2(this.guiRes.rects[63].x - this.guiRes.rects[31].x, 0);
        this.defendersOffset[3] = new Vector2(this.guiRes.rects[96].x - this.guiRes.rects[31].x, 0);
        this.defendersOffset[4] = new Vector2(this.guiRes.rects[118].x - this.guiRes.rects[31].x, 0);

        // Report rows are stacked downward by the y distance from rect 152, the first row's
        // background, to each later row's marker rect.
        this.reportsOffset[0] = new Vector2(0,0);
        this.reportsOffset[1] = new Vector2(0, this.guiRes.rects[169].y - this.guiRes.rects[152].y);
        this.reportsOffset[2] = new Vector2(0, this.guiRes.rects[177].y - this.guiRes.rects[152].y);
        this.reportsOffset[3] = new Vector2(0, this.guiRes.rects[185].y - this.guiRes.rects[152].y);
    }
    public void Open()
    {
        this.guiData.isShow = true;
        // The icon is looked up by the player's icon name with "_big" appended. WindowFunc draws
        // it only when it is not null.
        this.playerPhoto = Resource.GetIcon(PlayerManager.player.strIcon + "_big",1,1);
        // This adds to the current value, so it assumes the field still holds the relative delay.
        // If an earlier request already set it to -1, the deadline becomes Time.time - 1 and
        // Action requests again on its next call.
        this.getDataDelay += Time.time;
    }

    public void Close()
    {
        this.guiData.isShow = false;
        // Releases the layout resource created in Init.
        this.guiRes.Free();
        Resource.FreeIcon(playerPhotoFile);
    }

    public void Action()
    {
        // A value above -1 means a request is still pending. The field is then set to -1, so
        // ChallengeManager.GetChallengeData runs once per arming.
        if (this.getDataDelay > -1 && (this.getDataDelay - Time.time ) <= 0)
        {
            ChallengeManager.GetChallengeData(true); 
            this.getDataDelay = -1f;
        }
    }

    public void Draw()
    {
        // Nothing is drawn before Init has built guiData and Open has shown the window.
        if (this.guiData == null || !this.guiData.isShow)
            return;

        GUI.Window(this.guiData.id, new Rect(this.guiData.x, this.guiData.y, this.guiData.width, this.guiData.height), this.WindowFunc, string.Empty);
        GUI.BringWindowToFront(this.guiData.id);
    }

    void WindowFunc(int id)
    {
        // The background goes first and the matching element overlay near the end. IMGUI paints in
        // call order, so everything between them sits on top of the background and under the
        // overlay.
        Graphics.DrawUIGB((int)UI_TUJIAN_GB_Element.address);
        GUI.DrawTexture(this.guiRes.rects[2], this.guiRes.images[2]);
        GUI.Label(this.guiRes.rects[100], "英雄挑战台", CommonText.str22middleStyles[(int)EnumButtonColor.Gold]);

        GUI.DrawTexture(this.guiRes.rects[10], this.guiRes.images[10]);
        GUI.DrawTexture(this.guiRes.rects[12], this.guiRes.images[12]);
        GUI.DrawTexture(this.guiRes.rects[13], this.guiRes.images[13]);
        GUI.DrawTexture(this.guiRes.rects[18], this.guiRes.images[18]);
        GUI.DrawTexture(this.guiRes.rects[19], this.guiRes.images[19]);
        GUI.DrawTexture(this.guiRes.rects[21], this.guiRes.images[21]);
        GUI.DrawTexture(this.guiRes.rects[22], this.guiRes.images[22]);
        GUI.DrawTexture(this.guiRes.rects[23], this.guiRes.images[23]);
        GUI.DrawTexture(this.guiRes.rects[24], this.guiRes.images[24]);

        // Several rects reuse images stored at other indices (10, 4 to 8, 14, 15, 28), so one
        // piece of art is drawn at several positions.
        GUI.DrawTexture(this.guiRes.rects[3], this.guiRes.images[10]);
        GUI.DrawTexture(this.guiRes.rects[4], this.guiRes.images[4]);
        GUI.DrawTexture(this.guiRes.rects[5], this.guiRes.images[5]);
        GUI.DrawTexture(this.guiRes.rects[6], this.guiRes.images[6]);
        GUI.DrawTexture(this.guiRes.rects[7], this.guiRes.images[7]);
        GUI.DrawTexture(this.guiRes.rects[8], this.guiRes.images[8]);
        GUI.DrawTexture(this.guiRes.rects[14], this.guiRes.images[14]);
        GUI.DrawTexture(this.guiRes.rects[15], this.guiRes.images[15]);

        GUI.DrawTexture(this.guiRes.rects[16], this.guiRes.images[10]);
        GUI.DrawTexture(this.guiRes.rects[17], this.guiRes.images[4]);
        GUI.DrawTexture(this.guiRes.rects[20], this.guiRes.images[5]);
        GUI.DrawTexture(this.guiRes.rects[25], this.guiRes.images[6]);
        GUI.DrawTexture(this.guiRes.rects[26], this.guiRes.images[7]);
        GUI.DrawTexture(this.guiRes.rects[27], this.guiRes.images[8]);
        GUI.DrawTexture(this.guiRes.rects[28], this.guiRes.images[28]);
        GUI.DrawTexture(this.guiRes.rects[29], this.guiRes.images[14]);
        GUI.DrawTexture(this.guiRes.rects[30], this.guiRes.images[15]);
        if (null != playerPhoto)
            GUI.DrawTexture(this.guiRes.rects[193], playerPhoto);
        GUI.DrawTexture(this.guiRes.rects[154], this.guiRes.images[4]);
        GUI.DrawTexture(this.guiRes.rects[155], this.guiRes.images[5]);
        GUI.DrawTexture(this.guiRes.rects[156], this.guiRes.images[6]);
        GUI.DrawTexture(this.guiRes.rects[157], this.guiRes.images[7]);
        GUI.DrawTexture(this.guiRes.rects[158], this.guiRes.images[8]);
        GUI.DrawTexture(this.guiRes.rects[159], this.guiRes.images[28]);
        GUI.DrawTexture(this.guiRes.rects[160], this.guiRes.images[14]);
        GUI.DrawTexture(this.guiRes.rects[161], this.guiRes.images[15]);
        GUI.DrawTexture(this.guiRes.rects[11], this.guiRes.images[28]);

        // The buy button goes through GUIEvent like every other button, so the filter and focus
        // checks apply to it.
        if (GUI.Button(this.guiRes.rects[58], "增加挑战次数"
            , CommonStyle.buttonStyle2))
        {
            GUIEvent(EVENT_BUY_CHALLENGE_NUM);
        }

        GUI.Label(this.guiRes.rects[139], ViewBlock.ColorText("今日剩余挑战次数： ", CommonText.textColors[(int)EnumTextColor.Orange]) + ChallengeManager.ChallengeNum.ToString(), textStyle);
        GUI.Label(this.guiRes.rects[141], ViewBlock.ColorText("我的将魂： ", CommonText.textColors[(int)EnumTextColor.Orange]) + ChallengeManager.ChallengeSoul.ToString(), textStyle);
        GUI.Label(this.guiRes.rects[143], ViewBlock.ColorText("我的排名： ", CommonText.textColors[(int)EnumTextColor.Orange]) + ChallengeManager.ChallengeRank.ToString(), textStyle);
        // One card is drawn for each defender ChallengeManager holds. Position i picks
        // defendersOffset[i], so the order of the list is the left-to-right order of the cards.
        for (int i = 0; i < ChallengeManager.ChallengeDefenders.Count; ++i)
        {
            ChallengeDefender defender = ChallengeManager.ChallengeDefenders[i];
            GUI.DrawTexture(OffsetRect(this.guiRes.rects[31], defendersOffset[i]), this.guiRes.images[31]);
            GUI.DrawTexture(OffsetRect(this.guiRes.rects[32], defendersOffset[i]), this.guiRes.images[32]);
            GUI.DrawTexture(OffsetRect(this.guiRes.rects[33], defendersOffset[i]), this.guiRes.images[33]);
            GUI.DrawTexture(OffsetRect(this.guiRes.rects[34], defendersOffset[i]), this.guiRes.images[34]);
            GUI.DrawTexture(OffsetRect(this.guiRes.rects[35], defendersOffset[i]), this.guiRes.images[35]);
            GUI.DrawTexture(OffsetRect(this.guiRes.rects[36], defendersOffset[i]), this.guiRes.images[36]);
            GUI.DrawTexture(OffsetRect(this.guiRes.rects[37], defendersOffset[i]), this.guiRes.images[37]);
            GUI.DrawTexture(OffsetRect(this.guiRes.rects[38], defendersOffset[i]), this.guiRes.images[38]);
            GUI.DrawTexture(OffsetRect(this.guiRes.rects[39], defendersOffset[i]), this.guiRes.images[39]);
            GUI.DrawTexture(OffsetRect(this.guiRes.rects[79], defendersOffset[i]), this.guiRes.images[79]);
            GUI.DrawTexture(OffsetRect(this.guiRes.rects[81], defendersOffset[i]), this.guiRes.images[79]);
            GUI.DrawTexture(OffsetRect(this.guiRes.rects[84], defendersOffset[i]), this.guiRes.images[79]);
            GUI.Label(OffsetRect(this.guiRes.rects[78], defendersOffset[i]), ViewBlock.ColorText("排名：",CommonText.textColors[(int)EnumTextColor.Orange]), textStyle);
            GUI.Label(OffsetRect(this.guiRes.rects[80], defendersOffset[i]), defender.PlayerRank.ToString(), textStyle);
            GUI.Label(OffsetRect(this.guiRes.rects[82], defendersOffset[i]), ViewBlock.ColorText("等级：", CommonText.textColors[(int)EnumTextColor.Orange]), textStyle);
            GUI.Label(OffsetRect(this.guiRes.rects[83], defendersOffset[i]), defender.PlayerLevel.ToString(), textStyle);
            // textStyle is shared by every label in the window, so the centered alignment used for
            // the name is switched back to MiddleLeft right away.
            textStyle.alignment = TextAnchor.MiddleCenter;
            GUI.Label(OffsetRect(this.guiRes.rects[86], defendersOffset[i]), defender.PlayerName, textStyle);
            textStyle.alignment = TextAnchor.MiddleLeft;
            // The frame image is drawn first and the defender icon on top of it, in the same
            // scaled rect. The Unity object test skips the icon while it is null.
            GUI.DrawTexture(Utils.CalcRectScaleFromW(OffsetRect(this.guiRes.rects[85], defendersOffset[i])), this.guiRes.images[85]);
            if (defender.PlayerIcon)
            {
                GUI.DrawTexture(Utils.CalcRectScaleFromW(OffsetRect(this.guiRes.rects[85], defendersOffset[i])), defender.PlayerIcon);
            }
            
            // The defender's PlayerID and index are stored in this window and in ChallengeManager
            // before GUIEvent(i) runs, so StartChallenge sees the selection. They are stored even
            // if GUIEvent then filters the event out.
            if (GUI.Button(OffsetRect(this.guiRes.rects[87], defendersOffset[i]), ViewBlock.ColorText("挑战", CommonText.textColors[(int)EnumTextColor.Gold]), CommonStyle.buttonStyle2))
            {
                this.selectesDefender = ChallengeManager.ChallengeDefenders[i].PlayerID;
                ChallengeManager.challengeIndex = i;
                ChallengeManager.challengeID = selectesDefender;
                GUIEvent(i);
            }
        }

        // Each report row is a background image at rect 152 and its Content text at rect 145, both
        // moved down by reportsOffset[i].
        for (int i = 0; i < ChallengeManager.ChallengeReports.Count; ++i)
        {
            GUI.DrawTexture(OffsetRect(this.guiRes.rects[152], reportsOffset[i]),
                this.guiRes.images[152]);
            GUI.Label(OffsetRect(this.guiRes.rects[145], reportsOffset[i]),
                ChallengeManager.ChallengeReports[i].Content, textStyle);
        }
        
        GUI.DrawTexture(this.guiRes.rects[186], this.guiRes.images[79]);
        // Rich text built from three colored parts. Example: a ChallengeRewardTime of 21 puts 21
        // and the hour suffix in green between the two orange phrases.
        string str = ViewBlock.ColorText("每天 ", CommonText.textColors[(int)EnumTextColor.Orange])
            + ViewBlock.ColorText(ChallengeManager.ChallengeRewardTime.ToString() + "点", CommonText.textColors[(int)EnumTextColor.Green])
            + ViewBlock.ColorText(" 将根据您的排名确定奖励", CommonText.textColors[(int)EnumTextColor.Orange]); ;
        GUI.Label(this.guiRes.rects[187], str, textStyle); 

        Graphics.DrawUIGBElement((int)UI_TUJIAN_GB_Element.address, this.guiData.width, this.guiData.height);
        // The method returns right after the close event, so nothing below it is drawn in that
        // frame.
        if (GUI.Button(this.guiRes.rects[9], ""
            , CommonStyle.closeButtonStyle2))
        {
            GUIEvent(EVENT_CLOSE);
            return;
        }

        // When this window has lost focus and the manager's mask flag is set, the whole screen is
        // dimmed.
        if (this.guiData != null && !this.guiData.isFocus
            && Control.guiManager.maskFlag)
        {
            // 绘制窗口背景,制作模态窗口效果,失去焦点的窗口
            FadeInOut.DrawAlpha(new Rect(0, 0, Screen.width, Screen.height), -1f);
        }
    }



    /// <summary>
    /// The window tracks no clicked button, so it always reports -1.
    /// </summary>
    public int CurrentClickButton()
    {
        return -1;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }

    public GuiData GetGUIData()
    {
        return this.guiData;
    }

    public void GUIEvent(int eventType)
    {
        // A filterEvent of -1 lets every event through. Any other value lets only that one event
        // id pass.
        if (guiData.filterEvent != -1 && guiData.filterEvent != eventType)
        {
            return;
        }

        // The status type is recorded before the focus check, so an unfocused window still updates
        // it but takes no action.
        Control.guiManager.currentGUIStatusType = eventType;
        if (this.guiData == null || !this.guiData.isFocus)
        {
            return;
        }
        switch (eventType)
        {
            // Ids 0 to 4 are defender card indices. All of them make the same call and rely on
            // selectesDefender, which the card's button set just before.
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
                ChallengeManager.StartChallenge(true, this.selectesDefender); 
                break;
            case EVENT_CLOSE:
                Control.guiManager.CloseGUI(this.guiData.id);
                break;
            case EVENT_BUY_CHALLENGE_NUM:
                // Without the VIP permission the event ends with no message.
                if (!Control.vipManager.CheckPermisssion(EnumPermission.BuyChallengeTimes))
                {
                    return;
                }
                // BuyBundleChance counts the purchases still allowed. At zero or below, a red tip
                // is shown instead of a confirmation.
                if (ChallengeManager.BuyBundleChance <= 0)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TipsLocation.center, TipsInfoGUI.TipsType.Tips
                        , "您的挑战购买次数已用完,无法购买!", Color.red, false));
                }
                else
                { 
                    // The prompt combines the cost label from GenCostInfo with
                    // ChallengeManager.BuyBundleNum. The handler itself is created with 1, which
                    // it passes to BuyChallengeNum when OK is pressed.
                    string str = string.Format("<color=#ffbd5bff>是否花费</color>{0}<color=#ffffffff>购买{1}次</color><color=#ffbd5bff>挑战机会?</color>",
                         GenCostInfo(ChallengeManager.BuyBundleType, ChallengeManager.BuyBundlePrice), ChallengeManager.BuyBundleNum);
                    Control.guiManager.OpenGUI(new QuestionGUI(str, new BuyChallengeNumQuest(1), 
                        CommonText.str22middleStyles[(int)EnumButtonColor.Blue], -1f));
                }
                break;
        }
    }

    /// <summary>
    /// Returns the price as the count followed by the currency name, in white. For JinYuanBao, when
    /// the cost is higher than the player's iYinPiao, a yellow and red note is appended. Example:
    /// cost 50 with iYinPiao 30 appends the note, and cost 20 does not.
    /// </summary>
    public static string GenCostInfo(byte costType,int costCount)
    {
        string cost = string.Empty;
        cost = ViewBlock.ColorText(string.Empty + costCount + PackageManager.strEnumReward[costType], Color.white);
        if (costType == (byte)PlayerManager.EnumPlayerValue.JinYuanBao && costCount > PlayerManager.player.iYinPiao && PlayerManager.player.iYinPiao <= costCount)
        {
            cost += ViewBlock.ColorText("(<color=red>银元宝不足将消耗等值金元宝</color>)", Color.yellow);
        }
        return cost;
    }

    /// <summary>
    /// Returns false and shows a red tip when the player can't pay. For JinYuanBao, iIngot and
    /// iYinPiao are added together; for example iIngot 20 + iYinPiao 30 = 50 &lt; 60 fails. The tip
    /// names both currencies when GetValue(costType) is above 0 and one otherwise. Any other
    /// currency compares GetValue(costType) alone. extra is appended to every message.
    /// </summary>
    public static bool CheckCost(byte costType, int costCount,string extra = "无法购买!")
    {
        if (costType == (byte)PlayerManager.EnumPlayerValue.JinYuanBao)
        {
            int totalNum = PlayerManager.player.iIngot + PlayerManager.player.iYinPiao;
            if (totalNum < costCount)
            {
                if (PlayerManager.player.GetValue(costType) > 0)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TipsLocation.center, TipsInfoGUI.TipsType.Tips
                    , string.Format("您的{0}和{1}总和不足{2} ,{3}", PackageManager.strEnumReward[(int)PlayerManager.EnumPlayerValue.JinYuanBao], PackageManager.strEnumReward[(int)PlayerManager.EnumPlayerValue.YinYuanBao], costCount, extra), Color.red, false));
                }
                else
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TipsLocation.center, TipsInfoGUI.TipsType.Tips
                   , string.Format("您的{0}不足{1} ,{2}", PackageManager.strEnumReward[(int)PlayerManager.EnumPlayerValue.YinYuanBao], costCount, extra), Color.red, false));
                }
                    return false;
            }
        }
        else
        {
            int totalNum = PlayerManager.player.GetValue(costType);
            if (totalNum < costCount)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TipsLocation.center, TipsInfoGUI.TipsType.Tips
                    , string.Format("您的{0}不足{1} ,{2}", PackageManager.strEnumReward[costType], costCount, extra), Color.red, false));
                    return false;
            }
        }
        return true;
    }

    public void SetFoucs(bool ok)
    {
        this.guiData.isFocus = ok;
    }
    /// <summary>
    /// Moves a rect by pos and keeps its size. Used to place the repeated cards and report rows.
    /// </summary>
    public static Rect OffsetRect(Rect rect, Vector2 pos)
    {
        return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
    }
}
/// <summary>
/// Handler for the QuestionGUI opened by the buy event. OK sends a purchase of the stored count and
/// then closes the question window. Cancel only closes it.
/// </summary>
public class BuyChallengeNumQuest : IGUIEvent
{
    int buyBundleNum = 0;
    public BuyChallengeNumQuest(int num)
    {
        this.buyBundleNum = num;
    }
    public void ProcessOK()
    {
        ChallengeManager.BuyChallengeNum(true, buyBundleNum);
        Control.guiManager.CloseGUI(GUIDef.GUI_QuestionGUI);
    }
    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(GUIDef.GUI_QuestionGUI);
    }
}
