/// <summary>
/// Plain data records for quests and touch input. Task holds a quest's texts, NPCs, level limits,
/// category, state, and arrays of item, prize and sub-task records. SubTask holds one objective and
/// its progress, and TouchObject holds the previous and current touched object. None of these types
/// has methods, and the category, goal and state codes are plain public static numbers rather than
/// an enum, matching the byte and short field types.
/// </summary>
public class Task
{
    public static byte STATE_NONE = 0;

    public static byte TYPE_MAIN = 1;
    public static byte TYPE_BRANCH = 2;
    public static byte TYPE_EVERY_DAY = 3;
    public static byte TYPE_ACTION = 4;
    public static byte TYPE_ACHIEVEMENT = 5;
    public static byte TYPE_MAIN_BRANCH = 6;

    //任务类型2
    public static short TYPE2_TALK = 1;
    public static short TYPE2_KILL_MONSTER = 2;
    public static short TYPE2_FIXED_PROP = 3;
    public static short TYPE2_COLLECT_ITEM = 4;
    public static short TYPE2_COLLECT_OTHER = 5;
    public static short TYPE2_FINISH_SECTION = 6;
    public static short TYPE2_MIX = 7;
    public static short TYPE2_EXPLORE = 8;
    public static short TYPE2_DESTORY_MECHANISM = 9;
    public static short TYPE2_CATCH_PET = 10;
    public static short TYPE2_CATCH_STAR_PET = 11;
    public static short TYPE2_SHENGWANG = 12;
    //第二类挑战任务
    public static short TYPE2_SCENE_PASS = 500;
    public static short TYPE2_SCENE_LEVEL = 501;
    public static short TYPE2_MAP_LEVEL = 502;
    public static short TYPE2_CHAPTER_LEVEL = 503;
    public static short TYPE2_ALL_LEVEL = 504;
    //任务状态
    public static byte STATE_ACCEPTED = 1;
    public static byte STATE_COMPLETED = 2;
    //任务状态描述
    public static byte STATE_CANT_ACCEPTE = 5;

    public int id;//任务id
    public string name;//任务名称
    public string des;//任务简介
    public string middle_talk;//任务中对话
    public string jiao_talk;//交任务对话
    public string jie_duibai;//接任务时角色对白
    public string weiwancheng_duibai;//未完成对白
    public string jiao_duibai;//提交任务对白
    public int jie_npc;//接任务npc
    public string jie_dongzuo;//接任务npc动作
    public int jiao_npc;//交任务npc
    public string jiao_dongzuo;//交任务npc动作
    public byte type;//任务类型
    public int xinshou_yindao;//是否任务指南
    public short juese_dengji;//任务最低等级限定
    public short juese_zuigao_dengji;//任务最高等级限定

    /// <summary>
    /// A new Task's byte state defaults to 0, which equals STATE_NONE until a value is assigned.
    /// </summary>
    public byte state;//任务状态
    public string stateString;//状态描述
    public TaskProps[] jie_xuqiu_wupin;//任务接取需求物品
    public TaskProps[] huode_wupin;//任务获得物品
    public TaskProps[] jiangli_wupin;//任务奖励物品
    public TaskPrize[] jiangli_shuzhi;//奖励数值
    public SubTask[] subTasks;//子任务,每个任务可能有多个子任务

    public bool isPropTask;//是否道具任务
}

public class TaskProps
{
    public int id;
    public string name;
    /// <summary>
    /// Stored as a byte, so a count is limited to 0–255.
    /// </summary>
    public byte count;
    public string icon;
    public byte pinzhi;
    public UnityEngine.Texture2D propsTexture;
}

public class TaskPrize
{
    public byte type;
    public int count;
}

public class SubTask
{
    public string content;//任务指引
    public short type;//任务目标类型
    public int object_id;//目标物体id
    public string shouji_id;//分身id
    public short max_count;//最大进度
    /// <summary>
    /// Progress is current_count out of max_count, for example 3 of 10 for a goal of ten. Both
    /// fields are short, so they are capped at 32767.
    /// </summary>
    public short current_count;//目前进度
    public int scene_id;//场景id
    public string point_radius;//点坐标和半径
    public int wupin;//需要的物品Id
    public string dongzuo;//动作
    public int shijian;//所需时间
}

public class TouchObject
{
    public int type;//点击物品的类型
    public long lastSelectObjectID;//最近点选的对象ID
    public int lastSelectType;
    public IMonoBehaviour lastScript;//最近点选的对象脚本
    public IMonoBehaviour script;//当前要进行冻结判断的脚本
    public UnityEngine.GameObject gameObject;//冻结判断的对象
    public bool hasTouch;//是否进行了有效点击
}
