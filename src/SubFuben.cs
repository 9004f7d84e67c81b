/*
 * Holds data for one sub-dungeon entry and its item awards, with static Clone helpers that copy
 * them field by field. The award array is copied element by element through Award.Clone, so the
 * copy's array and Award objects are new and can change without touching the source.
 */
using UnityEngine;

public class SubFuben
{
    public int iChapterIndex;
    public int iMainFubenIndex;
    public int iCroID;
    public string strName;
    public Texture2D icon;
    public string strIcon;
    public int iAppraisal;
    public int iFront;
    public string strDes;
    public int iSpentTili;
    public int iSurpTime;
    public int iSurpBuyTime;
    public int iEliteCrossing;
    public Award[] propsAward;
    public string strNumeAward;
    public bool isTeam;
    public int iIndex;
    public int iVipLevel;
    public int iTask;
    public bool isCanTeacher;
    public int iFighting;
    /// <summary>
    /// Clone overwrites state and iEnterTime, but it does not copy iEliteIndex, so a clone keeps -1
    /// there.
    /// </summary>
    public byte state = 2;
    public int iEnterTime = -1;
    public int iEliteIndex = -1;

    /// <summary>
    /// Reads the player's current VIP level at construction; Clone then replaces it with the
    /// source's stored value.
    /// </summary>
    public SubFuben()
    {
        iVipLevel = VIPManager.iPlayerVIPLevel;
    }

    public static SubFuben Clone(SubFuben sub)
    {
        if (sub == null)
        {
            return null;
        }

        // The icon texture is not copied, so the clone's icon is null.
        SubFuben clone = new SubFuben();
        clone.iChapterIndex = sub.iChapterIndex;
        clone.iMainFubenIndex = sub.iMainFubenIndex;
        clone.iCroID = sub.iCroID;
        clone.strName = sub.strName;
        clone.strIcon = sub.strIcon;
        clone.iAppraisal = sub.iAppraisal;
        clone.iFront = sub.iFront;
        clone.state = sub.state;
        clone.strDes = sub.strDes;
        clone.iSpentTili = sub.iSpentTili;
        clone.iEnterTime = sub.iEnterTime;
        clone.iSurpTime = sub.iSurpTime;
        clone.iSurpBuyTime = sub.iSurpBuyTime;
        clone.iEliteCrossing = sub.iEliteCrossing;
        clone.strNumeAward = sub.strNumeAward;
        clone.isTeam = sub.isTeam;
        clone.iIndex = sub.iIndex;
        clone.iVipLevel = sub.iVipLevel;
        clone.iTask = sub.iTask;
        clone.isCanTeacher = sub.isCanTeacher;
        clone.iFighting = sub.iFighting;

        // A null award array stays null in the clone, and a null element stays null because
        // Award.Clone returns null for it.
        if (sub.propsAward != null)
        {
            clone.propsAward = new Award[sub.propsAward.Length];
            for (int i = 0; i < sub.propsAward.Length; i++)
            {
                clone.propsAward[i] = Award.Clone(sub.propsAward[i]);
            }
        }

        return clone;
    }
}

public class Award
{
    public string strIcon;
    public string strName;
    public int iProps;
    public int iPinzhi;
    public string strDes;
    public Texture2D icon;

    /// <summary>
    /// Copies the text and numeric fields only; icon stays null on the copy.
    /// </summary>
    public static Award Clone(Award aw)
    {
        if (aw == null)
        {
            return null;
        }

        Award clone = new Award();
        clone.strIcon = aw.strIcon;
        clone.strName = aw.strName;
        clone.iProps = aw.iProps;
        clone.iPinzhi = aw.iPinzhi;
        clone.strDes = aw.strDes;
        return clone;
    }
}
