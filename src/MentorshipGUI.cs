/// <summary>
/// 师徒界面（画在社交界面SocialGUI的师徒标签页中）的页签和事件
/// </summary>
public class MentorshipGUI
{
    /// <summary>
    /// 师徒页签
    /// </summary>
    public enum TAB_TYPE
    {
        /// <summary>
        /// The tabs start at 1, so a TAB_TYPE left at its default value of 0 matches neither tab.
        /// </summary>
        tab_fellow = 1,                 //我的同门
        tab_prentice = 2,               //我的徒弟
    }

    /// <summary>
    /// 师徒页签的事件，数值即SocialGUI.GUIEvent收到的事件号
    /// </summary>
    public enum GUI_EVENT_TYPE
    {
        /// <summary>
        /// The values run from 1 to 11 with no gaps. SocialGUI.GUIEvent receives them as plain
        /// numbers, so renumbering a member changes which action a click triggers.
        /// </summary>
        evt_exitMentorship = 1,         //解除师徒关系
        evt_doExercise = 2,             //练功
        evt_markGrade = 3,              //出师
        EVT_FELLOW_LIST = 4,            //师兄弟列表
        EVT_PRENTICE_LIST = 5,          //徒弟列表
        EVT_INITIATIVE_GRADUATE = 6,    //传功
        EVT_ENFORCE_UNTIE = 7,          //逐出师门
        EVT_FIND_MASTER = 8,            //找师傅
        EVT_CHECK_INFO = 9,             //查看师徒信息
        EVT_CHAT = 10,                  //与徒弟私聊
        EVT_LIFT = 11,                  //私聊师父
    }
}
