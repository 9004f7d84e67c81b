/*
 * Ends a holy beast's call-spirit cooldown. When the timer fires, the first beast in aHolyBeast
 * whose type matches the one given to SetType has its cooldown event reference cleared. If the
 * Alphard system GUI is closed, the player also gets a local system chat message and the xingxiu
 * button twinkles. A null array or no match does nothing.
 */
using UnityEngine;
using System;

public class CallSpiritCoolTimeEvent : EventTimer
{
	private HolyBeast.HolyBeastType enumType;
    
    public CallSpiritCoolTimeEvent(int endTime, bool isRemove)
		: base (endTime, isRemove)
	{
	}

    public override void OnTimeUp()
    {
        if (AlphardSystemManager.aHolyBeast == null)
        {
            return;
        }
        for(int i=0; i<AlphardSystemManager.aHolyBeast.Length; i++)
        {
            if (  null != AlphardSystemManager.aHolyBeast[i] && AlphardSystemManager.aHolyBeast[i].iType == enumType)
            {
                AlphardSystemManager.aHolyBeast[i].callSpiritCoolTimeEvent = null;
                

                if (Control.guiManager.FindGUI(GUIDef.GUI_AlphardSystemGUI) == null)
                {
                    string strMessage = string.Format("圣兽【{0}】准备就绪，可再次召唤精灵！", AlphardSystemManager.aHolyBeast[i].strName);
                    ChatSystemManager.HandleLoaclMessage(strMessage, ChatMessageChannel.EMSGTYPE_SYSTEM, false);
                    
                    Control.fightGUI.HandleSingleTwinkler(FightGUI.Func.xingxiu);
                }
                break;
            }
        }
    }

    public void SetType(HolyBeast.HolyBeastType type)
    {
        enumType = type;
    }
}
