/*
 * Data for a wing item and its attachment pose. The BornSync constructor copies the wing's
 * identity, model, speed, scale, flight flag and default bone pose, and ComputePos swaps in a pose
 * specific to one general.
 */
using UnityEngine;

public class Wing
{
	//表格里面的属性，不可变
	public int iRealId;              //碎片Id
	public int iTemplateId;          //模板Id
	public string strName;           //名字
	public string strIcon;           //icon
	public string strModel;          //model
	public float fSpeed;             //飞行速度
	public bool isBattle;           //是否带入战斗
	public bool hasSummon;          //是否带有召唤技能
    public bool canFly;              //是否可飞行
    public float fScale = 1;           //放缩系数
    public UnityEngine.GameObject modelShow;//资源
    public Texture2D tex;    //icon
    //可变
    public int iQuality;             //品质
	public string strBlindBones;     //绑定点
	public Vector3 blindPos;         //绑定坐标
	public Vector3 dir;              //绑定方向
	public PosInfo[] posInfo;        //坐标
	public Color skinColor = Color.white;     //颜色
	public float fSurTime;			//剩余时间
	public long recordTime;					//双剑的记录时间

	public class PosInfo{
		public int iGeneral; //武将职业Id
		public Vector3 pos;  //坐标
		public Vector3 dir;  //方向
	};
	
	public Wing ()
	{
	}

	/// <summary>
	/// Fields not copied here, such as iTemplateId, iQuality, posInfo, isBattle and hasSummon, keep
	/// their default values.
	/// </summary>
	public Wing(BornSync born)
	{
		iRealId = (int)born.id;
		strName = born.name;
		strIcon = born.strIcon;
		strModel = born.modelName;
		fSpeed = born.velocity;
		fScale = born.size;
        canFly = born.isFly;
        strBlindBones = born.strBlindBone;
        blindPos = born.position;
        dir = born.dir;
    }

    public void ComputePos(int general)
    {
        // The first entry whose iGeneral matches wins. With a null array, null entries or no
        // match, the current blindPos and dir stay as they are.
        if (posInfo == null)
        {
            return;
        }
        foreach (PosInfo info in posInfo)
        {
            if (info == null)
            {
                continue;
            }
            if (info.iGeneral == general)
            {
                this.blindPos = info.pos;
                this.dir = info.dir;
                break;
            }
        }
    }
}
