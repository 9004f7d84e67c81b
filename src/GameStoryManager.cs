/*
 * Loads story definitions from a binary data file into a static array that every instance shares,
 * and chooses which story to play when a scene is entered. InitStoryInfo(true) reads a count, then
 * for each story a level id, a task id, a type byte and three '|'-separated strings, whose items
 * are split on '#' into picture-and-words or dialog entries; InitStoryInfo(false) drops the array.
 * CheckPlayStory looks up the scene's stories through Control's gameStoryManager and queues a
 * GameStroyGUI through the GUI manager for the first one that qualifies.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStoryManager
{
    /// <summary>
    /// The loader fills strPic, strWords, iTime, strAudio and strNeedStop; texPic, cPicColor,
    /// isPicShow, isModifyAlpha and iAudioIndex are not set here.
    /// </summary>
    public class PicAndWordsInfo
    {
        public string strPic;
        public Texture2D texPic;
        public Color cPicColor;
        public bool isPicShow;
        public bool isModifyAlpha;
        public string strWords;
        public int iTime;
        public string strAudio;
        public int iAudioIndex;
        public string strNeedStop;
    }

    /// <summary>
    /// Filled from four '#'-separated fields; texPic is not set here.
    /// </summary>
    public class DialogInfo
    {
        public int iPosition;
        public string strPic;
        public Texture2D texPic;
        public string strName;
        public string strWords;
    }

    public class StoryInfo
    {
        /// <summary>
        /// 剧情类型
        /// </summary>
        public EnumStoryType storyType;
        /// <summary>
        /// 关卡ID，只有在从关卡副本中进入的才会播放
        /// </summary>
        public int iGuanQiaID;
        /// <summary>
        /// 任务ID -1为 为没有关联任务
        /// </summary>
        public int iRenWuID;
        /// <summary>
        /// 旁白剧情
        /// </summary>
        public string[] wordsInfos;
        /// <summary>
        /// 图文剧情
        /// </summary>
        public PicAndWordsInfo[] picAndWordsInfos;
        /// <summary>
        /// 对话剧情
        /// </summary>
        public DialogInfo[] dialogInfos; 
    }

    /// <summary>
    /// Static, so every instance reads the same data; null until InitStoryInfo(true) loads at least
    /// one story, and again after InitStoryInfo(false).
    /// </summary>
    public static StoryInfo[] aStoryInfos = null;

    public GameStoryManager() { }
    public GameStoryManager(Control control)
    {
        Control = control;
    }

    private Control control;
    public Control Control
    {
        get { return control; }
        set { control = value; }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="isInit">true为初始化</param>
    public void InitStoryInfo(bool isInit)
    {
        if (isInit == true)
        {
            // The file is read in sequence, so the order of the Get calls must match the layout: a
            // short count, then for each story an int, an int, a byte and three strings.
            FileIO file = new FileIO("d", "ti_juqing_xinxi.dat", true);
            if (file != null && file.CheckFile() == true)
            {
                int iAmount = file.GetShort();
                // A count of zero or less returns early and leaves aStoryInfos as it was.
                if (iAmount <= 0)
                {
                    return;
                }

                aStoryInfos = new StoryInfo[iAmount];
                for (int i = 0; i < iAmount; ++i)
                {
                    aStoryInfos[i] = new StoryInfo();
                    aStoryInfos[i].iGuanQiaID = file.GetInt();
                    aStoryInfos[i].iRenWuID = file.GetInt();
                    aStoryInfos[i].storyType = (EnumStoryType)file.GetByte();

                    string strWordsInfo = file.GetString();
                    // "-1" or an empty string marks a missing section, and the matching field
                    // stays null.
                    if(strWordsInfo != null && strWordsInfo != "-1" && strWordsInfo.Length > 0)
                    {
                        aStoryInfos[i].wordsInfos = strWordsInfo.Split('|');
                    }

                    string strPicAndWordsInfo = file.GetString();
                    if (strPicAndWordsInfo != null && strPicAndWordsInfo != "-1" && strPicAndWordsInfo.Length > 0)
                    {
                        string[] aStrPicAndWords = strPicAndWordsInfo.Split('|');
                        aStoryInfos[i].picAndWordsInfos = new PicAndWordsInfo[aStrPicAndWords.Length];
                        for (int j = 0; j < aStrPicAndWords.Length; ++j)
                        {
                            aStoryInfos[i].picAndWordsInfos[j] = new PicAndWordsInfo();
                            // An item such as "a#b#3#c#1" splits into five parts; an item with any
                            // other count stays an entry with null strings and iTime 0, and a
                            // non-numeric time also leaves 0.
                            string[] aStrContent = aStrPicAndWords[j].Split('#');
                            if (aStrContent.Length != 5)
                            {
                                continue;
                            }

                            aStoryInfos[i].picAndWordsInfos[j].strPic = aStrContent[0];
                            aStoryInfos[i].picAndWordsInfos[j].strWords = aStrContent[1];
                            int.TryParse(aStrContent[2], out aStoryInfos[i].picAndWordsInfos[j].iTime);
                            aStoryInfos[i].picAndWordsInfos[j].strAudio = aStrContent[3];
                            aStoryInfos[i].picAndWordsInfos[j].strNeedStop = aStrContent[4];
                        }
                    }

                    string strDialogInfo = file.GetString();
                    if (strDialogInfo != null && strDialogInfo != "-1" && strDialogInfo.Length > 0)
                    {
                        string[] aStrDialogInfos = strDialogInfo.Split('|');
                        aStoryInfos[i].dialogInfos = new DialogInfo[aStrDialogInfos.Length];
                        for (int j = 0; j < aStrDialogInfos.Length; ++j)
                        {
                            aStoryInfos[i].dialogInfos[j] = new DialogInfo();
                            string[] aStrContent = aStrDialogInfos[j].Split('#');
                            // Dialog items need exactly four parts; other items stay empty
                            // entries, and a non-numeric position stays 0.
                            if (aStrContent.Length != 4)
                            {
                                continue;
                            }

                            int.TryParse(aStrContent[0], out aStoryInfos[i].dialogInfos[j].iPosition);
                            aStoryInfos[i].dialogInfos[j].strPic = aStrContent[1];
                            aStoryInfos[i].dialogInfos[j].strName = aStrContent[2];
                            aStoryInfos[i].dialogInfos[j].strWords = aStrContent[3];
                        }
                    }
                }
            }
            file.Close();
        }
        else
        {
            //destroy
            aStoryInfos = null;
        }
    }

    /// <summary>
    /// Returns null, not an empty list, when nothing is loaded or no story has this level id.
    /// </summary>
    public List<StoryInfo> FindStoryByScene(int iSceneID)
    {
        if (aStoryInfos == null)
        {
            return null;
        }

        List<StoryInfo> infos = new List<StoryInfo>();
        for (int i = 0; i < aStoryInfos.Length; ++i)
        {
            if (aStoryInfos[i].iGuanQiaID == iSceneID)
            {
                infos.Add(aStoryInfos[i]);
            }
        }

        if (infos.Count > 0)
            return infos;
        else
            return null;
    }

    /// <summary>
    /// Stories are checked in file order and at most one is opened: the first with no task (-1), a
    /// task equal to iZhiDingRenWuID, or a task the player has accepted; for stories with task 5
    /// (not accepted) and then -1, the second plays.
    /// </summary>
    public void CheckPlayStory(int serverSceneID, int iZhiDingRenWuID = -1)
    {
        List<GameStoryManager.StoryInfo> stories = Control.gameStoryManager.FindStoryByScene(serverSceneID);
        if (stories != null)
        {
            for (int i = 0; i < stories.Count; ++i)
            {
                if (stories[i].iRenWuID == -1)
                {
                    // OpenGUI only queues the window, so the story appears on the GUI manager's
                    // next Update.
                    Control.guiManager.OpenGUI(new GameStroyGUI(stories[i]));
                    break;
                }
                else if (iZhiDingRenWuID != -1 && stories[i].iRenWuID == iZhiDingRenWuID)
                {
                    Control.guiManager.OpenGUI(new GameStroyGUI(stories[i]));
                    break;
                }
                else
                {
                    Task task;
                    if (Control.taskManager.tasks.TryGetValue(stories[i].iRenWuID, out task))
                    {
                        if (task != null && task.state == Task.STATE_ACCEPTED)
                        {
                            Control.guiManager.OpenGUI(new GameStroyGUI(stories[i]));
                            break;
                        }
                    }
                }  
            }
        }
    }

}
