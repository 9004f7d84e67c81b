/*
 * Floating prompt text that rises 88 pixels over one second above a name rectangle and then
 * finishes. CalculatePos sizes and places it from its MyTextView, Action advances a state machine
 * each frame and returns the state, and Draw renders only in state 1. The states are 0 for waiting
 * out the delay, 3 for restarting the clock, 1 for rising and 2 for finished.
 */
using UnityEngine;
public class NormalPromptMsg : PromptMsg
{    
    private MyTextView textView;
    public NormalPromptMsg()
    {}
    public NormalPromptMsg(string info, float delay = 0)
    {

        textView = new MyTextView(info, Color.white);
        fStartTime = Time.time;
        fDelay = delay;
        if (delay > 0)
            state = 0;
        else
            state = 1;
        fDuration = 1f;
        msgType = EMsgType.ENormal;
    }

    public NormalPromptMsg(string info, Color color, float delay = 0)
    {
        textView = new MyTextView(info, color);
        fStartTime = Time.time;
        fDelay = delay;
        if (delay > 0)
            state = 0;
        else
            state = 1;
        fDuration = 1f;
        msgType = EMsgType.ENormal;
    }
    public override int Action()
    {
        switch (state)
        {
            case 0:
                fDelay -= Time.deltaTime;
                // The wait ends one frame early, once the remaining delay is no more than the
                // frame time; state 3 then resets the start time, so the rise begins at zero.
                if (fDelay <= Time.deltaTime)
                {
                    state = 3;
                }
                break;
            case 3:
                fStartTime = Time.time;
                state = 1;
                break;
            case 1:
                float dTime = Time.time - fStartTime;
                if (dTime <= fDuration)
                {
                    // The offset grows linearly from 0 to 88 over fDuration; e.g. at 0.5 s the
                    // text is 44 pixels above its start.
                    float fPosYChange = Mathf.Lerp(0, 88, dTime / fDuration);
                    rPos.y = fStartY - fPosYChange;
                    if (rPos.y <= 0)
                    {
                        state = 2;
                    }
                }
                else
                {
                    state = 2;
                }
                break;
        }
        return state;
    }
    
    public override void Draw()
    {
        if (state != 1)
        {
            return;
        }
        if (textView != null)
        {
            textView.SetStartPos(rPos.x, rPos.y);
            textView.Draw();
        }
    }

    public override Rect CalculatePos(Rect nameRect, float height = 0)
    {        
        // height lifts the anchor before the prompt is centered above it.
        nameRect.y -= height;
        rPos.width = textView.Width;
        rPos.height = textView.Height;
        rPos.x = nameRect.x + (nameRect.width - rPos.width) * 0.5f;
        rPos.y = nameRect.y - rPos.height;
        fStartY = rPos.y;
        // A prompt placed off-screen at the top or left, or with zero size, finishes at once.
        if ((rPos.y <= 0) || (rPos.x <= 0) || (rPos.width == 0) || (rPos.height == 0))
        {
            state = 2;
        }
        return rPos;
    }
}
