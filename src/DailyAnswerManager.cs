/*
 * Runs a daily quiz through paired requests and replies. Each public method called with isReq true
 * sends a numbered request and marks the sending status with that number plus 10000. Called again
 * with isReq false and the reply, it reads a short result code and then the payload. Code 1600
 * fills the static counters and opens the quiz window, 1601 fills that window with a question, and
 * 1602 applies rewards, opens a result window and updates the counters locally. Codes -1, -2 and
 * -3 show a tip, and any other code does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyAnswerManager
{
    /// <summary>
    /// Gives access to the GUI, player, audio and fight-GUI managers. The parameterless constructor
    /// leaves it null, so Control must be set before any reply is handled.
    /// </summary>
    private Control control;
    //累计答题
    public static int iTotalAnswer;
    //累计正确
    public static int iTotalRight;
    //累计连续正确
    public static int iTotalContinue;
    //今日连续正确
    public static int iTodayContinue;
    //剩余答题次数
    public static int iTodayLeft;

    public DailyAnswerManager()
    {
    }
    public DailyAnswerManager(Control control)
    {
        this.control = control;
    }

    public Control Control
    {
        get { return control; }
        set { control = value; }
    }


    //初始化答题数据
    public void InitPlayerAnswer(bool isReq = true, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message((short)1600);
            msg.Send();
            MessageHandler.EnableSendingStatus(11600);
        }
        else
        {
            if (reMsg != null)
            {
                string strTip = null;
                short result = reMsg.GetShort();
                switch (result)
                {
                    case 0:
                        // The five ints are read in the order the reply carries them, so
                        // reordering these lines would assign values to the wrong counters. The
                        // window is opened only after all five are set.
                        iTotalAnswer = reMsg.GetInt();
                        iTotalRight = reMsg.GetInt();
                        iTotalContinue = reMsg.GetInt();
                        iTodayContinue = reMsg.GetInt();
                        iTodayLeft = reMsg.GetInt();

                        Control.guiManager.OpenGUI(new DailyAnswerGUI());
                        break;
                    case -1:
                        strTip = "初始化答题数据，操作失败！";
                        break;
                    case -2:
                        strTip = "初始化答题数据，服务器错误！";
                        break;
                }
                if (strTip != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TYPE_STRING, 2, strTip, CommonText.textColors[(int)ETextColor.否定打击色], false));
                }
            }
        }
    }


    //获取题目
    public void GetQuestion(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message((short)1601);
            msg.Send();
            MessageHandler.EnableSendingStatus(11601);
        }
        else
        {
            if (reMsg != null)
            {
                string strTip = null;
                short result = reMsg.GetShort();
                // Looked up before the switch because both success and -3 may update it. It is
                // null when the window is closed, so every use is guarded.
                DailyAnswerGUI dailyAnswerGui = (DailyAnswerGUI)Control.guiManager.FindGUI(GUIDef.GUI_DailyAnswerGUI);
                switch (result)
                {
                    case 0:
                        int iQuestion = reMsg.GetInt();
                        string strQuestion = reMsg.GetString();
                        // The option count is a short, and each option is a byte key followed by
                        // its text. Both go into parallel lists at the same index, so three
                        // options give two lists of length three where key i matches text i.
                        int size = reMsg.GetShort();
                        List<int> iAnswerList = new List<int>();
                        List<string> strAnswerList = new List<string>();
                        for (int i = 0; i < size; i++)
                        {
                            int key = reMsg.GetByte();
                            string value = reMsg.GetString();
                            iAnswerList.Add(key);
                            strAnswerList.Add(value);
                        }
                        if (dailyAnswerGui != null)
                        {
                            dailyAnswerGui.SetQuestionContent(iQuestion, strQuestion, iAnswerList, strAnswerList);
                        }
                        break;
                    case -1:
                        strTip = "获取题目信息，操作失败！";
                        break;
                    case -2:
                        strTip = "获取题目信息，服务器错误！";
                        break;
                    case -3:
                        strTip = "今日答题次数已用完！";
                        // Out of attempts: the remaining count is zeroed locally and the question
                        // area is hidden.
                        iTodayLeft = 0;
                        if (dailyAnswerGui != null)
                        {
                            dailyAnswerGui.IsShowQuestion(false);
                        }
                        break;
                }
                if (strTip != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TYPE_STRING, 2, strTip, CommonText.textColors[(int)ETextColor.否定打击色], false));
                }
            }
        }
    }


    //回答问题
    public void AnswerQuestion(bool isReq, int iQuestion, int iAnswer, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message((short)1602);
            msg.PutInt(iQuestion);
            // Only the low 8 bits of the answer are sent, so 257 would go out as 1.
            msg.PutByte((byte)iAnswer);
            msg.Send();
            MessageHandler.EnableSendingStatus(11602);
        }
        else
        {
            if (reMsg != null)
            {
                string strTip = null;
                short result = reMsg.GetShort();
                DailyAnswerGUI dailyAnswerGui = (DailyAnswerGUI)Control.guiManager.FindGUI(GUIDef.GUI_DailyAnswerGUI);
                switch (result)
                {
                    case 0:
                        // Only a byte equal to 1 counts as right; any other value is treated as
                        // wrong.
                        int ifright = reMsg.GetByte();
                        bool isRight = false;
                        if (ifright == 1)
                        {
                            isRight = true;
                        }
                        //获得物品
                        int size = reMsg.GetShort();
                        string[] strReward = new string[size];
                        int[] iCount = new int[size];
                        for (int i = 0; i < size; i++)
                        {
                            byte key = reMsg.GetByte();//物品类型
                            int value = reMsg.GetInt();//物品数量
                            // The reward byte serves both as the player value kind and as the
                            // index into strEnumReward for its name. The amount is applied to the
                            // player here, and the name and amount are also kept at index i for
                            // the result window.
                            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)key, value, 1);
                            Statistics.OnReward(value, "答题>" + PackageManager.strEnumReward[key]);
                            strReward[i] = PackageManager.strEnumReward[key];
                            iCount[i] = value;
                        }
                        //获得道具
                        int iPropsCount = reMsg.GetShort();
                        // Stays null when the prop count is 0 or less, and null is what the result
                        // window then receives.
                        Props[] mPropsLists = null;
                        if (iPropsCount > 0)
                        {
                            mPropsLists = new Props[(int)iPropsCount];
                            for (int i = 0; i < iPropsCount; i++)
                            {
                                Props props = new Props();
                                props.iPropsId = reMsg.GetInt();
                                props.strName = reMsg.GetString();
                                props.iQuality = reMsg.GetByte();
                                props.strPictureName = reMsg.GetString();
                                // The stack count is read as a short.
                                props.iCurStack = reMsg.GetShort();
                                mPropsLists[i] = props;
                                props = null;
                            }
                        }

                        DailyAnswerResultGUI dailyAnswerResult = new DailyAnswerResultGUI();
                        dailyAnswerResult.SetResultContent(isRight, strReward, iCount, mPropsLists);
                        Control.guiManager.OpenGUI(dailyAnswerResult);

						// Counters are updated here rather than reread from the server. For
						// example, with 10 answered, 7 right, a streak of 3 and 5 left, a right
						// answer gives 11, 8, 4 and 4.
						iTotalAnswer++;
                        if (isRight)
                        {
                            iTotalRight++;
                            iTotalContinue++;
                            iTodayContinue++;

							Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);
                        }
                        else
                        {
                            // A wrong answer breaks both the overall and the daily streak but
                            // leaves the total right count unchanged.
                            iTotalContinue = 0;
                            iTodayContinue = 0;
                            Control.audioManager.PlayUISound("ui/sg_yx_shibai", false);
                        }

                        iTodayLeft--;

                        // The quiz twinkler is reset first and then shown again with the new
                        // remaining count.
                        Control.fightGUI.ResetMultiTwinkler(FightGUI.Func.dati);
                        Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.dati, true, iTodayLeft);
                        break;
                    case -1:
                        strTip = "回答问题，操作失败！";
                        if (dailyAnswerGui != null)
                        {
                            // On failure the answer button is enabled again so the same question
                            // can be answered once more.
                            dailyAnswerGui.IsAnswerBtnEnable(true);
                        }
                        break;
                    case -2:
                        strTip = "回答问题，服务器错误！";
                        if (dailyAnswerGui != null)
                        {
                            dailyAnswerGui.IsAnswerBtnEnable(true);
                        }
                        break;
                    case -3:
                        strTip = "今日答题次数已用完！";
                        iTodayLeft = 0;
                        if (dailyAnswerGui != null)
                        {
                            dailyAnswerGui.IsShowQuestion(false);
                        }
                        break;
                }
                if (strTip != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TYPE_STRING, 2, strTip, CommonText.textColors[(int)ETextColor.否定打击色], false));
                }
            }
        }
    }
	
	/// <summary>
	/// Zeroes all five shared counters. They are filled again only by the next stats reply and
	/// changed by answer replies.
	/// </summary>
	public void Reset(){
		iTotalAnswer = 0;
		iTotalRight = 0;
		iTotalContinue = 0;
		iTodayContinue = 0;
		iTodayLeft = 0;
	}
}
