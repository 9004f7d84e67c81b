/*
 * Client-side record of a spawned unit. The BornSync constructor copies the spawn state into flat
 * fields and derives display values from it: real scale, VIP and guild text, titles, fashion
 * overrides, a patrol route and the extra-visual flag. ProcessPatrol turns a "x,z|x,z" string into
 * a route that ends at the spawn position. Title, Fashion, ModelInfo and ModelType are plain data
 * holders used alongside it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 军队信息，MicroThree所需
/// </summary>
public class Military : BaseObject
{
    public int iBigType;
    public int iSmallType;
    public int iTemplateId;     /// 模板id
    public byte profession;     /// 生物种族（0，1，2，3，4）
    public string strModel;
    public int iActionId;
    public int iOldLevel;
    public int iLevel;

    public int iMechanic;

    public int iCurHP;
    public int iCurMP;
    public int iMaxHP;
    public int iMaxMP;
    public float fMoveSpeed;
    public int iRecoveryHP;
    public int iRecoveryMP;
    public int iAttack;
    public int iDefense;
    public float fAttackRange;
    public float fAttackInterval;
    public int iPoFang;
    public int iHit;
    public int iDodge;
    public int iCrit;

    public int iDodgeNeed;
    public int iCritNeed;
    public int iDefenseNeed;

    public float fSize = 1;
    public float fFigureRadius = 0.5f;
    public float fRealScale = 1f;
    public float fVisualScale = 1f;

    public string strName;
    public string strIcon;
    public Texture2D texPhoto;

    public string eventName;

    public bool isInATeam;
    public int iSerialNumber;       /// 服务器标示唯一，用于计算RT

    public int iBornCamp;
    public int iCamp;
    public bool isInSafeZone;

    public float fAlert;
    public int iGoldenGeneral;
	
	public int iEnhancedLevel;
	
	public int iSpirit;
	
	public int iBufferLevel = 1;
	
	public bool isHaveSlowMotion;
	
	public int iCritDeathType;
	
	public int iDeathVisual;
	
	public float fDeathDis;
	
	public int iMaterialType;
	
	public float fVelAddition;
	public float fVelReduction;
	
	public string strBt;
	public float fChaseRadius;
	
	public Vector3[] patrols;
	
	public Title[] allTitles;
	
	public int iVipLevel;
	public Texture2D vipTex;
	public string strVip;

	public Texture2D guildTex;
	public string strGuildTex;
	public string strGuildName;
	
	public string strSkinTex;
	public string strBaseSkinTex;
	
	public Dictionary<ExtraVisual, string> strFashion;
	
	public int iTeamId;
	
	public bool hadExtraVisual;
	
	public bool isHallucination = false;//是否分身
	public bool canBlockEffect = true;
	
	public int iWeaponID;					// 如果是武器的话，装备的武器ID
	public short iWeaponIntensify;
	
	public float fSkinAlpha = 1f;
	
	public Military() { }

    /// <summary>
    /// 所有的士兵信息
    /// </summary>
    public Military(BornSync state)
    {
        SetID(state.id);
        strName = state.name;
        iTemplateId = state.templateId;
        iSerialNumber = state.serialNumber;
        profession = state.profession;

        // The object id, cast to int, doubles as the action id.
        iActionId = (int)state.id;

        iBigType = state.bigType;
        iSmallType = state.smallType;

        strModel = state.modelName;

        iLevel = state.level;

        iCurHP = state.healthPoint;
        iCurMP = state.magicPoint;
        iMaxHP = state.maxHealthPoint;
        iMaxMP = state.maxMagicPoint;
        fMoveSpeed = state.velocity;
        iRecoveryHP = state.recoveryHP;
        iRecoveryMP = state.recoveryMP;
        iAttack = state.attack;
        iDefense = state.defense;
        fAttackInterval = state.attInterval;

        iPoFang = state.poFang;
        iHit = state.hit;
        iDodge = state.dodge;
        iCrit = state.crit;
        iDefenseNeed = state.defenseNeed;
        iCritNeed = state.critNeed;
        iDodgeNeed = state.dodgeNeed;

        strIcon = state.strIcon;

        fAlert = state.alert;

        iBornCamp = state.bornCamp;
        iCamp = state.camp;
        isHaveSlowMotion = state.isHaveSlowMotion;

        fSize = state.size;
        fFigureRadius = state.figureRadius;
        // Real scale is size × figure radius × 2; for example size 1.5 with radius 0.5 gives 1.5.
        fRealScale = fSize * fFigureRadius * 2;
        fVisualScale = state.visualScale;

        iGoldenGeneral = state.goldenGeneral;
		
		iEnhancedLevel = state.enhancedLevel;
		
		iSpirit = state.spirit;

        // 机关类型，死亡类型和死亡量
        iCritDeathType = state.iDeathType;
        iDeathVisual = state.iDeathVisual;
        fDeathDis = state.deathDis;
        iMaterialType = state.materialType;

        // Status flags always start at 0 on spawn, whatever the spawn state holds.
        iMechanic = 0;

        iBufferLevel = state.bufferLevel;

        fChaseRadius = state.chaseRadius;

        iVipLevel = state.vipLevel;
        // Built from the level number; for example level 3 gives "vip_3".
        strVip = "vip_" + iVipLevel;

        strGuildName = state.strGuild;

        fSkinAlpha = state.skinAlpha;

        iTeamId = state.teamId;
        
		isHallucination = state.isHallucination;
		
		// A clone (isHallucination) never blocks effects, while every other unit does.
		canBlockEffect = !isHallucination;
		
        // The duty name is appended after two spaces only when the guild name is neither null nor
        // empty.
        if (strGuildName != null && strGuildName != string.Empty)
        {
            strGuildName += String.Format("  {0}", GuildManager.DutyName(state.guildDuty));
        }

        strGuildTex = state.strGuildTex;

        // Each title is rebuilt as a new Title carrying only its icon and type, so rect and tex
        // stay at their defaults. allTitles stays null when the state has no titles.
        if (state.titles != null)
        {
            allTitles = new Title[state.titles.Length];

            for (int i = 0; i < allTitles.Length; i++)
            {
                allTitles[i] = new Title();
                allTitles[i].strIcon = state.titles[i].strIcon;
                allTitles[i].titleType = state.titles[i].titleType;
            }
        }

        // The spawn position is passed in so the route can end at it.
        ProcessPatrol(state.strPatrol, state.position);

        // Event ids of 0 or below mean no event, and eventName is left null.
        if (state.eventID > 0)
        {
            eventName = state.eventID.ToString();
        }
        else
        {
            eventName = null;
        }

        // 处理士兵的特殊衣服
        strBaseSkinTex = strModel + "_tietu";

        // Null entries are skipped, and a later entry of the same type replaces an earlier one.
        // strFashion stays null when the state has no fashion entries.
        if (state.fashion != null && state.fashion.Length > 0)
        {
            strFashion = new Dictionary<ExtraVisual, string>();

            foreach (Fashion fashio in state.fashion)
            {
                if (fashio == null)
                {
                    continue;
                }

                if (!strFashion.ContainsKey(fashio.type))
                {
                    strFashion.Add(fashio.type, null);
                }
                strFashion[fashio.type] = fashio.strModel;
            }
        }

		// Limit-tower monsters and units of big type 0 or 3 get extra visuals; all others do not.
		if( state.isLimitTowerMonster || iBigType == 3 
			|| iBigType == 0 )
		{
			hadExtraVisual = true;
		}
		else
		{
			hadExtraVisual = false;
		}
    }
    
    /// <summary>
    /// Splits the text on '|' into points and each point on ',' into coordinates. A point with
    /// fewer than two parts is skipped, and parsed values become x and z with y set to 0. For
    /// example "1,2|3,4" with spawn position P gives (1,0,2), (3,0,4), P. When no point parses,
    /// patrols is left unchanged. float.Parse throws on text that is not a number.
    /// </summary>
    private void ProcessPatrol(string pa, Vector3 bornPos)
    {
        if (pa == null)
        {
            return;
        }

        string[] split1 = pa.Split('|');

        // Sized for every segment, but only the first length entries are filled; patrols gets a
        // trimmed copy plus one extra slot for the spawn position.
        Vector3[] all = new Vector3[split1.Length];
        int length = 0;

        for (int i = 0; i < split1.Length; i++)
        {
            string[] split2 = split1[i].Split(',');

            if (split2.Length > 1)
            {
                all[length] = new Vector3(float.Parse(split2[0]), 0, float.Parse(split2[1]));
                length++;
            }
        }

        if (length > 0)
        {
            patrols = new Vector3[length + 1];
            for (int i = 0; i < length; i++)
            {
                patrols[i] = all[i];
            }
            patrols[length] = bornPos;
        }
    }
}

public class Title
{
    public TitleType titleType;
    public Rect rect;
    public string strIcon;
    public Texture2D tex;
    public Title()
    {

    }
}

public class Fashion
{
    public ExtraVisual type;

    public string strModel;

    public Fashion()
    {

    }
}

public class ModelInfo
{
    public int iModel;
    public float fRadius;
    public float fMoveSpeed;
    public int iMatrType;
    public int iDieType;
    public int iDieVisual;
    public float fDieDist;
}

public class ModelType
{
    public static int TYPE_GENERAL = 1;
    public static int TYPE_SOLDIER = 2;
    public static int TYPE_UNIT = 3;
    public static int TYPE_TROOPS = 4;
	/// <summary>
	/// This field has no initializer, so its value is 0.
	/// </summary>
	public static int TYPE_BUILDING;
}
