/*
 * Carries an event id, a display duration taken from Config.NOTIFICATION_DELAY, and up to six
 * untyped parameters for the handler of that event.
 */
using UnityEngine;

public class Notification : BaseObject
{
    public int iEventId;
    public float fDuration;
    public object parameter1;
    public object parameter2;
    public object parameter3;
    public object parameter4;
    public object parameter5;
    public object parameter6;

    public Notification(int eventID)
    {
        iEventId = eventID;
        fDuration = Config.NOTIFICATION_DELAY;
    }
}
