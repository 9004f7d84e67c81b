/*
 * Delays an athletics tip: the text and countdown given at construction are copied into the PvP
 * prompt when the timer fires, but only while the PvP state is Fighting.
 */
using UnityEngine;

public class AthleticsTipsTimer : EventTimer
{
    private string strInfo;
    private float fDuration;

    public AthleticsTipsTimer(int endTime, bool isRemove, string info, float duration)
        : base(endTime, isRemove)
    {
        strInfo = info;
        fDuration = duration;
    }

    public override void OnTimeUp()
    {
        if (PvpPromptGUI.iStatus == EPvpState.Fighting)
        {
            PvpPromptGUI.strAthleticsInfo = strInfo;
            PvpPromptGUI.fCountDown = fDuration;
        }
    }
}
