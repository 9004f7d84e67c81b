/*
 * Holds one nearby role or NPC for display and selection, filled by the InitData overload that
 * matches its data type, which sets iType to 3 or 2 accordingly. CompareTo orders instances by
 * distance to the local player, and the lists in RoleAroundManager rely on this when sorting.
 */
using UnityEngine;

/**
 * 角色或是NPC的类。
 * 这个类主要用在显示界面上。
 * 附近角色和附近NPC在选中的时候都会有一个这个类
 **/
public class TargetData : System.IComparable
{
    public long lRoleId;
    public int iType;  // 2 NPC， 3 角色
    public string strName;
    public string function;
    public int iLevel;
    public string strPhoto;
    public Texture2D texPhoto;
    public float fDisWithLocalPlayer;

    public IMonoBehaviour roleScript;
    public GameObject roleObject;
    public Military roleData;
    public NPC npcData;
    public bool isAiPlayer;
    

    public TargetData() { }

    public TargetData(long roleId)
    {
        lRoleId = roleId;
    }

    /**
     * 根据角色的不同来初始化需要的数据
     * playerDatas是角色的数据。 如果和角色相关可以使用这个数据
     * script是角色的脚本，如果程序中想要操作角色可以使用这个脚本类
     * */
    public void InitData(Military playerData, GameObject role, IMonoBehaviour script)
    {
        this.strName = playerData.strName;
        this.iType = 3;
        this.roleObject = role;
        this.roleScript = script;
        this.texPhoto = playerData.texPhoto;
        // script must be a MilitaryState; otherwise the cast yields null and reading the distance
        // throws.
        this.fDisWithLocalPlayer = (script as MilitaryState).DistWithLocalPlayer;
        this.strPhoto = playerData.strIcon;
        this.texPhoto = playerData.texPhoto;
        this.roleData = playerData;
        this.iLevel = playerData.iLevel;
    }

    /**
     * 根据NPC的不同来初始化需要的数据
     * playerDatas是NPC的数据。 如果和NPC相关可以使用这个数据
     * script是NPC的脚本，如果程序中想要操作NPC可以使用这个脚本类
     * */
    public void InitData(NPC playerData, GameObject role, IMonoBehaviour script)
    {
        this.lRoleId = (int)playerData.id;
        this.iType = 2;
        this.strName = playerData.name;
        this.roleObject = role;
        this.roleScript = script;
        // Distance is the square root of the NPC's stored squared distance, so roles and NPCs
        // compare on plain distance.
        this.fDisWithLocalPlayer = (float)System.Math.Sqrt(playerData.sqr_dist);
        this.strPhoto = playerData.strPhoto;
        // Only the first function name is kept, so functionName must have at least one entry.
        this.function = playerData.functionName[0];
        this.texPhoto = playerData.texPhoto;
        this.npcData = playerData;
        this.iLevel = playerData.iLevel;
    }

    /// <summary>
    /// Shallow copy: the script, GameObject, texture and data references are shared with the
    /// original.
    /// </summary>
    public static TargetData Clone(TargetData tar)
    {
        if (tar == null)
        {
            return null;
        }
        TargetData result = new TargetData();
        result.lRoleId = tar.lRoleId;
        result.iType = tar.iType;
        result.iLevel = tar.iLevel;
        result.strName = tar.strName;
        result.strPhoto = tar.strPhoto;
        result.texPhoto = tar.texPhoto;
        result.fDisWithLocalPlayer = tar.fDisWithLocalPlayer;
        result.roleScript = tar.roleScript;
        result.roleData = tar.roleData;
        result.roleObject = tar.roleObject;
        result.npcData = tar.npcData;
        return result;
    }

    public int CompareTo(object obj)
    {
        // Ascending by distance; anything that is not a TargetData compares as equal.
        if (obj is TargetData)
        {
            TargetData tar = (TargetData)obj;
            return this.fDisWithLocalPlayer.CompareTo(tar.fDisWithLocalPlayer);
        }
        return 0;
    }
}
