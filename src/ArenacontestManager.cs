/// <summary>
/// Top is a plain record of role, name and count; ArenacontestGUI uses its own nested Top.
/// ArenacontestManager holds static flags that ArenacontestGUI reads and writes, and pairs each
/// request with its reply. Called with isReq true, a handler sends a request; called with false, it
/// first reads a short result code from the reply. A successful info reply schedules the end event
/// once and opens the window through InitAttribute. Queue, top and arena syncs reach the window by
/// FindGUI(804) and are dropped when it is not open, while battle logs go to the static
/// AddBattleLog so they are kept either way.
/// </summary>
public class Top
{
	public int iRole;
	public string strName;
	public int iCount;
}

public class ArenacontestManager
{
	public const int TOP_COUNT = 3;
	/// <summary>
	/// Copied from the info reply by ArenacontestGUI.InitAttribute.
	/// </summary>
	public static int iCuttingNeed;
	public static bool isInArenacontest;
	public static bool isInWaitQueue;
	/// <summary>
	/// Set once the end timer is scheduled, so repeated info replies add no more timers.
	/// </summary>
	public static bool hadCreateEndEvent;
	public static bool isOnGoing;
	public static bool isNeedToOpenGUI;
	
	public void FreeData()
	{
		// Resets the three contest status flags together.
		isInArenacontest = isInWaitQueue = isOnGoing = false;
	}
	
	public void HandleGetArenacontestInfo(bool isReq, Message reMsg)
	{
		if (isReq)
		{
			Message msg = new Message(2037);
			msg.Send();
		}
		else
		{
			if (reMsg == null)
				return;
			
			// Only code 0 carries contest data; -1 reports a low level and closes the window, and
			// the other codes do nothing.
			int iResult = reMsg.GetShort();
			switch (iResult)
			{
				case 0:
					int surplusTime = reMsg.GetInt();
					// A countdown of 0 or less means the contest has not started; a tip is shown
					// and the window is not opened.
					if(surplusTime <= 0)
					{
						Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "活动还没开始,请耐心等候!", false));
						isOnGoing = false;
						return;
					}
					
					if (!hadCreateEndEvent)
					{
						//活动倒计时结束时的处理
						Control.eventTimerManager.Add(new ArenacontestEndEvent(surplusTime+2, true));
						hadCreateEndEvent = true;
					}
					
					isOnGoing = true;
					Control.guiManager.CloseGUI(9);
					// InitAttribute keeps reading the same message, so the result code and
					// countdown must be read before it.
					Control.guiManager.OpenGUI(ArenacontestGUI.Instance().InitAttribute(reMsg, surplusTime));
					break;
				case -1:
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您的等级不足!", false));
					Control.guiManager.CloseGUI(804);
					break;
				case -2:
					break;
				case -3:
					break;
				case -4:
					break;
			}
		}
	}
	
	public void HandleApplyArenacontest(bool isReq, Message reMsg = null)
	{
		if (isReq)
		{
			Message msg = new Message(2038);
			msg.Send();
		}
		else
		{
			int iResult = reMsg.GetShort();
			string tips = string.Empty;
			switch (iResult)
			{
				case -1:
					tips = "失败";
					break;
				case -2:
					tips = "服务器错误";
					break;
				case -3:
					tips = "擂台赛未开始";
					break;
			}
			// Code 0 and unlisted codes show no tip.
			if (tips != string.Empty)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tips, false));
			}
		}
	}	
	
	public void HandleExitArenacontestGUI(bool isReq, Message reMsg = null)
	{
		if (isReq)
		{
			Message msg = new Message(2041);
			msg.Send();
			// The flags are cleared locally when the request is sent, not when a reply arrives.
			isInArenacontest = isInWaitQueue = false;
		}
	}	
	
	public void HandleExitWaitQueue(bool isReq, Message reMsg = null)
	{
		if (isReq)
		{
			Message msg = new Message(2040);
			msg.Send();
		}
	}	
	
	public void HandleChallengeChampion(bool isReq, byte pos, Message reMsg = null)
	{
		if (isReq)
		{
			Message msg = new Message(2039);
			// The pos byte is the only payload.
			msg.PutByte(pos);
			msg.Send();
		}
		else
		{
			int iResult = reMsg.GetShort();
			string tips = string.Empty;
			switch (iResult)
			{
				case 0:
					break;
				case -1:
					tips = "失败";
					break;
				case -2:
					tips = "服务器错误";
					break;
				case -3:
					tips = "元宝不足";
					break;
				case -4:
					tips = "擂台赛未开始";
					break;
				case -5:
					tips = "抢擂次数用完";
					break;
				case -6:
					tips = "擂台在战斗中";
					break;
			}
			if (tips != string.Empty)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tips, false));
			}
		}
	}
	
	public void HandleRefreshQueue(bool isReq, Message reMsg)
	{
		if (isReq)
		{
			Message msg = new Message(2531);
			msg.Send();
		}
		else
		{
			int iResult = reMsg.GetShort();
			switch (iResult)
			{
				case 0:
					// Null when the window is closed, and then the update is skipped.
					ArenacontestGUI gui = (ArenacontestGUI)Control.guiManager.FindGUI(804);
					if (gui != null)
						gui.ModifyWaitRole(reMsg);
					break;
			}
		}
	}
	
	public void HandleBattleLogSync(bool isReq, Message reMsg)
	{
		if (isReq)
		{
			Message msg = new Message(2532);
			msg.Send();
		}
		else
		{
			int iResult = reMsg.GetShort();
			switch (iResult)
			{
				case 0:
					// A static call, so the log is recorded even while the window is closed.
					ArenacontestGUI.AddBattleLog(reMsg);
					break;
			}
		}
	}
	
	public void HandleTopSync(bool isReq, Message reMsg)
	{
		if (isReq)
		{
					Message msg = new Message(2533);
					msg.Send();
		}
		else
		{
			int iResult = reMsg.GetShort();
			switch (iResult)
			{
				case 0:
					ArenacontestGUI gui = (ArenacontestGUI)Control.guiManager.FindGUI(804);
					if (gui != null)
						gui.ModifyTops(reMsg);
					break;
			}
		}
	}
	
	public void HandleResultSync(bool isReq, Message reMsg)
	{
		if (isReq)
		{
			Message msg = new Message(2250);
			msg.Send();
		}
		else
		{
			int iResult = reMsg.GetShort();
			switch (iResult)
			{
				case 0:
					// The result window is built from the rest of this reply.
					Control.guiManager.OpenGUI(ArenacontestResultGUI.Instance().InitAttribute(reMsg));
					break;
			}
		}
	}
	
	public void HandleArenatestSync(bool isReq, Message reMsg)
	{
		if (isReq)
		{
					Message msg = new Message(2534);
					msg.Send();
		}
		else
		{
			int iResult = reMsg.GetShort();
			switch (iResult)
			{
				case 0:
					ArenacontestGUI gui = (ArenacontestGUI)Control.guiManager.FindGUI(804);
					if (gui != null)
						gui.ModifyArenacontest(reMsg);
					break;
			}
		}
	}
}
