/*
 * Keeps the client's copy of the server schedule data and turns timed activity windows into UI
 * highlight timers. Init sends a request. On the reply, it rebuilds scheduleTypes from the message
 * and opens the schedule panel if the helper window is found. The ActivityNotify reply first calls
 * ResetActivityNotify, which drops the previous lists and cancels every timer this class
 * registered. It then refills cishu_list and shijian_list and passes them to UpdateCishu and
 * UpdateShijian. Both updates only touch modules that are present in Control.fightGUI.mols and
 * whose open_level the player has reached. timer_list remembers every timer added, so the next
 * reset can remove it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class ScheduleHelperManager
{
    /// <summary>
    /// Replaced as a whole on each successful Init reply; Reset also empties it.
    /// </summary>
    public List<ScheduleType> scheduleTypes = new List<ScheduleType>();
    /// <summary>
    /// Server time in seconds since the Unix epoch, read from the ActivityNotify reply;
    /// UpdateShijian turns it into a local time of day.
    /// </summary>
    public int sys_time;
    public List<CiShu> cishu_list = new List<CiShu>();
    public List<ShiJian> shijian_list = new List<ShiJian>();
    /// <summary>
    /// Every timer that UpdateShijian hands to Control.eventTimerManager is also kept here, so
    /// ResetActivityNotify can delete them all before new ones are made.
    /// </summary>
    public List<EventTimer> timer_list = new List<EventTimer>();

    public ScheduleHelperManager()
    {
    }
    /// <summary>
    /// Clears only scheduleTypes; the activity lists and their timers are cleared by
    /// ResetActivityNotify instead.
    /// </summary>
    public void Reset()
    {
        scheduleTypes.Clear();
    }
    public void Init(bool isReq, Message msg)
    {
        // One method serves both directions. With isReq true it only sends the request and msg is
        // not read; otherwise msg is a reply whose fields are read in the fixed order below.
        if (isReq)
        {
            Message newMsg = new Message(5500);
            newMsg.Send();
            newMsg = null;
            MessageHandler.EnableSendingStatus(15500);
        }
        else
        {
            short short_msg = msg.GetShort();
            // Status 0 is success, and -1 and -2 show a red tip. Any other value leaves
            // scheduleTypes untouched.
            if (short_msg == 0)
            {
                scheduleTypes.Clear();

                short counts = msg.GetShort();
                for (int i = 0; i < counts; i++)
                {
                    ScheduleType t = new ScheduleType();
                    t.id = msg.GetInt();
                    t.name = msg.GetString();

                    // A count of zero or less leaves schedules null rather than an empty array, so
                    // readers of ScheduleType must handle null.
                    int xingchengbiao_num = msg.GetShort();
                    if (xingchengbiao_num > 0)
                    {
                        ScheduleP[] sp = new ScheduleP[xingchengbiao_num];
                        for (int p = 0; p < sp.Length; p++)
                        {
                            ScheduleP xsp = new ScheduleP();
                            xsp.kaifang_id = msg.GetInt();
                            xsp.name = msg.GetString();
                            xsp.des = msg.GetString();
                            xsp.time_type = msg.GetByte();
                            // Both time strings are split on spaces. time_type 2 keeps the token
                            // after the first space and any other type keeps the token before it,
                            // so a value "X Y" becomes "Y" or "X".
                            if (xsp.time_type == 2)
                            {
                                xsp.start_time = msg.GetString().Split(new char[] { ' ' })[1];
                                xsp.end_time = msg.GetString().Split(new char[] { ' ' })[1];
                            }
                            else
                            {
                                xsp.start_time = msg.GetString().Split(new char[] { ' ' })[0];
                                xsp.end_time = msg.GetString().Split(new char[] { ' ' })[0];
                            }

                            sp[p] = xsp;
                        }
                        t.schedules = sp;
                    }
                    else
                    {
                        t.schedules = null;
                    }
                    scheduleTypes.Add(t);
                }

                // The panel is only opened when the helper window already exists; otherwise the
                // data is just stored.
                HelperMainGUI gui = (HelperMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_HelperMainGUI);
                if (gui != null)
                {
                    gui.OpenHelperScheduleGUI();
                }
            }
            else if (short_msg == -1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求失败。", Color.red));
            }
            else if (short_msg == -2)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
            }
        }
    }
    public void ActivityNotify(bool isReq, Message msg)
    {
        if (isReq)
        {
            Message newMsg = new Message(5501);
            newMsg.Send();
            newMsg = null;
        }
        else
        {
            short short_msg = msg.GetShort();
            if (short_msg == 0)
            {
                // Must run before the lists are refilled, or the old entries and their timers
                // would stay alongside the new ones.
                ResetActivityNotify();
                this.sys_time = msg.GetInt();

                short counts = msg.GetShort();
                for (int i = 0; i < counts; i++)
                {
                    CiShu cs = new CiShu();
                    cs.id = msg.GetInt();
                    cs.shengyu_cishu = msg.GetInt();
                    cs.shengyu_goumai_cishu = msg.GetInt();

                    cishu_list.Add(cs);
                }

                counts = msg.GetShort();
                for (int i = 0; i < counts; i++)
                {
                    ShiJian sj = new ShiJian();
                    sj.id = msg.GetInt();

                    short counttt = msg.GetShort();
                    sj.sji = new ShiJianItem[counttt];
                    for (int j = 0; j < counttt; j++)
                    {
                        ShiJianItem sjii = new ShiJianItem();
                        sjii.kaishi_shijian = msg.GetInt();
                        sjii.chixu_shijian = msg.GetInt();

                        sj.sji[j] = sjii;
                    }

                    shijian_list.Add(sj);
                }

                // Both updates read the freshly filled lists, so they are called only after the
                // whole message has been read.
                UpdateCishu();
                UpdateShijian();
            }
            else if (short_msg == -1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求失败。", Color.red));
            }
            else if (short_msg == -2)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
            }
        }
    }
    /// <summary>
    /// Walks the FightGUI activity module range, skipping ACTIVITY_EXC_NUM. It requests fresh
    /// activity data once when any module's open_level equals the player's current level exactly.
    /// The request therefore goes out only at the level where a module unlocks, not on every
    /// level-up.
    /// </summary>
    public void LevelUpUpdate()
    {
        for (int i = FightGUI.ACTIVITY_START_NUM; i <= FightGUI.ACTIVITY_END_NUM; i++)
        {
            if (i == FightGUI.ACTIVITY_EXC_NUM)
                continue;
            if (Control.fightGUI.mols[i].open_level == PlayerManager.player.iLevel)
            {
                ActivityNotify(true, null);
                break;
            }
        }
    }
    public void ResetActivityNotify()
    {
        cishu_list.Clear();
        shijian_list.Clear();

        // Timers are removed from the event timer manager before the list is cleared; clearing the
        // list alone would leave them registered there.
        foreach (EventTimer et in timer_list)
        {
            if (et != null)
            {
                Control.eventTimerManager.Del(et);
            }
        }
        timer_list.Clear();

        Control.fightGUI.ResetActivityTwinkler();
    }
    public void UpdateCishu()
    {
        foreach (CiShu cs in cishu_list)
        {
            FightGUI.ModuleOpenLimit mol;
            // Entries whose id is not in mols, or whose module the player's level has not reached,
            // are skipped. The rest pass shengyu_cishu to the multi-highlight.
            if (Control.fightGUI.mols.TryGetValue(cs.id, out mol) && mol.open_level <= PlayerManager.player.iLevel)
            {
                Control.fightGUI.HandleMultiTwinkler((FightGUI.Func)cs.id, true, cs.shengyu_cishu);
            }
        }
    }
    public void UpdateShijian()
    {
        // DateTime(1970,1,1) has unspecified kind, which ToLocalTime treats as UTC, so this yields
        // the server time as a local clock time.
        DateTime dayTime = new DateTime(1970, 1, 1);
        dayTime = dayTime.AddSeconds((double)this.sys_time);
        dayTime = dayTime.ToLocalTime();

        int h = dayTime.Hour;
        int m = dayTime.Minute;
        int s = dayTime.Second;

        // Seconds since local midnight; for 10:30:00 this is 10*3600 + 30*60 = 37800. The schedule
        // items are compared against this value, so their start and duration are counted in
        // seconds within the day.
        int currTime = h * 3600 + m * 60 + s;

        foreach (ShiJian sj in shijian_list)
        {
            FightGUI.ModuleOpenLimit mol;
            if (Control.fightGUI.mols.TryGetValue(sj.id, out mol) && mol.open_level <= PlayerManager.player.iLevel)
            {
                for (int i = 0; i < sj.sji.Length; i++)
                {
                    // Three cases per item, with currTime 37800 as an example. A start of 43200 is
                    // still ahead, so a start timer fires after 5400 seconds and carries the
                    // duration. A start of 36000 with duration 3600 is running, so the highlight
                    // shows now and a stop timer fires after 36000+3600-37800 = 1800 seconds. An
                    // item that has already ended gets no timer.
                    if (currTime < sj.sji[i].kaishi_shijian)
                    {
                        StartActiviteTimer sat = new StartActiviteTimer(sj.sji[i].kaishi_shijian - currTime, true, (FightGUI.Func)sj.id, sj.sji[i].chixu_shijian);
                        Control.eventTimerManager.Add(sat);
                        timer_list.Add(sat);
                    }
                    else if (currTime >= sj.sji[i].kaishi_shijian && currTime < (sj.sji[i].kaishi_shijian + sj.sji[i].chixu_shijian))
                    {
                        Control.fightGUI.HandleSingleTwinkler((FightGUI.Func)sj.id);

                        StopActiviteTimer st = new StopActiviteTimer(sj.sji[i].kaishi_shijian + sj.sji[i].chixu_shijian - currTime, true, (FightGUI.Func)sj.id);
                        Control.eventTimerManager.Add(st);
                        timer_list.Add(st);
                    }
                }
            }
        }
    }

    /// <summary>
    /// One schedule category from the Init reply; schedules is null when the reply listed none.
    /// </summary>
    public class ScheduleType
    {
        public int id;
        public string name;
        public ScheduleP[] schedules;
    }
    public class ScheduleP
    {
        public int kaifang_id;
        public string name;
        public string des;
        public byte time_type;
        /// <summary>
        /// Holds a single space-separated token of the server string, chosen by time_type in Init.
        /// </summary>
        public string start_time;
        public string end_time;
    }
    /// <summary>
    /// One entry of the ActivityNotify reply. id is cast to FightGUI.Func and shengyu_cishu is
    /// shown by UpdateCishu; shengyu_goumai_cishu is read but not used by this class.
    /// </summary>
    public class CiShu
    {
        public int id;
        public int shengyu_cishu;
        public int shengyu_goumai_cishu;
    }
    /// <summary>
    /// id is cast to FightGUI.Func; sji holds the time windows that UpdateShijian schedules.
    /// </summary>
    public class ShiJian
    {
        public int id;
        public ShiJianItem[] sji;
    }
    public class ShiJianItem
    {
        /// <summary>
        /// Start, in seconds after local midnight, compared with the time of day built in
        /// UpdateShijian.
        /// </summary>
        public int kaishi_shijian;
        /// <summary>
        /// Length of the window in seconds; start plus this value is the exclusive end.
        /// </summary>
        public int chixu_shijian;
    }
}
