/*
 * Sends the relic digger requests and handles their replies: loading the player's dig data,
 * closing the dig UI, and digging. A successful reply is passed to relicDiggerGUI inside an open
 * PayActivityMainGUI, which reads the rest of the message. If that window or panel is missing, the
 * reply is dropped. Failure codes open a tip, and some of them also re-request the dig data.
 */
using UnityEngine;

public class RelicDiggerManager
{
	public RelicDiggerManager ()
	{
	}
    /// <summary>
    /// 请求夺宝奇兵数据
    /// </summary>
    public void HandleGetSelfData(bool isReq, bool modify, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message((short)MessageInfo2.C2S_DIGTREASURE_INIT);
            // The modify flag is sent as 1 or 0.
            msg.PutByte((byte)(modify ? 1 : 0));
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int reMessage = reMsg.GetShort();

            string sMsgContext = string.Empty;

            switch (reMessage)
            {
                case CommonData.SUCCEED:
                    IGUI gui = Control.guiManager.FindGUI(GUIDef.GUI_PayActivityMainGUI);
                    if (gui != null && ((PayActivityMainGUI)gui).relicDiggerGUI != null)
                    {
                        ((PayActivityMainGUI)gui).relicDiggerGUI.InitDiggerData(reMsg);
                    }
                    break;
                case -1:
                    sMsgContext = "失败";
                    break;
                case -2:
                    sMsgContext = "服务器错误";
                    break;
            }
            // An empty string means no tip, so success and unlisted codes show nothing.
            if (sMsgContext != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2,sMsgContext , false));
            }
        }
    }

    /// <summary>
    /// Only the request is handled here; a reply passed in is ignored.
    /// </summary>
    public void HandleExitDigUI(bool isReq, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message((short)MessageInfo2.C2S_DIGTREASURE_CLOSE_UI);
            msg.Send();
            msg = null;
        }
    }

    public void HandleDig(bool isReq, int iCurrRound, byte type, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message((short)MessageInfo2.C2S_DIGTREASURE_DIG);
            msg.PutInt(iCurrRound);
            msg.PutByte(type);
            msg.Send();
            msg = null;

            // Marks the dig reply as awaited, using its numeric message id.
            MessageHandler.EnableSendingStatus(12702);
            
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int reMessage = reMsg.GetShort();
            string sMsgContext = string.Empty;

            switch (reMessage)
            {
                case CommonData.SUCCEED:
                    IGUI gui = Control.guiManager.FindGUI(GUIDef.GUI_PayActivityMainGUI);
                    if (gui != null && ((PayActivityMainGUI)gui).relicDiggerGUI != null)
                    {
                        ((PayActivityMainGUI)gui).relicDiggerGUI.ModifyDiggerInfo(reMsg);
                    }

                    break;
                case -1:
                    sMsgContext = "失败";
                    break;
                case -2:
                    sMsgContext = "服务器错误";
                    break;
                case -3:
                    sMsgContext = "背包空间不足";
                    break;
                case -4:
                    sMsgContext = "元宝不足";
                    break;
                // Codes -5, -6 and -7 show the tip and also re-request the data with modify set,
                // so the panel reloads the current round and remaining counts.
                case -5:
                    sMsgContext = "活动未开始";
                    HandleGetSelfData(true, true, null);
                    break;
                case -6:
                    sMsgContext = "轮次不匹配";
                    HandleGetSelfData(true, true, null);
                    break;
                case -7:
                    sMsgContext = "挖宝剩余次数不足";
                    HandleGetSelfData(true, true, null);
                    break;
                case -8:
                    sMsgContext = "宝物数量不足";
                    break;
            }
            if (sMsgContext != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, sMsgContext, false));
            }
        }
    }
}
