/*
 * Keeps the player's pet roster and the server-sent pet configuration in static fields, and
 * translates between that state and server messages for each pet action. Most public Handle
 * methods take an isReq flag. When it is true they build and send a request; when it is false they
 * parse the server's reply. A reply starts with a short status code: 0 means success, and the
 * other values mostly pick a tip shown through TipsInfoGUI. Replies are read in a fixed field
 * order, so each branch must consume exactly the fields the server writes, including ones it
 * discards. A status 0 HandleGetAllPet reply fills allPets and the level and quality tables. Most
 * other reply handlers return early while allPets is null, and ComputeInheritInfo reads those
 * tables to preview an inheritance.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using UnityEngine;

/// <summary>
/// Instances hold only currCatchPet. The roster, tables and item descriptors are static, so a new
/// PetManager instance sees data that an earlier instance loaded.
/// </summary>
public class PetManager
{
    /// <summary>
    /// Bit flags for the pickup quality filter stored in iPickUp. Each quality owns one bit, so
    /// several qualities combine with bitwise OR and are tested with AND. For example, PICK_BLUE |
    /// PICK_PURPLE is 0x08 + 0x10 = 0x18.
    /// </summary>
    public const int PICK_GREY = 0X01;
    public const int PICK_WHITE = 0X02;
    public const int PICK_GREEN = 0X04;
    public const int PICK_BLUE = 0X08;
    public const int PICK_PURPLE = 0X10;
    public const int PICK_ORANGE = 0X20;
    public const int PICK_GOLDEN = 0X40;
    /// <summary>
    /// All seven quality bits together: 0x01 + 0x02 + 0x04 + 0x08 + 0x10 + 0x20 + 0x40 = 0x7F, or
    /// 127. FreeData restores iPickUp to this value.
    /// </summary>
    public const int PICK_ALL = 0X7f;

    /// <summary>
    /// These three counts fix the sizes of the skill arrays that HandleGetAllPet gives each Pet: 4
    /// passive slots, 2 innate slots (through MAX_INITIATIVE_COUNT) and 2 universal slots. Extra
    /// skills in a reply are read and dropped.
    /// </summary>
    public const int MAX_PASSIVITY_COUNT = 4;           ///被动技能最大数量 
    public const int MAX_INITIATIVE_COUNT = 2;          ///主动技能最大数量
    public const int MAX_UNIVERSAL_COUNT = 2;           ///通用技能最大数量

    /// <summary>
    /// Every field from here to iPickUp except currCatchPet is static, so all instances share one
    /// summoned-pet state and one roster.
    /// </summary>
    public static bool isSummoned = false;              ///是否已经召唤了宠物
    public static int iMaxPetCount = 0;                  ///最大宠物数量
    public static int iCurrPetCount = 0;                 ///当前已有宠物数量
    /// <summary>
    /// Created by the first HandleGetAllPet reply with status 0 to 3. FreeData only empties it and
    /// never sets it back to null. Most reply handlers return early while it is null.
    /// </summary>
    public static List<Pet> allPets;                    ///所有宠物列表
    /// <summary>
    /// Set to true only after a status 0 full roster has been processed, and set back to false by
    /// FreeData.
    /// </summary>
    public static bool isHadGetInfo = false;	        ///是否已经得到宠物信息
    public static PetState currPetState;                ///当前宠物状态
    public static GameObject currPetGb;                 ///当前召唤的宠物GameObject
    public static Transform currPetTrans;               ///当前召唤的宠物Transfrom
    public static BasicAttr currBasicAttr;              ///当前召唤的宠物基本属性
    /// <summary>
    /// Pets are matched to this record by comparing its iTemplateId with Pet.iRealId.
    /// HandleLevelUp, HandleGetExpe, HandleChangeName and SetCurrPetExp copy level, experience and
    /// name into it when the ids match.
    /// </summary>
    public static CombatPet currRealAttr;               ///获取其实时属性

    /// <summary>
    /// The four item descriptors are created together by the first roster reply and refilled in
    /// place only by a status 0 reply. A later status 1 to 3 reply leaves their contents as they
    /// were.
    /// </summary>
    public static NeedGoods backZeroGoods;              ///归元丹信息
    public static NeedGoods resetAptitudeGoods;         ///洗练道具名称
    public static NeedGoods imprLoyaltyGoods;           ///忠诚道具名称
    public static NeedGoods catchNeedGoods;             ///捕捉需要道具名称

    /// <summary>
    /// Filled only by a status 0 roster reply, each from one byte of the message.
    /// </summary>
    public static int iCallLoyalty = 0;                  ///召唤宠物需要的最低忠诚度	
    public static int iDieLoyalty = 0;                   ///宠物死亡减少的忠诚度
    /// <summary>
    /// Read from the status 0 roster reply. When a status 3 roster reply (a catch) arrives, this
    /// amount is subtracted locally from the player's YinYuanBao.
    /// </summary>
    public static int iCatchMoney = 0;                   ///捕捉宠物需要的元宝数量
    /// <summary>
    /// These two hold the largest level and quality numbers found in any status 0 table. Their
    /// comparisons only ever raise them, and FreeData does not reset them.
    /// </summary>
    public static int iMaxLevel = 0;                     ///宠物最大等级 
    public static int iMaxQuality = 0;                   ///宠物最大品阶

    /// <summary>
    /// Stored in the order the server sends the entries; the level number that comes with each
    /// entry only feeds iMaxLevel. ComputeInheritInfo reads index i as the experience needed to
    /// leave level i+1. For example, with [100, 200, 300] a level 3 pet has spent 100 + 200 = 300
    /// experience.
    /// </summary>
    public static int[] petLevelNeedExp;                ///宠物升级所需要的经验
    /// <summary>
    /// ComputeInheritInfo indexes this table by quality minus one, clamped to its bounds. Like the
    /// level table, it is filled in arrival order, and the quality byte sent with each ratio only
    /// raises iMaxQuality.
    /// </summary>
    public static float[] petQualityRatio;              ///不同品质的宠物的转化为人物经验的系数

    /// <summary>
    /// The only instance field. InterruptCatchPet forwards to it only while it is set.
    /// </summary>
    public PetForCatch currCatchPet = null;             ///当前捕捉的宠物 

    /// <summary>
    /// Set by HandleLoyaltySync from an int in the message. UseAnxinwanMedicine uses it as the
    /// target pet id when allPets is null.
    /// </summary>
    public static int iCurrPetId;


    public static int iOnceCulture = 2;                 ///每次培养加入的 培养值
    public static bool isPickUp = true;                 ///是否拾取	
    public static int iPickUp = PICK_ALL;                ///拾取类型

    /// <summary>
    /// 守护消失
    /// </summary>
    void DisbandDaemon()
    {
        // Does nothing until a summoned pet state exists. The false argument is passed straight
        // through to PetState.DestroySelf, and currPetState keeps its reference afterwards.
        if (currPetState != null)
        {
            currPetState.DestroySelf(false);
        }
    }

    /// <summary>
    /// 清空数据
    /// </summary>
    public void FreeData()
    {
        // Restores the pickup filter and switch to their defaults, PICK_ALL and true, before the
        // roster is dropped.
        iPickUp = PICK_ALL;
        isPickUp = true;

        // The list instance is kept and only emptied. Later handlers therefore see an empty roster
        // instead of null, and HandleGetAllPet refills the same object.
        if (allPets != null)
        {
            allPets.Clear();
        }
        // Cleared so that the next status 0 roster reply marks the data as loaded again.
        isHadGetInfo = false;

        // Only references are dropped here; icons and models held by the cleared pets are not
        // released. Call FreeSkillIcons and FreePetModels before FreeData: afterwards the list is
        // empty and both return at once. iCurrPetCount, iMaxPetCount, the tables and the goods
        // descriptors keep their values.
        currPetGb = null;
        currPetState = null;
        currRealAttr = null;
        currBasicAttr = null;
    }

    /// <summary>
    /// 中断捕捉宠物
    /// </summary>
    public void InterruptCatchPet()
    {
        // Does nothing when no catch is in progress. Otherwise the catch object performs the
        // interruption itself.
        if (currCatchPet != null)
        {
            currCatchPet.InterruptCatch();
        }
    }

    /// <summary>
    /// 加载技能图标
    /// </summary>
    public void LoadSkillIcons()
    {
        // A missing or empty roster makes this a no-op, which also covers calls made before the
        // first roster reply.
        if (allPets == null || allPets.Count < 1)
        {
            return;
        }

        // Visits every entry, including null ones, which LoadSkillIcon skips.
        foreach (Pet pet in allPets)
        {
            LoadSkillIcon(pet);
        }
    }

    /// <summary>
    /// 加载技能图标
    /// </summary>
    private void LoadSkillIcon(Pet pet)
    {
        // A null pet is skipped so the remaining pets in the loop still get their icons.
        if (pet == null)
        {
            return;
        }
        // All three skill groups are treated the same way. Null slots and slots with a skill id of
        // 0 or below get no icon. Every other slot gets a 60 by 60 icon loaded by its strIcon name
        // and stored on the skill.
        if (pet.inBornSkill != null && pet.inBornSkill.Length > 0)
        {
            for (int i = 0; i < pet.inBornSkill.Length; i++)
            {
                if (pet.inBornSkill[i] == null || pet.inBornSkill[i].iSkillId <= 0)
                {
                    continue;
                }
                // FreeSkillIcon later releases this icon through Resource.FreeIcon, keyed by the
                // same strIcon name. The name must still match the loaded icon when it is freed.
                pet.inBornSkill[i].icon = Resource.GetIcon(pet.inBornSkill[i].strIcon,60,60);
            }
        }
        if (pet.universalSkill != null && pet.universalSkill.Length > 0)
        {
            for (int i = 0; i < pet.universalSkill.Length; i++)
            {
                if (pet.universalSkill[i] == null || pet.universalSkill[i].iSkillId <= 0)
                {
                    continue;
                }
                pet.universalSkill[i].icon = Resource.GetIcon(pet.universalSkill[i].strIcon, 60, 60);
            }
        }
        if (pet.passivitySkill != null && pet.passivitySkill.Length > 0)
        {
            for (int i = 0; i < pet.passivitySkill.Length; i++)
            {
                if (pet.passivitySkill[i] == null || pet.passivitySkill[i].iSkillId <= 0)
                {
                    continue;
                }
                pet.passivitySkill[i].icon = Resource.GetIcon(pet.passivitySkill[i].strIcon, 60, 60);
            }
        }
    }


    /// <summary>
    /// 释放技能图标
    /// </summary>
    public void FreeSkillIcons()
    {
        // A missing or empty roster makes this a no-op. Because FreeData empties the list, this
        // must run before FreeData to release anything.
        if (allPets == null || allPets.Count < 1)
        {
            return;
        }

        foreach (Pet pet in allPets)
        {
            FreeSkillIcon(pet);
        }
    }

    /// <summary>
    /// 释放技能图标
    /// </summary>
    private void FreeSkillIcon(Pet pet)
    {
        // A null pet is skipped so the other pets are still processed.
        if (pet == null)
        {
            return;
        }

        // Slots are chosen by whether an icon is held, not by skill id, so only icons that were
        // actually loaded are freed. Setting icon to null afterwards makes a second call a no-op
        // for that slot.
        if (pet.inBornSkill != null && pet.inBornSkill.Length > 0)
        {
            for (int i = 0; i < pet.inBornSkill.Length; i++)
            {
                if (pet.inBornSkill[i] == null || pet.inBornSkill[i].icon == null)
                {
                    continue;
                }
                // Released by name, using the same key that Resource.GetIcon received when the
                // icon was loaded.
                Resource.FreeIcon(pet.inBornSkill[i].strIcon);
                pet.inBornSkill[i].icon = null;
            }
        }
        if (pet.universalSkill != null && pet.universalSkill.Length > 0)
        {
            for (int i = 0; i < pet.universalSkill.Length; i++)
            {
                if (pet.universalSkill[i] == null || pet.universalSkill[i].icon == null)
                {
                    continue;
                }
                Resource.FreeIcon(pet.universalSkill[i].strIcon);
                pet.universalSkill[i].icon = null;
            }
        }
        if (pet.passivitySkill != null && pet.passivitySkill.Length > 0)
        {
            for (int i = 0; i < pet.passivitySkill.Length; i++)
            {
                if (pet.passivitySkill[i] == null || pet.passivitySkill[i].icon == null)
                {
                    continue;
                }
                Resource.FreeIcon(pet.passivitySkill[i].strIcon);
                pet.passivitySkill[i].icon = null;
            }
        }
    }

    /// <summary>
    /// 加载宠物模型
    /// </summary>
    public void LoadPetModels(int guiEvent = 901)
    {
        // guiEvent travels with each request as BornSync.smallType. The default, 901, is the value
        // SetModelShow routes to the pet window; 906 routes to the inherit window.
        if (allPets == null || allPets.Count < 1)
        {
            return;
        }

        // One view-model request is issued per pet; null entries are skipped inside LoadPetModel.
        foreach (Pet pet in allPets)
        {
            LoadPetModel(pet,guiEvent);
        }
    }

    /// <summary>
    /// 加载宠物模型
    /// </summary>
    private void LoadPetModel(Pet pet, int guiEvent = 901)
    {
        if (pet == null)
        {
            return;
        }
        // Builds a view-model spawn request (bigType ACTOR_VIEW_MODEL), not a world actor. It
        // copies the pet's id, name, model, scale and skin colour. SetModelShow later looks pets
        // up by this same iRealId.
        BornSync bs = new BornSync();
        bs.bigType = ActorManager.ACTOR_VIEW_MODEL;
        bs.smallType = guiEvent;
        // iRealId is cast to long for the BornSync id. Actors spawned by HandleCallPet instead use
        // a long id taken directly from the server message.
        bs.id = (long)pet.iRealId;
        bs.name = pet.strName;
        bs.modelName = pet.strModel;
        bs.size = pet.fScale;
        bs.skinColor = pet.skinColor;

        // Hands the request to the actor manager and returns; this method neither waits for nor
        // returns the model.
        Control.actorManager.SetActorBornSyncState(bs);
    }

    /// <summary>
    /// 释放宠物模型
    /// </summary>
    public void FreePetModels()
    {
        // A missing or empty roster makes this a no-op, so it must run before FreeData to destroy
        // anything.
        if (allPets == null || allPets.Count < 1)
        {
            return;
        }

        foreach (Pet pet in allPets)
        {
            FreePetModel(pet);
        }
    }

    /// <summary>
    /// 释放宠物模型
    /// </summary>
    private void FreePetModel(Pet pet)
    {
        // A null pet is skipped so the other pets are still processed.
        if (pet == null)
        {
            return;
        }

        // UnityEngine.Object converts to false both when the reference is null and when the object
        // is already destroyed, so a model torn down elsewhere is skipped. The field is then
        // nulled, so a repeat call does nothing.
        if (pet.modelShow)
        {
            // Unity's Destroy takes effect at the end of the current frame, so the object can
            // still be seen until then.
            GameObject.Destroy(pet.modelShow);
            pet.modelShow = null;
        }
    }

    /// <summary>
    /// 计算传承下宠物的属性
    /// </summary>
    /// <param name="normal">是否是普通传承</param>
    /// <param name="inherit">传承源宠物</param>
    /// <param name="beInherit">被传承宠物</param>
    /// <param name="level">传承后的等级</param>
    /// <param name="exp">传承后的经验</param>
    /// <param name="upExp">传承后升级所需要的经验</param>
    public static bool ComputeInheritInfo(bool normal, Pet inherit, Pet beInherit, ref int level, ref int exp, ref int upExp)
    {
        // Returns false without touching the ref outputs when either pet or either table is
        // missing. Callers should read level, exp and upExp only when the result is true.
        if (inherit == null || beInherit == null)
        {
            return false;
        }

        if (petLevelNeedExp == null)
        {
            return false;
        }

        if (petQualityRatio == null)
        {
            return false;
        }

        // Step 1 totals the experience the source pet has spent on the levels below its own. With
        // the table [100, 200, 300, 400] and a source at level 3, indexes 0 and 1 pass the test (i
        // + 1) < 3, giving 100 + 200 = 300. The loop stops at index 2 and never reads past the
        // table end.
        float totalExp = 0;

        for (int i = 0; i < petLevelNeedExp.Length; i++)
        {
            if ((i + 1) < inherit.iLevel)
            {
                totalExp += petLevelNeedExp[i];
            }
            else
            {
                break;
            }
        }

        // Step 2 adds the experience earned inside the current level. Continuing the example, an
        // iCurExpe of 50 gives 350.
        totalExp += inherit.iCurExpe;                                            ///最低级别的宠物所拥有的经验+当前经验           

        // Quality q uses ratio index q - 1, clamped so that quality 0 takes the first ratio and a
        // quality past the table takes the last. Quality 2 with a ratio of 0.5 turns 350 into 175.
        // The table must have at least one entry: with zero entries the clamp returns -1 and the
        // lookup throws IndexOutOfRangeException.
        int index = Mathf.Clamp(inherit.iQuality - 1, 0, petQualityRatio.Length - 1);
        totalExp *= petQualityRatio[index];                                         ///传承出来的经验                        

        // Step 3 scales by the source pet's own normal or special inheritance ratio from the
        // roster reply. A normal ratio of 0.8 turns 175 into 140.
        if (normal == true)
        {
            totalExp *= inherit.fNormalInheritRatio;
        }
        else
        {
            totalExp *= inherit.fSpecialInheritRatio;
        }

        int be_inherit_level = beInherit.iLevel;

        // When the target's level is at or beyond the table length, there is no entry for its next
        // level. The method shows an error tip and returns false with the outputs unchanged.
        if (be_inherit_level >= petLevelNeedExp.Length)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(
                                            (int)TipsInfoGUI.TipsType.ERROR,
                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                            "等级信息错误"
                                        )
                                      );
            return false;
        }

        // Step 4, case A: the transferred experience covers what the target still lacks for its
        // current level, iUpdateExpe minus iCurExpe. With the target at level 1, iCurExpe 0,
        // iUpdateExpe 100 and 140 transferred, the target reaches level 2 with 40 left over.
        if (totalExp >= (beInherit.iUpdateExpe - beInherit.iCurExpe))                                 ///传承出来的经验超过一级
        {
            level = beInherit.iLevel + 1;
            exp = 0;

            totalExp -= (beInherit.iUpdateExpe - beInherit.iCurExpe);

            // If the transfer exactly filled the first level, nothing remains. exp then stays 0
            // and no further levels are tried.
            if (totalExp > 0)
            {
                // Further levels are taken from the table, starting at the entry for the new
                // level, index level - 1. The test is strictly greater, so a remainder equal to
                // the next requirement stays as experience instead of levelling. In the example,
                // 40 against the level 2 entry of 200 fails, leaving level 2 with exp 40. The loop
                // ends at the table end, so level can reach at most the table length plus one.
                for (int i = level - 1; i < petLevelNeedExp.Length; i++)
                {
                    if ((totalExp - petLevelNeedExp[i])> 0)
                    {
                        level++;
                        totalExp -= petLevelNeedExp[i];
                    }
                    else
                    {
                        break;
                    }
                }

                // Truncates the floating remainder to an int.
                exp = (int)totalExp;
            }

            // upExp becomes the requirement of the final level, so level 2 reads index 1 and gives
            // 200. If levelling ran past the table, the target's old iUpdateExpe is reported
            // instead.
            if ((level - 1) < petLevelNeedExp.Length && (level - 1) >= 0)
            {
                upExp = petLevelNeedExp[level - 1];
            }
            else
            {
                upExp = beInherit.iUpdateExpe;
            }
        }
        else
        {
            // Case B: not enough to level. The level output is set to 1, and the transfer is added
            // to the target's current experience. For example, 60 transferred onto 10 of 100 gives
            // level 1, exp 70 and upExp 100.
            level = 1;
            exp = beInherit.iCurExpe + (int)totalExp;
            upExp = beInherit.iUpdateExpe;
        }

        // Finally the result is capped at the player's level; when capped, exp and upExp are both
        // reported as 0. A level 40 result for a level 35 player comes back as level 35, exp 0,
        // upExp 0.
        if (level > PlayerManager.player.iLevel)
        {
            level = PlayerManager.player.iLevel;
            exp = 0;
            upExp = 0;
        }

        return true;
    }

    /// <summary>
    /// 设定模型的位置
    /// </summary>
    /// <param name="guid">宠物标识</param>
    /// <param name="model">模型</param>
    public void SetModelShow(int guid,GameObject model,int guiEvent)
    {
        // A missing or empty roster drops the model without storing it anywhere.
        if(allPets == null || allPets.Count < 1)
        {
            return;
        }

        // index counts the non-null pets before the match; null entries skip the increment through
        // continue. This is the slot number passed to PetGUI.SetModel, while the inherit window is
        // addressed by pet id instead.
        int index = 0;
        foreach (Pet pet in allPets)
        {
            if (pet == null)
            {
                continue;
            }
            // The model is stored on the pet in every matching case, so FreePetModel can destroy
            // it later even when no window is open or guiEvent is some other value.
            if (pet.iRealId == guid)
            {
                pet.modelShow = model;
                // 901 and 906 are the two guiEvent values routed to a window. Any other value only
                // stores the model on the pet.
                if (guiEvent == 901)
                {
                    PetGUI petGUI = Control.guiManager.FindGUI(GUIDef.GUI_PetGUI) as PetGUI;
                    if (petGUI != null)
                    {
                        petGUI.SetModel(index, pet.modelShow);
                    }
                }
                else if (guiEvent == 906)
                {
                    PetInheritGUI petInheritGUI = Control.guiManager.FindGUI(GUIDef.GUI_PetInheritGUI) as PetInheritGUI;
                    if (petInheritGUI != null)
                    {
                        petInheritGUI.SetModel(pet.iRealId, pet.modelShow);
                    }
                }

                // Stops at the first pet with this id. HandleGetAllPet removes an older record
                // with the same id before adding, so one match is the normal case.
                break;
            }
            index++;
        }
    }

    /// <summary>
    /// 设定当前宠物的属性
    /// </summary>
    public void SetCurrPetExp()
    {
        // Copies level and experience from the roster entry whose iRealId equals the summoned
        // pet's iTemplateId into the live combat record. The loop does not stop at a match, so
        // with several matches the last one wins.
        if (currRealAttr != null && allPets != null)
        {
            foreach (Pet pet in allPets)
            {
                if (pet != null && pet.iRealId == currRealAttr.iTemplateId)
                {
                    currRealAttr.iCurrExp = pet.iCurExpe;
                    currRealAttr.iUpdateExp = pet.iUpdateExpe;
                    currRealAttr.iLevel = pet.iLevel;
                }
            }
        }
    }

    /// <summary>
    /// 处理请求获取所有宠物信息的请求
    /// </summary>
    /// <param name="isReq">是消息是请求</param>
    /// <param name="reMsg">是消息不是请求</param>
    public void HandleGetAllPet(bool isReq = true, Message reMsg = null)
    {
        // The request path sends an empty PET_GETALLPET message. The answer comes back through
        // this method with isReq false and the reply in reMsg.
        if (isReq == true)                                                                          ///请求获取所有宠物的信息的请求
        {
            Message msg = new Message(MessageType.PET_GETALLPET);
            msg.Send();
            msg = null;
        }
        else                                                                                        ///从服务器返回的结果    
        {
            // A null reply is ignored.
            if (reMsg == null)
            {
                return;
            }

            // Status 0 is the full roster load. Statuses 1 to 3, by their case labels, deliver
            // pets after a loyalty change, an experience change or a catch. All of 0 to 3 share
            // one message layout; negative values are failures.
            int iFlag = reMsg.GetShort();

            string strMessage = string.Empty;
            switch (iFlag)
            {
                case 0:                 //得到宠物信息,  
                case 1:                 //修改忠诚度, 
                case 2:                 //修改经验值,
                case 3:                 //捕捉,	
                    {
                        // Creates any missing shared container before parsing, so statuses 1 to 3
                        // also work when no status 0 reply has arrived yet. Existing instances are
                        // reused and filled in place.
                        if (allPets == null)
                        {
                            allPets = new List<Pet>();
                        }
                        
                        if (backZeroGoods == null)
                        {
                            backZeroGoods = new NeedGoods();
                        }
                        
                        if (resetAptitudeGoods == null)
                        {
                            resetAptitudeGoods = new NeedGoods();
                        }
                        
                        if (imprLoyaltyGoods == null)
                        {
                            imprLoyaltyGoods = new NeedGoods();
                        }
                        if (catchNeedGoods == null)
                        {
                            catchNeedGoods = new NeedGoods();
                        }
                        
                        // Zero-length tables are created so later code finds arrays rather than
                        // null until a status 0 reply replaces them.
                        if (petLevelNeedExp == null)
                        {
                            petLevelNeedExp = new int[0];
                        }
                        
                        if (petQualityRatio == null)
                        {
                            petQualityRatio = new float[0];
                        }

                        if (iFlag == 0)
                        {
                            // Only status 0 refreshes the configuration block: the carrying limit,
                            // the catch item and price, the back-zero, aptitude-reset and loyalty
                            // items, the loyalty limits, and both tables.
                            iMaxPetCount = reMsg.GetByte();
                            
                            ///捕捉需求物品信息
                            catchNeedGoods.iGoods = reMsg.GetInt();
                            catchNeedGoods.strName = reMsg.GetString();
                            catchNeedGoods.strIcon = reMsg.GetString();
                            iCatchMoney = reMsg.GetByte();

                            ///归元丹需求物品信息
                            backZeroGoods.iGoods = reMsg.GetInt();
                            backZeroGoods.strName = reMsg.GetString();
                            backZeroGoods.strIcon = reMsg.GetString();

                            ///洗炼资质需求物品信息
                            resetAptitudeGoods.iGoods = reMsg.GetInt();
                            resetAptitudeGoods.strName = reMsg.GetString();
                            resetAptitudeGoods.strIcon = reMsg.GetString();
                            // Only the aptitude-reset item has its held count looked up from the
                            // package at load time. The other three descriptors keep just id, name
                            // and icon.
                            resetAptitudeGoods.HaveCount = Control.packageManager.GetPropsNumByID(resetAptitudeGoods.iGoods, 1);

                            ///增加忠诚度信息
                            imprLoyaltyGoods.iGoods = reMsg.GetInt();
                            imprLoyaltyGoods.strName = reMsg.GetString();
                            imprLoyaltyGoods.strIcon = reMsg.GetString();

                            iCallLoyalty = reMsg.GetByte();
                            iDieLoyalty = reMsg.GetByte();

                            // Each level entry is a short level number followed by an int
                            // experience. Entries fill the array in arrival order, and the level
                            // number is used only to raise iMaxLevel. A count of 0 leaves an empty
                            // table.
                            int size = reMsg.GetShort();
                            petLevelNeedExp = new int[size];
                            for (int i = 0; i < size; i++)
                            {
                                int level = reMsg.GetShort();
                                int needExp = reMsg.GetInt();

                                petLevelNeedExp[i] = needExp;
                                if (iMaxLevel <= level)
                                {
                                    iMaxLevel = level;
                                }
                            }

                            // Each quality entry is a byte quality followed by a float ratio,
                            // stored the same way. The quality value only raises iMaxQuality.
                            size = reMsg.GetShort();
                            petQualityRatio = new float[size];
                            for (int i = 0; i < size; i++)
                            {
                                int quality = reMsg.GetByte();
                                float ratio = reMsg.GetFloat();

                                petQualityRatio[i] = ratio;
                                if (iMaxQuality <= quality)
                                {
                                    iMaxQuality = quality;
                                }
                            }
                        }
                        else
                        {
                            // Statuses 1 to 3 carry the same configuration block, but it is read
                            // and discarded field by field, with the same types and counts as the
                            // status 0 branch, only to reach the pet list. Changing one branch's
                            // layout without the other misaligns every pet field read after it.
                            reMsg.GetByte();

                            reMsg.GetInt();
                            reMsg.GetString();
                            reMsg.GetString();

                            reMsg.GetByte();

                            reMsg.GetInt();
                            reMsg.GetString();
                            reMsg.GetString();
                            
                            reMsg.GetInt();
                            reMsg.GetString();
                            reMsg.GetString();

                            reMsg.GetInt();
                            reMsg.GetString();
                            reMsg.GetString();
                            
                            reMsg.GetByte();

                            reMsg.GetByte();

                            int size1 = reMsg.GetShort();
                            for (int i = 0; i < size1; i++)
                            {
                                reMsg.GetShort();

                                reMsg.GetInt();
                            }

                            int size2 = reMsg.GetShort();
                            for (int i = 0; i < size2; i++)
                            {
                                reMsg.GetByte();

                                reMsg.GetFloat();
                            }
                        }
                        
                        // Pet records follow. petName ends up holding the last pet's name, which
                        // the status 1 to 3 tip reports. For example, delivering two pets reports
                        // only the second.
                        int petCount = reMsg.GetShort();
                        string petName = string.Empty;
                        for (int i = 0; i < petCount; i++)
                        {
                            Pet pet = new Pet();
                            pet.iRealId = reMsg.GetShort();
                            pet.strName = reMsg.GetString();
                            petName = pet.strName;
                            pet.strIcon = reMsg.GetString();
                            pet.strModel = reMsg.GetString();
                            // Byte flags mean true when they equal 1. isNormalPet is inverted, so
                            // it is true for any byte other than 1.
                            pet.isLocked = reMsg.GetByte() == 1;

                            pet.fScale = reMsg.GetFloat();
                            pet.fFigure = reMsg.GetFloat();
                            pet.iLevel = reMsg.GetShort();

                            pet.isNormalPet = !(reMsg.GetByte() == 1);
                            pet.isBattle = (reMsg.GetByte() == 1);

                            pet.iLoyalty = reMsg.GetByte();

                            pet.iCurExpe = reMsg.GetInt();
                            pet.iUpdateExpe = reMsg.GetInt();

                            pet.iQuality = reMsg.GetByte();

                            pet.iFighting = reMsg.GetInt();
                            pet.iBaseHP = reMsg.GetInt();
                            pet.iBaseHpRecovery = reMsg.GetInt();
                            pet.iBaseAttack = reMsg.GetInt();
                            pet.iBaseDefense = reMsg.GetInt();
                            pet.iBasePoFang = reMsg.GetInt();
                            pet.iBaseHit = reMsg.GetInt();
                            pet.iBaseDodge = reMsg.GetInt();
                            pet.iBaseCrit = reMsg.GetInt();
                            pet.iProficiency = reMsg.GetInt();
                            
                            pet.iPhysiqueAptitude = reMsg.GetInt();
                            pet.iPowerAptitude = reMsg.GetInt();
                            pet.iStaminaAptitude = reMsg.GetInt();
                            pet.iAgilityAptitude = reMsg.GetInt();
                            pet.iMaxPhysiqueAptitude = reMsg.GetInt();
                            pet.iMaxPowerAptitude = reMsg.GetInt();
                            pet.iMaxStaminaAptitude = reMsg.GetInt();
                            pet.iMaxAgilityAptitude = reMsg.GetInt();
                            
                            pet.iMaxHP = reMsg.GetInt();
                            pet.iRecoveryHP = reMsg.GetInt();

                            pet.iAttack = reMsg.GetInt();
                            pet.iDefense = reMsg.GetInt();
                            pet.iPoFang = reMsg.GetInt();
                            pet.iHit = reMsg.GetInt();
                            pet.iDodge = reMsg.GetInt();
                            pet.iCrit = reMsg.GetInt();

                            pet.fAttackInterval = reMsg.GetFloat();
                            pet.fMoveSpeed = reMsg.GetFloat();

                            // Colour channels arrive as floats on a 0 to 255 scale and are divided
                            // by 255 to fit Unity's 0 to 1 Color range. For example, 255 becomes
                            // 1.0 and 128 becomes about 0.502.
                            pet.skinColor = new Color(reMsg.GetFloat() / 255f, reMsg.GetFloat() / 255f, reMsg.GetFloat() / 255f);
                            
                            pet.iOrder = reMsg.GetInt();
                            pet.iCulture = reMsg.GetInt();
                            pet.iUpOrderCult = reMsg.GetInt();
                            pet.iUpOrderLevel = reMsg.GetInt();
                            pet.iUpOrderGold = reMsg.GetInt();
                            pet.upOrderGoods = new NeedGoods();
                            pet.upOrderGoods.iGoods = reMsg.GetInt();
                            pet.upOrderGoods.strName = reMsg.GetString();
                            pet.upOrderGoods.strIcon = reMsg.GetString();
	                            
	                        // 内部技能信息	
                            pet.inBornSkill = new PetSkill[MAX_INITIATIVE_COUNT];
                            // On this parse the skill arrays get their fixed sizes (2 innate, 2
                            // universal, 4 passive) whatever the server sends. Slots the server
                            // does not fill stay null, and the icon helpers skip them.
                            pet.universalSkill = new PetSkill[MAX_UNIVERSAL_COUNT];
                            pet.passivitySkill = new PetSkill[MAX_PASSIVITY_COUNT];

                            pet.Radix = reMsg.GetFloat();

                            // Each skill record is read in full even when j is past the array
                            // length. Surplus skills are discarded without misaligning the fields
                            // that follow; for example, if 3 innate skills are sent, the third is
                            // read and dropped.
                            int inBornSkillSize = reMsg.GetShort();
                            for (int j = 0; j < inBornSkillSize; j++)
                            {
                                int skillId = reMsg.GetInt();
                                string skillName = reMsg.GetString();
                                string skillIcon = reMsg.GetString();
                                string skillDesc = reMsg.GetString();
                                if (j < pet.inBornSkill.Length)
                                {
                                    pet.inBornSkill[j] = new PetSkill(skillId, skillName, skillIcon, skillDesc);
                                }
                            }
                            
                            int universalSkillSize = reMsg.GetShort();
                            for (int j = 0; j < universalSkillSize; j++)
                            {
                                int skillId = reMsg.GetInt();
                                string skillName = reMsg.GetString();
                                string skillIcon = reMsg.GetString();
                                string skillDesc = reMsg.GetString();
                                if (j < pet.universalSkill.Length)
                                {
                                    pet.universalSkill[j] = new PetSkill(skillId, skillName, skillIcon, skillDesc);
                                }
                            }

                            int passivitySkillSize = reMsg.GetShort();
                            for (int j = 0; j < passivitySkillSize; j++)
                            {
                                int skillId = reMsg.GetInt();
                                string skillName = reMsg.GetString();
                                string skillIcon = reMsg.GetString();
                                string skillDesc = reMsg.GetString();
                                if (j < pet.passivitySkill.Length)
                                {
                                    pet.passivitySkill[j] = new PetSkill(skillId, skillName, skillIcon, skillDesc);
                                }
                            }

                            // Each skill-reset descriptor also gets its held count from the
                            // package here. ModiyResetSkillGoods recomputes these counts later.
                            pet.resetInbornSkillNeedGoods = new NeedGoods();
                            pet.resetInbornSkillNeedGoods.iGoods = reMsg.GetInt();
                            pet.resetInbornSkillNeedGoods.strName = reMsg.GetString();
                            pet.resetInbornSkillNeedGoods.strIcon = reMsg.GetString();

                            pet.resetInbornSkillNeedGoods.iNeedCount = reMsg.GetInt();
                            pet.resetInbornSkillNeedGoods.HaveCount = Control.packageManager.GetPropsNumByID(pet.resetInbornSkillNeedGoods.iGoods, 1);

                            pet.resetUniversalSkillNeedGoods = new NeedGoods();
                            pet.resetUniversalSkillNeedGoods.iGoods = reMsg.GetInt();
                            pet.resetUniversalSkillNeedGoods.strName = reMsg.GetString();
                            pet.resetUniversalSkillNeedGoods.strIcon = reMsg.GetString();

                            pet.resetUniversalSkillNeedGoods.iNeedCount = reMsg.GetInt();
                            pet.resetUniversalSkillNeedGoods.HaveCount = Control.packageManager.GetPropsNumByID(pet.resetUniversalSkillNeedGoods.iGoods, 1);

                            ///普通传承系数
                            pet.fNormalInheritRatio = reMsg.GetFloat();
                            // Both inheritance cost objects are created before their lists are
                            // read. If the server sends a count of 0, they keep their default
                            // field values.
                            pet.normalInheritNeedValue = new NeedValue();
                            pet.specialInheritNeedValue = new NeedValue();
                            ///普通传承所需货币类型
                            int needNormalCount = reMsg.GetShort();
                            // Only the first entry of each cost list, a byte currency type and an
                            // int amount, is kept. Later entries are read and skipped so the
                            // fields after them stay aligned.
                            for (int i1 = 0; i1 < needNormalCount; i1++)
                            {
                                if (i1 == 0)
                                {
                                    pet.normalInheritNeedValue.iType = (PlayerManager.EnumPlayerValue)(reMsg.GetByte());            ///类型
                                    pet.normalInheritNeedValue.iValue = reMsg.GetInt();                                             ///数量
                                }
                                else
                                {
                                    reMsg.GetByte();
                                    reMsg.GetInt();
                                }
                            }
                            pet.fSpecialInheritRatio = reMsg.GetFloat();

                            ///特殊传承所需货币类型
                            int needSpecialCount = reMsg.GetShort();
                            // The special inheritance cost list follows the same rule: keep the
                            // first entry and skip the rest.
                            for (int i1 = 0; i1 < needSpecialCount; i1++)
                            {
                                if (i1 == 0)
                                {
                                    pet.specialInheritNeedValue.iType = (PlayerManager.EnumPlayerValue)(reMsg.GetByte());            ///类型
                                    pet.specialInheritNeedValue.iValue = reMsg.GetInt();                                             ///数量
                                }
                                else
                                {
                                    reMsg.GetByte();
                                    reMsg.GetInt();
                                }
                            }

                            // Replaces any earlier record with the same id, so a re-sent pet does
                            // not appear twice. The new record is appended, which moves it to the
                            // end and changes the slot index that SetModelShow computes for it.
                            // The break right after Remove is needed: continuing a foreach over a
                            // modified List throws InvalidOperationException.
                            foreach (Pet oldPet in allPets)
                            {
                                if (pet.iRealId == oldPet.iRealId)
                                {
                                    allPets.Remove(oldPet);
                                    break;
                                }
                            }

                            allPets.Add(pet);
                        }

                        // Only the full roster drives the windows. If the pet window is open,
                        // icons and models are loaded and a pet is selected; otherwise an open
                        // inherit window reloads its data.
                        if (iFlag == 0)
                        {
                            PetGUI petGUI = (PetGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetGUI);
                            PetInheritGUI petInheritGUI = (PetInheritGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetInheritGUI);
                            if (petGUI != null)
                            {
                                // LoadPetModels runs with its default guiEvent of 901, so the
                                // models are routed to the pet window.
                                LoadSkillIcons();
                                LoadPetModels();

                                // Chooses the pet the window shows first. Below player level 30,
                                // the loop visits every pet, flags each one with loyalty under 100
                                // for a loyalty tip, and calls SetCurrPetInfo for each deployed
                                // pet, so the last deployed pet stays selected. From level 30 it
                                // stops at the first deployed pet and flags no tips. With no
                                // deployed pet, the first list entry is shown.
                                bool isBattle = false;
                                for (int i = 0; i < allPets.Count; i++)
                                {
                                    if (allPets[i] == null)
                                    {
                                        continue;
                                    }
                                    if (PlayerManager.player.iLevel < 30)
                                    {
                                        if (allPets[i].iLoyalty < 100)
                                        {
                                            allPets[i].needToShowLoyaltyTips = true;
                                        }
                                        if (allPets[i].isBattle == true)
                                        {
                                            petGUI.SetCurrPetInfo(allPets[i], i);
                                            isBattle = true;
                                        }
                                    }
                                    else if (allPets[i].isBattle == true)
                                    {
                                        petGUI.SetCurrPetInfo(allPets[i], i);
                                        isBattle = true;
                                        break;
                                    }
                                }
                                if (isBattle == false && allPets.Count > 0)
                                {
                                    petGUI.SetCurrPetInfo(allPets[0], 0);
                                }
                            }
                            else if (petInheritGUI != null)
                            {
                                petInheritGUI.InitInheritData(false);
                            }

                            // For status 0, iCurrPetCount is set to the count in this reply; for
                            // statuses 1 to 3 it is increased by that count.
                            isHadGetInfo = true;
                            iCurrPetCount = petCount;
                        }
                        else
                        {
                            iCurrPetCount += petCount;
                            strMessage = string.Format("获得宠物 {0}", petName);
                            // A catch, status 3, deducts the catch price locally and logs it.
                            // Status 1 logs one use of an item. The price is the value stored by
                            // the last status 0 reply.
                            if (iFlag == 3)
                            {
                                Control.playerManager.AddOrReducePlayerValue(
                                    PlayerManager.EnumPlayerValue.YinYuanBao,
                                    -iCatchMoney,
                                    1
                                );

                                Statistics.UseCoins("捕捉宠物", 1, "银元宝", iCatchMoney);
                            }
                            else if (iFlag == 1)
                            {
                                Statistics.UseItem("迷魂散", 1);
                            }
                        }

                        break;
                    }
                // Failure statuses only set tip text; -3 also closes the pet window. Statuses
                // without a case leave the text empty, so nothing is shown.
                case -1:
                    {
                        strMessage = "失败";
                        break;
                    }
                case -2:
                    {
                        strMessage = "服务器错误";
                        break;
                    }
                case -3:
                    {
                        strMessage = "等级不够";
                        Control.guiManager.CloseGUI(GUIDef.GUI_PetGUI);
                        break;
                    }
                case -4:
                    {
                        strMessage = "你不能带更多的宠物了";
                        break;
                    }
                default:
                    break;
            }
            // The tip opens with the ERROR type for any text set above, including the status 1 to
            // 3 notice about new pets.
            if (strMessage != string.Empty)
            {
                Control.guiManager.OpenGUI(
                                                new TipsInfoGUI(
                                                        (int)TipsInfoGUI.TipsType.ERROR,
                                                        (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                        strMessage
                                                        )
                                            );
            }
        }
    }


    /// <summary>
    /// 处理请求修改宠物名称
    /// </summary>
    public void HandleChangeName(bool isReq, short guid,string newName, Message reMsg)
    {
        // The request sends the pet id and the new name. The reply repeats the id, and the rename
        // is applied to the pet the reply names.
        if (isReq == true)
        {
            Message msg = new Message(MessageType.PET_CHANGENAME);
            msg.PutShort(guid);
            msg.PutString(newName);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            // Without a roster there is nothing to rename, so the reply is dropped before its
            // status is read.
            if (allPets == null) 
            { 
                return; 
            }


            int iFlag = reMsg.GetShort();

            string strMessage = string.Empty;
            switch (iFlag)
            {
                case 0:
                    {
                        // The new name string is read only when a matching pet is found. If the
                        // summoned pet is that same pet, its live record gets the name as well.
                        int guidTemp = reMsg.GetShort();
                        foreach (Pet pet in allPets)
                        {
                            if (pet != null && pet.iRealId == guidTemp)
                            {
                                pet.strName = reMsg.GetString();
                                if (currRealAttr != null && currRealAttr.iTemplateId == pet.iRealId)
                                {
                                    currRealAttr.strName = pet.strName;
                                }
                                break;
                            }
                        }
                        // The success tip is shown even when no roster pet matched the id.
                        strMessage = "改名成功!";
                        break;
                    }
                case -1:
                    {
                        strMessage = "失败";
                        break;
                    }
                case -3:
                    {
                        strMessage = "名字非法";
                        break;
                    }
                // Any status other than 0, -1 and -3 is reported as a server error.
                default:
                    {
                        strMessage = "服务器错误";
                        break;
                    }
            }

            if (strMessage != string.Empty)
            {
                Control.guiManager.OpenGUI(
                                                new TipsInfoGUI(
                                                        (int)TipsInfoGUI.TipsType.ERROR,
                                                        (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                        strMessage
                                                       )
                                          );
            }
        }
    }

    /// <summary>
    /// 宠物升级
    /// </summary>
    public void HandleLevelUp(Message reMsg)
    {
        // Reply-only handler with no request path. A null message is ignored.
        if (reMsg == null)
        {
            return;
        }

        int iFlag = reMsg.GetShort();

        switch (iFlag)
        {
            case 0:
                {
                    // The fixed part (id, level, experience, next requirement) is read first, so
                    // the summoned pet can be updated even when the roster is missing.
                    int guid = reMsg.GetShort();
                    int iLevel = reMsg.GetShort();
                    int iExp = reMsg.GetInt();
                    int iUpExp = reMsg.GetInt();
                    // When the levelled pet is the summoned one, its live record also gets full HP
                    // and MP, and the level-up effect plays on its actor id.
                    if (currRealAttr != null && currRealAttr.iTemplateId == guid)
                    {
                        currRealAttr.iLevel = iLevel;
                        currRealAttr.iCurrExp = iExp;
                        currRealAttr.iUpdateExp = iUpExp;
                        currRealAttr.iCurHP = currRealAttr.iMaxHP;
                        currRealAttr.iCurMP = currRealAttr.iMaxMP;
						ResultantManager.DisplayLevelUpEffect(currRealAttr.id);
                    }

                    // Returning here leaves the remaining stat fields unread; nothing after this
                    // point reads the message.
                    if (allPets == null)
                    {
                        return;
                    }

                    foreach (Pet pet in allPets)
                    {
                        if (pet != null && pet.iRealId == guid)
                        {
                            pet.iLevel = iLevel;
                            pet.iCurExpe = iExp;
                            pet.iUpdateExpe = iUpExp;
                            // The stat block that follows is read only for the matching pet, in
                            // this order: proficiency, fighting power, max HP, HP recovery,
                            // attack, defense, iPoFang, hit, dodge, crit.
                            pet.iProficiency = reMsg.GetInt();

                            pet.iFighting = reMsg.GetInt();
                            pet.iMaxHP = reMsg.GetInt();
                            pet.iRecoveryHP = reMsg.GetInt();
                            pet.iAttack = reMsg.GetInt();
                            pet.iDefense = reMsg.GetInt();
                            pet.iPoFang = reMsg.GetInt();
                            pet.iHit = reMsg.GetInt();
                            pet.iDodge = reMsg.GetInt();
                            pet.iCrit = reMsg.GetInt();
                            
                            // The pet window refreshes the pet it is currently showing, if the
                            // window is open.
                            PetGUI petGUI = (PetGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetGUI);
                            if (petGUI != null)
                            {
                                petGUI.ModifyCurrPetInfo();
                            }

                            break;
                        }
                    }
                    break;
                }
            case -1:
                {
                    Control.guiManager.OpenGUI(
                                                    new TipsInfoGUI(
                                                        (int)TipsInfoGUI.TipsType.ERROR,
                                                        (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                        "失败"
                                                    )
                                                );
                    break;
                }
            default:
                {
                    Control.guiManager.OpenGUI(
                                                    new TipsInfoGUI(
                                                        (int)TipsInfoGUI.TipsType.ERROR,
                                                        (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                        "服务器错误"
                                                    )
                                                );
                    break;
                }
        }
    }


    /// <summary>
    /// 处理宠物归元
    /// </summary>
    public void HandleBackZero(bool isReq, short guid, Message reMsg)
    {
        // The request sends only the pet id.
        if (isReq == true)
        {
            Message msg = new Message(MessageType.PET_BACKZERO);
            msg.PutShort(guid);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            // Without a roster the reply is dropped before its status is read.
            if (allPets == null)
            {
                return;
            }

            int iFlag = reMsg.GetShort();

            switch (iFlag)
            {
                case 0:
                    {
                        // On success, the reply carries the pet id followed by level, experience,
                        // next requirement and the full base and current stat blocks. The blocks
                        // are read only for a matching pet.
                        int pet_guid = reMsg.GetShort();

                        foreach (Pet pet in allPets)
                        {
                            if (pet != null && pet.iRealId == pet_guid)
                            {
                                pet.iLevel = reMsg.GetShort();
                                pet.iCurExpe = reMsg.GetInt();
                                pet.iUpdateExpe = reMsg.GetInt();

                                pet.iFighting = reMsg.GetInt();
                                pet.iBaseHP = reMsg.GetInt();
                                pet.iBaseHpRecovery = reMsg.GetInt();
                                pet.iBaseAttack = reMsg.GetInt();
                                pet.iBaseDefense = reMsg.GetInt();
                                pet.iBasePoFang = reMsg.GetInt();
                                pet.iBaseHit = reMsg.GetInt();
                                pet.iBaseDodge = reMsg.GetInt();
                                pet.iBaseCrit = reMsg.GetInt();
                                pet.iProficiency = reMsg.GetInt();
                                
                                pet.iMaxHP = reMsg.GetInt();
                                pet.iRecoveryHP = reMsg.GetInt();
                                pet.iAttack = reMsg.GetInt();
                                pet.iDefense = reMsg.GetInt();
                                pet.iPoFang = reMsg.GetInt();
                                pet.iHit = reMsg.GetInt();
                                pet.iDodge = reMsg.GetInt();
                                pet.iCrit = reMsg.GetInt();

                                PetGUI petGUI = (PetGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetGUI);
                                if (petGUI != null)
                                {
                                    petGUI.ModifyCurrPetInfo();
                                }

                                break;
                            }
                        }

                        // One item use is logged for each successful reply, whether or not a
                        // roster pet matched.
                        Statistics.UseItem("归元丹", 1);

                        break;
                    }
                case -1:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "失败"
                                                           )
                                                  );
                        break;
                    }
                case -2:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "服务器错误"
                                                           )
                                                  );
                        break;
                    }
                case -3:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "所需物品不存在"
                                                           )
                                                  );
                        break;
                    }
                default:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "服务器错误"
                                                           )
                                                  );
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// 处理使用经验丹
    /// </summary>
    public void HandleGetExpe(bool isReq, Message reMsg)
    {
        // The request carries no pet id; the reply names the pet that gained experience.
        if (isReq == true)
        {
            Message msg = new Message(MessageType.PET_GETEXPE);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int iFlag = reMsg.GetShort();

            switch (iFlag)
            {
                case 0:
                    {
                        int pet_guid = reMsg.GetShort();
                        int iLevel = reMsg.GetShort();
                        int iExp = reMsg.GetInt();

                        // Only level and current experience are updated, on the summoned pet's
                        // live record and on the roster entry. The next-level requirement keeps
                        // its old value.
                        if (currRealAttr != null && currRealAttr.iTemplateId == pet_guid)
                        {
                            currRealAttr.iLevel = iLevel;
                            currRealAttr.iCurrExp = iExp;
                        }

                        if (allPets == null)
                        {
                            return;
                        }

                        foreach (Pet pet in allPets)
                        {
                            if (pet != null && pet.iRealId == pet_guid)
                            {
                                pet.iLevel = iLevel;
                                pet.iCurExpe = iExp;

                                PetGUI petGUI = (PetGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetGUI);
                                if (petGUI != null)
                                {
                                    petGUI.ModifyCurrPetInfo();
                                }

                                break;
                            }
                        }
                        break;
                    }
                case -1:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "失败"
                                                           )
                                                  );
                        break;
                    }
                case -2:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "宠物等级已达上限"
                                                           )
                                                  );
                        break;
                    }
                case -3:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "没有出战状态的宠物"
                                                           )
                                                  );
                        break;
                    }
                default:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "服务器错误"
                                                           )
                                                  );
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// 处理使用忠诚丹
    /// </summary>
    public void HandleImproveLoyalty(bool isReq, short guid, Message reMsg)
    {
        // The request sends the pet id whose loyalty should rise.
        if (isReq == true)
        {
            Message msg = new Message(MessageType.PET_IMPROVELOYALTY);
            msg.PutShort(guid);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int iFlag = reMsg.GetShort();

            string strMessage = string.Empty;

            // Statuses without a case leave the text empty and show no tip.
            switch (iFlag)
            {
                case 0:
                    {
                        int pet_guid = reMsg.GetShort();
                        // Loyalty arrives as an int here, while HandleLoyaltySync reads it as a
                        // short.
                        int loyalty = reMsg.GetInt();

                        // Without a roster, the reply still drives the fight screen's
                        // IsShowAnxinwan flag: true below 100, false at 100 or more. For example,
                        // 99 sets it and 100 clears it.
                        if (allPets == null)
                        {
                            if (loyalty < 100)
                            {
                                Control.fightGUI.IsShowAnxinwan = true;
                            }
                            else
                            {
                                Control.fightGUI.IsShowAnxinwan = false;
                            }
                            return;
                        }

                        foreach (Pet pet in allPets)
                        {
                            if (pet != null && pet.iRealId == pet_guid)
                            {
                                pet.iLoyalty = loyalty;

                                PetGUI petGUI = (PetGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetGUI);
                                if (petGUI != null)
                                {
                                    petGUI.ModifyCurrPetInfo();
                                }

                                // Only a deployed (isBattle) pet changes IsShowAnxinwan. Any other
                                // pet only gets its loyalty updated.
                                if (pet.isBattle == true)
                                {
                                    if (pet.iLoyalty < 100)
                                    {
                                        Control.fightGUI.IsShowAnxinwan = true;
                                    }
                                    else
                                    {
                                        Control.fightGUI.IsShowAnxinwan = false;
                                    }
                                }
                                break;
                            }
                        }

                        // The item use is logged once per successful reply, whether or not a
                        // roster pet matched.
                        Statistics.UseItem("安心丸", 1);

                        break;
                    }
                case -1:
                    {
                        strMessage = "失败";
                        break;
                    }
                case -2:
                    {
                        strMessage = "服务器错误";
                        break;
                    }
                case -3:
                    {
                        strMessage = "不存在所需物品";
                        break;
                    }
                case -4:
                    {
                        strMessage = "忠诚度已满";
                        break;
                    }
                case -5:
                    {
                        strMessage = "没有出战状态的宠物";
                        break;
                    }
            }
            if (strMessage != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                        (int)TipsInfoGUI.TipsType.ERROR,
                                                        (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                        strMessage)
                                            );
            }
        }
    }

    /// <summary>
    /// 处理保存宠物属性
    /// </summary>
    public void HandleSaveAttribute(bool isReq, short guid, int hp, int hpRe, int attack, int defense, int pofang, int hit, int dodge, int crit, int sur, Message reMsg)
    {
        // Writes the pet id and nine ints in this order: hp, hpRe, attack, defense, pofang, hit,
        // dodge, crit, sur. The fields have no tags, so their position is the only thing that
        // identifies them.
        if (isReq == true)
        {
            Message msg = new Message(MessageType.PET_SAVEATTRIBUTE);
            msg.PutShort(guid);
            msg.PutInt(hp);
            msg.PutInt(hpRe);
            msg.PutInt(attack);
            msg.PutInt(defense);
            msg.PutInt(pofang);
            msg.PutInt(hit);
            msg.PutInt(dodge);
            msg.PutInt(crit);
            msg.PutInt(sur);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            if (allPets == null)
            {
                return;
            }

            int iFlag = reMsg.GetShort();

            string strMessage = string.Empty;

            // Statuses without a case show no tip.
            switch (iFlag)
            {
                case 0:
                    {
                        // On success, the reply returns fighting power, the base stats,
                        // proficiency and the current stats. If no pet matches, these fields stay
                        // unread, and nothing else is read afterwards.
                        int pet_guid = reMsg.GetShort();

                        foreach (Pet pet in allPets)
                        {
                            if (pet != null && pet.iRealId == pet_guid)
                            {
                                pet.iFighting = reMsg.GetInt();
                                pet.iBaseHP = reMsg.GetInt();
                                pet.iBaseHpRecovery = reMsg.GetInt();
                                pet.iBaseAttack = reMsg.GetInt();
                                pet.iBaseDefense = reMsg.GetInt();
                                pet.iBasePoFang = reMsg.GetInt();
                                pet.iBaseHit = reMsg.GetInt();
                                pet.iBaseDodge = reMsg.GetInt();
                                pet.iBaseCrit = reMsg.GetInt();
                                pet.iProficiency = reMsg.GetInt();
                                
                                pet.iMaxHP = reMsg.GetInt();
                                pet.iRecoveryHP = reMsg.GetInt();
                                pet.iAttack = reMsg.GetInt();
                                pet.iDefense = reMsg.GetInt();
                                pet.iPoFang = reMsg.GetInt();
                                pet.iHit = reMsg.GetInt();
                                pet.iDodge = reMsg.GetInt();
                                pet.iCrit = reMsg.GetInt();

                                PetGUI petGUI = (PetGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetGUI);
                                if (petGUI != null)
                                {
                                    petGUI.ModifyCurrPetInfo();
                                }

                                break;
                            }
                        }
                        break;
                    }
                case -1:
                    {
                        strMessage = "失败";
                        break;
                    }
                case -2:
                    {
                        strMessage = "服务器错误";
                        break;
                    }
                case -3:
                    {
                        strMessage = "潜能值不足";
                        break;
                    }
            }

            if (strMessage != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                        (int)TipsInfoGUI.TipsType.ERROR,
                                                        (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                        strMessage
                                                        )
                                            );
            }
        }
    }

    /// <summary>
    /// Handles a pushed loyalty update with no request path. It records the pet id in iCurrPetId
    /// and sets IsShowAnxinwan with the same below-100 rule as HandleImproveLoyalty, even when no
    /// roster is loaded. If the roster exists, it then updates the matching entry. The id is read
    /// as an int here, unlike the short ids read by most other handlers.
    /// </summary>
    public void HandleLoyaltySync(Message reMsg)
    {
        iCurrPetId = reMsg.GetInt();

        int iLoyalty = reMsg.GetShort();

        if(iLoyalty < 100)
        {
            Control.fightGUI.IsShowAnxinwan = true;
        }
        else
        {
            Control.fightGUI.IsShowAnxinwan = false;
        }


        if (allPets == null)
        {
            return;
        }

        foreach (Pet pet in allPets)
        {
            if (pet != null && pet.iRealId == iCurrPetId)
            {
                pet.iLoyalty = iLoyalty; 

                PetGUI petGUI = (PetGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetGUI);
                if (petGUI != null)
                {
                    petGUI.ModifyCurrPetInfo();
                }

                break;
            }
        }
    }

    /// <summary>
    /// 处理请求宠物培养
    /// </summary>
    public void HandleFeed(bool isReq, short guid, int value, Message reMsg)
    {
        // The request sends the pet id and the amount to invest.
        if (isReq == true)
        {
            Message msg = new Message(MessageType.PET_FEED);
            msg.PutShort(guid);
            msg.PutInt(value);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            if (allPets == null)
            {
                return;
            }

            int iFlag = reMsg.GetShort();
            if (iFlag == 0)
            {
                int pet_guid = reMsg.GetShort();
                // unity is the player's LingLi value sent back by the server. The logged amount is
                // the old value minus the returned one, computed before ModifyPlayerValue is
                // called. For example, holding 500 with 480 returned logs 20.
                int unity = reMsg.GetInt();
                
                /// 发过去统计的是作用后与原来差值
                Statistics.UseCoins("守护培养", 1, "灵力", PlayerManager.player.iLingLi - unity);

                Control.playerManager.ModifyPlayerValue(PlayerManager.EnumPlayerValue.LingLi, unity);

                foreach (Pet pet in allPets)
                {
                    if (pet != null && pet.iRealId == pet_guid)
                    {
                        // The new culture value is read only for the matching pet. This refresh
                        // passes true to ModifyCurrPetInfo, while the other handlers call it
                        // without arguments.
                        pet.iCulture = reMsg.GetInt();
                        PetGUI petGUI = (PetGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetGUI);

                        if (petGUI != null)
                        {
                            petGUI.ModifyCurrPetInfo(true);
                        }

                        break;
                    }
                }
            }
            else
            {
                string strMessage = string.Empty;
                // Any failure status other than -1 and -3 becomes a server-error tip.
                switch (iFlag)
                {
                    case -1:
                        {
                            strMessage = "失败";
                            break;
                        }
                    case -3:
                        {
                            strMessage = "灵力数量不足";
                            break;
                        }
                    default:
                        {
                            strMessage = "服务器错误";
                            break;
                        }
                }

                if (strMessage != string.Empty)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            strMessage
                                                            )
                                                );
                }
            }
        }
    }

    /// <summary>
    /// 处理请求宠物升阶宠物
    /// </summary>
    public void HandleGrowUp(bool isReq, short guid, Message reMsg)
    {
        // The request sends only the pet id.
        if (isReq == true)
        {
            Message msg = new Message(MessageType.PET_GROWUP);
            msg.PutShort(guid);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            if (allPets == null)
            {
                return;
            }

            int iFlag = reMsg.GetShort();

            string strMessage = string.Empty;
            switch (iFlag)
            {
                case 0:
                    {
                        // Gold comes first in the reply, before the pet id. It is the player's new
                        // gold; the logged cost is the old value minus the new one, computed
                        // before ModifyPlayerValue applies it.
                        int gold = reMsg.GetInt();

                        /// 发过去统计的是作用后与原来差值
                        Statistics.UseCoins("守护升阶", 1, "黄金", PlayerManager.player.iGold - gold);

                        Control.playerManager.ModifyPlayerValue(PlayerManager.EnumPlayerValue.Huangjin, gold);
                        

                        int pet_guid = reMsg.GetShort();

                        foreach (Pet pet in allPets)
                        {
                            if (pet != null && pet.iRealId == pet_guid)
                            {
                                pet.iOrder = reMsg.GetInt();
                                pet.iCulture = reMsg.GetInt();
                                pet.iUpOrderCult = reMsg.GetInt();
                                pet.iUpOrderLevel = reMsg.GetInt();
                                pet.iUpOrderGold = reMsg.GetInt();
                                // upOrderGoods is created if missing, because it is refilled in
                                // place below.
                                if(pet.upOrderGoods == null)
                                {
                                    pet.upOrderGoods = new NeedGoods();
                                }
                                pet.upOrderGoods.iGoods = reMsg.GetInt();
                                pet.upOrderGoods.strName = reMsg.GetString();
                                pet.upOrderGoods.strIcon = reMsg.GetString();

                                // Extra potential points are added to iProficiency instead of
                                // replacing it, unlike the other values read here.
                                int extraRadix = reMsg.GetInt();
                                
                                pet.iProficiency += extraRadix;

                                // Builds one tip from two optional parts. With 5 extra points and
                                // a larger figure, the points sentence is followed by the size
                                // sentence. With no extra points but a larger figure, only the
                                // size sentence is shown. With neither, the text stays empty and
                                // no tip appears.
                                if(extraRadix > 0)
                                {
                                    strMessage += string.Format("宠物升阶后额外获得 {0}点潜能", extraRadix);
                                }

                                float tempFigure = reMsg.GetFloat();
                                if (pet.fFigure < tempFigure)
                                {
                                    if (extraRadix > 0)
                                    {
                                        strMessage += ",体形也变大了!";
                                    }
                                    else
                                    {
                                        strMessage = "宠物升阶后体形变大了";
                                    }
                                }
                                // The new figure is stored even when it shrank or stayed the same.
                                // If a summoned pet state exists, it is rescaled through
                                // ModifyScale.
                                pet.fFigure = tempFigure;
                                if(currPetState!=null)
                                {
                                     currPetState.ModifyScale(pet.iRealId, pet.fFigure);
                                }

                                PetGUI petGUI = (PetGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetGUI);
                                if (petGUI != null)
                                {
                                    petGUI.ModifyCurrPetInfo();
                                }

                                break;
                            }
                        }
                        break;
                    }
                case -1:
                    {
                        strMessage = "失败";
                        break;
                    }
                case -3:
                    {
                        strMessage = "宠物等级不够";
                        break;
                    }
                case -4:
                    {
                        strMessage = "找不到下一等阶信息";
                        break;
                    }
                case -5:
                    {
                        strMessage = "物品或黄金数量不足";
                        break;
                    }
                default:
                    {
                        strMessage = "服务器错误";
                        break;
                    }
            }
            if (strMessage != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                        (int)TipsInfoGUI.TipsType.ERROR,
                                                        (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                        strMessage)
                                            );
            }
        }
    }

    /// <summary>
    /// 请求洗资质
    /// </summary>
    public void HandleResetAptitude(bool isReq, short guid, Message reMsg)
    {
        // The request sends only the pet id.
        if (isReq == true)
        {
            Message msg = new Message(MessageType.PET_RESETAPTITUDE);
            msg.PutShort(guid);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            if (allPets == null)
            {
                return;
            }

            int iFlag = reMsg.GetShort();

            string strMessage = string.Empty;

            switch (iFlag)
            {
                case 0:
                    {
                        int pet_guid = reMsg.GetShort();

                        // Each pet with the matching id receives the four new aptitude values; the
                        // loop has no break. If no pet matches, the four ints stay unread.
                        foreach (Pet pet in allPets)
                        {
                            if (pet.iRealId == pet_guid)
                            {
                                pet.iPhysiqueAptitude = reMsg.GetInt();
                                pet.iPowerAptitude = reMsg.GetInt();
                                pet.iStaminaAptitude = reMsg.GetInt();
                                pet.iAgilityAptitude = reMsg.GetInt();
                            }
                        }
                        Statistics.UseItem("宠物资质洗炼石", 1);

                        // After success, the reset item's held count is lowered locally by its
                        // need count without asking the package again.
                        if (resetAptitudeGoods != null)
                        {
                            resetAptitudeGoods.HaveCount -= resetAptitudeGoods.iNeedCount;
                        }

                        break;
                    }
                case -1:
                    {
                        strMessage = "洗炼失败";
                        break;
                    }
                case -2:
                    {
                        strMessage = "服务器错误";
                        break;
                    }
                case -3:
                    {
                        strMessage = "需求物品数量不足";
                        break;
                    }
            }
            if (strMessage != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                    (int)TipsInfoGUI.TipsType.ERROR,
                                                    (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                    strMessage)
                                          );
            }
        }
    }


    /// <summary>
    /// 请求洗技能
    /// </summary>
    public void HandleResetSkill(bool isReq, short guid,byte type,Message reMsg)
    {
        // type selects the skill group: 1 is innate skills and 2 is universal skills, as the reply
        // branches show.
        if (isReq == true)
        {
            Message msg = new Message(MessageType.PET_RESETSKILL);
            msg.PutShort(guid);
            msg.PutByte(type);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            if (allPets == null)
            {
                return;
            }

            int iFlag = reMsg.GetShort();

            string strMessage = string.Empty;

            switch (iFlag)
            {
                case 0:
                    {
                        int pet_guid = reMsg.GetShort();
                        // The reply repeats the group type, which overwrites the parameter value.
                        type = reMsg.GetByte();

                        // The success text is set first, and the group's outcome sentence is
                        // appended to it. A type other than 1 or 2 leaves only the success text.
                        strMessage = "洗炼成功!";
                        foreach (Pet pet in allPets)
                        {
                            if (pet.iRealId == pet_guid)
                            {
                                // Change detection collects the ids the pet held before; any new
                                // id missing from that list marks the result as changed. For
                                // example, old [101, 102] and new [101, 103] count as changed,
                                // while new [102, 101] does not, because order is ignored.
                                List<int> tempSkills = new List<int>();
                                bool ischange = false;
                                if (type == 1)
                                {
                                    foreach (PetSkill skill in pet.inBornSkill)
                                    {
                                        if (skill != null)
                                        {
                                            tempSkills.Add(skill.iSkillId);
                                        }
                                    }
                                    int len1 = reMsg.GetShort();
                                    for (int i = 0; i < len1; i++)
                                    {
                                        int id = reMsg.GetInt();
                                        string name = reMsg.GetString();
                                        string icon = reMsg.GetString();
                                        string desc = reMsg.GetString();
                                        

                                        if(!tempSkills.Contains(id))
                                        {
                                            ischange = true;
                                        }
                                        // Skills beyond the array size are read but not stored.
                                        // Each replaced slot first frees the old icon by its old
                                        // name, then loads the new icon, so FreeSkillIcon later
                                        // frees the right name. Slots past the end of a shorter
                                        // new list keep their old skill.
                                        if (i < pet.inBornSkill.Length)
                                        {
                                            if (pet.inBornSkill[i] != null && pet.inBornSkill[i].icon != null)
                                            {
                                                Resource.FreeIcon(pet.inBornSkill[i].strIcon);
                                            }
                                            pet.inBornSkill[i] = new PetSkill(id, name, icon, desc);
                                            if (pet.inBornSkill[i].strIcon != string.Empty)
                                            {
                                                pet.inBornSkill[i].icon = Resource.GetIcon(pet.inBornSkill[i].strIcon, 60, 60);
                                            }
                                        }
                                    }

                                    // The cost is logged with the name and need count from this
                                    // pet's own innate-reset descriptor.
                                    Statistics.UseItem(pet.resetInbornSkillNeedGoods.strName, pet.resetInbornSkillNeedGoods.iNeedCount);

                                    strMessage += ischange ? "天生技能发生变化": "天生技能未发生变化";
                                }
                                else if (type == 2)
                                {
                                    foreach (PetSkill skill in pet.universalSkill)
                                    {
                                        if (skill != null)
                                        {
                                            tempSkills.Add(skill.iSkillId);
                                        }
                                    }
                                    int len1 = reMsg.GetShort();
                                    for (int i = 0; i < len1; i++)
                                    {
                                        int id = reMsg.GetInt();
                                        string name = reMsg.GetString();
                                        string icon = reMsg.GetString();
                                        string desc = reMsg.GetString();

                                        if (!tempSkills.Contains(id))
                                        {
                                            ischange = true;
                                        }
                                        if (i < pet.universalSkill.Length)
                                        {
                                            if (pet.universalSkill[i] != null && pet.universalSkill[i].icon != null)
                                            {
                                                Resource.FreeIcon(pet.universalSkill[i].strIcon);
                                            }
                                            pet.universalSkill[i] = new PetSkill(id, name, icon, desc);
                                            if (pet.universalSkill[i].strIcon != string.Empty)
                                            {
                                                pet.universalSkill[i].icon = Resource.GetIcon(pet.universalSkill[i].strIcon, 60, 60);
                                            }
                                        }
                                    }

                                    // The universal group logs its cost from its own descriptor in
                                    // the same way.
                                    Statistics.UseItem(pet.resetUniversalSkillNeedGoods.strName, pet.resetUniversalSkillNeedGoods.iNeedCount);

                                    strMessage += ischange ? "通用技能发生变化" : "通用技能未发生变化";
                                }
                                break;
                            }
                        }
                        break;
                    }
                case -1:
                    {
                        strMessage = "洗炼失败";
                        break;
                    }
                case -2:
                    {
                        strMessage = "服务器错误";
                        break;
                    }
                case -3:
                    {
                        strMessage = "需求物品数量不足";
                        break;
                    }
                case -4:
                    {
                        strMessage = "该宠物技能无法洗炼!";
                        break;
                    }
            }
            if (strMessage != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                    (int)TipsInfoGUI.TipsType.ERROR,
                                                    (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                    strMessage)
                                          );
            }
        }
    }

    /// <summary>
    /// 请求宠物出战/召回	
    /// </summary>
    public void HandleSetState(bool isReq, short guid, byte battle, Message reMsg)
    {
        // The request sends the pet id and a battle byte.
        if (isReq == true)
        {
            Message msg = new Message(MessageType.PET_SETSTATE);
            msg.PutShort(guid);
            msg.PutByte(battle);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            if (allPets == null)
            {
                return;
            }

            int iFlag = reMsg.GetShort();

            string strMessage = string.Empty;

            switch (iFlag)
            {
                case 0:
                    {
                        int pet_guid = reMsg.GetShort();
                        bool isBattle = reMsg.GetByte() == 1;

                        // A recall clears only the named pet. A deploy marks the named pet and
                        // clears every other pet, so after a deploy at most one roster entry has
                        // isBattle set.
                        if (isBattle == false)
                        {
                            foreach (Pet pet in allPets)
                            {
                                if (pet.iRealId == pet_guid)
                                {
                                    pet.isBattle = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
	                        foreach(Pet pet in allPets)
	                        {
		                        if (pet.iRealId == pet_guid)
		                        {
			                        pet.isBattle = true;
		                        }
		                        else
		                        {
			                        pet.isBattle = false;
		                        }
	                        }
                        }

                        break;
                    }
                case -1:
                    {
                        strMessage = "失败";
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "失败"
                                                           )
                                                  );
                        break;
                    }
                case -2:
                    {
                        strMessage = "服务器错误";
                        break;
                    }
	            case -3:
        	        {
                		strMessage = "宠物未召回";
                		break;
            		}
            	case -4:
           	        {
                		strMessage = "出战的宠物未召回";
                		break;
            		}
            }
            if (strMessage != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                    (int)TipsInfoGUI.TipsType.ERROR,
                                                    (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                    strMessage)
                                           );
            }
        }
    }

    /// <summary>
    /// 请求宠物放生
    /// </summary>
    public void HandleRealesePet(bool isReq, short guid, Message reMsg)
    {
        // The request sends only the pet id.
        if (isReq == true)
        {
            Message msg = new Message(MessageType.PET_REALSEPET);
            msg.PutShort(guid);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            if (allPets == null)
            {
                return;
            }

            int iFlag = reMsg.GetShort();

            switch (iFlag)
            {
                case 0:
                    {
                        int guidTemp = reMsg.GetShort();

                        foreach (Pet pet in allPets)
                        {
                            if (pet.iRealId == guidTemp)
                            {
                                // The model and icons are released before the pet leaves the list,
                                // because the free helpers reach them only through the Pet object.
                                // The break right after Remove stops the foreach before it would
                                // continue over the modified list.
                                FreePetModel(pet);
                                FreeSkillIcon(pet);
                                allPets.Remove(pet);
                                // Keeps iCurrPetCount in step with the roster. The pet window
                                // removes its own entry by id.
                                iCurrPetCount--;

                                PetGUI petGUI = (PetGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetGUI);
                                if (petGUI != null)
                                {
                                    petGUI.ReleasePet(guidTemp);
                                }

                                break;
                            }
                        }
                        
                        // The LingLi int is read after the loop whether or not a pet matched, and
                        // added to the player's value.
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.LingLi, reMsg.GetInt(),1);

                        break;
                    }
                case -1:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "失败"
                                                           )
                                                  );
                        break;
                    }
                case -3:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "召唤状态的宠物不能放生!"
                                                           )
                                                  );
                        break;
                    }
                case -4:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "锁定状态的宠物不能放生!"
                                                           )
                                                  );
                        break;
                    }
                default:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "服务器错误"
                                                           )
                                                  );
                        break;
                    }
            }
        }
    }


    /// <summary>
    /// 宠物上锁
    /// </summary>
    public void HandleLockPet(bool isReq, short guid, byte type, Message reMsg)
    {
        // The request sends the pet id and a type byte.
        if (isReq == true)
        {
            Message msg = new Message(MessageType.PET_LOCKPET);
            msg.PutShort(guid);
            msg.PutByte(type);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            if (allPets == null)
            {
                return;
            }

            int iFlag = reMsg.GetShort();

            switch (iFlag)
            {
                case 0:
                    {
                        int guidTemp = reMsg.GetShort();
                        // The lock state from the reply is applied as sent; 1 means locked.
                        bool isLocked = reMsg.GetByte() == 1;

                        foreach (Pet pet in allPets)
                        {
                            if (pet.iRealId == guidTemp)
                            {
	                            pet.isLocked = isLocked;
	
	                            PetGUI petGUI = (PetGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetGUI);
	                            if (petGUI != null)
	                            {
	                                petGUI.ModifyCurrPetInfo();
	                            }
	
                                break;
                            }
                        }

                        break;
                    }
                case -1:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "失败"
                                                           )
                                                  );
                        break;
                    }
                case -3:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "召唤状态的宠物不能放生!"
                                                           )
                                                  );
                        break;
                    }
                default:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "服务器错误"
                                                           )
                                                  );
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// 处理玩家使用背包中的宠物蛋 
    /// </summary>
    public void HandleUseEgg(Message reMsg)
    {
        // Reply-only handler that reports failures. Status 0 and statuses without a case show
        // nothing.
        if (reMsg == null)
        {
            return;
        }

        int iFlag = reMsg.GetShort();
        string strMessage = string.Empty;
        switch (iFlag)
        {
            case -1:
                {
                    strMessage = "使用失败";
                    break;
                }
            case -2:
                {
                    strMessage = "服务器错误";
                    break;
                }
            case -3:
                {
                    strMessage = "角色等级不足";
                    break;
                }
            case -4:
                {
                    strMessage = "角色携带宠物已达上限";
                    break;
                }
            case -5:
                {
                    strMessage = "物品不存在";
                    break;
                }
        }

        if (strMessage != string.Empty)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                (int)TipsInfoGUI.TipsType.ERROR,
                                                (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                strMessage
                                               )
                                      );
        }
    }

    /// <summary>
    /// 处理玩家使用背包宠物经验丹
    /// </summary>
    public void HandleUseEx(Message reMsg)
    {
        if (reMsg == null)
        {
            return;
        }

        int iFlag = reMsg.GetShort();
        string strMessage = string.Empty;
        switch (iFlag)
        {
            case 0:
                {
                    // The reply starts with a long, which is only read here, followed by the pet
                    // id, level, experience, next requirement, proficiency and the amount gained.
                    long lBackGuid = reMsg.GetLong();

                    int guidTemp = reMsg.GetShort();
                    int iLevel = reMsg.GetShort();
                    int iExp = reMsg.GetInt();
                    int iUpExp = reMsg.GetInt();

                    int pro = reMsg.GetInt();
                    int addExperience = reMsg.GetInt();
                    
                    // The gain tip first uses the summoned pet's name; if the roster has the pet,
                    // its roster name replaces it. With no roster and no summoned match, a success
                    // shows no tip.
                    if (currRealAttr != null && currRealAttr.iTemplateId == guidTemp)
                    {
                        strMessage = string.Format("宠物 {0}获得经验 {1}", currRealAttr.strName, addExperience);
                    }

                    if (allPets == null)
                    {
                        break;
                    }

                    foreach (Pet pet in allPets)
                    {
                        if (pet.iRealId == guidTemp)
                        {
                            pet.iLevel = iLevel;
                            pet.iCurExpe = iExp;
                            pet.iUpdateExpe = iUpExp;
                            pet.iProficiency = pro;
                            
                            PetGUI petGUI = (PetGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetGUI);
                            if (petGUI != null)
                            {
                                petGUI.ModifyCurrPetInfo();
                            }

                            strMessage = string.Format("宠物 {0}获得经验 {1}", pet.strName, addExperience);

                            break;
                        }
                    }
                    break;
                }
            case -1:
                {
                    strMessage = "使用失败";
                    break;
                }
            case -2:
                {
                    strMessage = "服务器错误";
                    break;
                }
            case -3:
                {
                    strMessage = "宠物已达等级上限";
                    break;
                }
            case -4:
                {
                    strMessage = "物品不存在";
                    break;
                }
            case -5:
                {
                    strMessage = "无出战状态的宠物";
                    break;
                }
        }

        if (strMessage != string.Empty)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                (int)TipsInfoGUI.TipsType.ERROR,
                                                (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                strMessage
                                               )
                                      );
        }
        // Any non-zero status, including statuses without a case, clears
        // PackageManager.isAutoUsePropsIng.
        if (iFlag != 0)
        {
            PackageManager.isAutoUsePropsIng = false;
        }
    }

    /// <summary>
    /// 设定召唤的onceCall
    /// </summary>
    public void HandleCallPet(bool isReq, Message reMsg)
    {
        if (isReq == true)
        {
            // The request asks to summon into the current scene, identified by its scene id.
            Message msg = new Message(MessageType.SCENE_CALL);
            msg.PutLong(SceneManager.sceneID);
            msg.Send();
            msg = null;

            // When the guide manager's state is false, EnableSendingStatus is called with this
            // message code.
            if(!Control.guideManager.GetState())
            {
                MessageHandler.EnableSendingStatus(12302);
            }
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int iFlag = reMsg.GetShort();

            switch (iFlag)
            {
                case 0:
                    {
                        // On success, builds a full ACTOR_PET spawn record in reply order and
                        // hands it to the actor manager. Every field must be read, even though the
                        // record has no explicit version or length.
                        BornSync bs = new BornSync();
                        bs.bigType = ActorManager.ACTOR_PET;
                        bs.isBrush = false;
                        bs.lBrushCast = reMsg.GetLong();
                        bs.id = reMsg.GetLong();
                        bs.templateId = reMsg.GetInt();
                        bs.strIcon = reMsg.GetString();
                        bs.name = reMsg.GetString();
                        bs.petAi = reMsg.GetByte();
                        bs.petQuality = reMsg.GetByte();
                        bs.modelName = reMsg.GetString();
                        bs.level = reMsg.GetInt();
                        bs.exp = reMsg.GetInt();
                        bs.updateExp = reMsg.GetInt();
                        bs.healthPoint = reMsg.GetInt();
                        bs.magicPoint = reMsg.GetInt();
                        bs.maxHealthPoint = reMsg.GetInt();
                        bs.maxMagicPoint = reMsg.GetInt();
                        bs.recoveryHP = reMsg.GetInt();
                        bs.recoveryMP = reMsg.GetInt();
                        bs.attack = reMsg.GetInt();
                        bs.defense = reMsg.GetInt();
                        bs.attInterval = reMsg.GetFloat();
                        bs.velocity = reMsg.GetFloat();
                        bs.poFang = reMsg.GetInt();
                        bs.hit = reMsg.GetInt();
                        bs.dodge = reMsg.GetInt();
                        bs.crit = reMsg.GetInt();
                        bs.defenseNeed = reMsg.GetInt();
                        bs.dodgeNeed = reMsg.GetInt();
                        bs.critNeed = reMsg.GetInt();

                        // The reply gives only x and z. y starts at 0, and GetTerrainPos adjusts
                        // the position through its ref argument.
                        bs.position = new Vector3(reMsg.GetFloat(), 0, reMsg.GetFloat());
                        Utils.GetTerrainPos(ref bs.position);
                        // The same byte sets both the birth camp and the current camp.
                        bs.bornCamp = bs.camp = reMsg.GetByte();
                        bs.figureRadius = reMsg.GetFloat();
                        bs.size = reMsg.GetFloat();

                        bs.blindVisual = reMsg.GetInt();

                        // Skin colour channels are shorts on a 0 to 255 scale here, unlike the
                        // float channels in the roster and born-pet replies. 255 still maps to
                        // 1.0.
                        bs.skinColor = new Color(reMsg.GetShort() / 255f, reMsg.GetShort() / 255f, reMsg.GetShort() / 255f);

						Control.actorManager.SetActorBornSyncState(bs);

                        // The skill list is read and its visuals loaded only while the player is
                        // not in a scene. Otherwise the list stays unread, and only the model
                        // visuals are loaded.
                        if (!PlayerManager.isInScene)
                        {
                            int len = reMsg.GetShort();
                            for (int i = 0; i < len; i++)
                            {
                                Control.skillManager.LoadSkillVisual(reMsg.GetInt());
                            }
                        }

                        Control.skillManager.LoadModelVisuals(bs.modelName);

                        break;
                    }
                case -1:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "召唤失败,请检查下宠物忠诚值是不是太低!"
                                                           )
                                                  );
                        break;
                    }
                case -3:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "没有出战状态的宠物"
                                                           )
                                                  );
                        break;
                    }
                case -4:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "当前场景不能携带宠物"
                                                           )
                                                  );
                        break;
                    }
                case -5:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "忠诚值不足,召唤失败!"
                                                           )
                                                  );
                        break;
                    }
                default:
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                            (int)TipsInfoGUI.TipsType.ERROR,
                                                            (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                            "服务器错误"
                                                           )
                                                  );
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// 发送改变宠物AI的请求
    /// </summary>
    /// <param name="aitype">宠物AI的类型</param>
    public void HandleChangeAI(bool isReq, byte aitype, Message reMsg = null)
    {
        if (isReq == true)
        {
            // Nothing is sent until currBasicAttr is set. The id sent is the live actor id from
            // currRealAttr.
            if (currBasicAttr == null)
            {
                return;
            }

            Message msg = new Message(MessageType.ACTOR_CHANGEAI);
            msg.PutLong(currRealAttr.id);
            msg.PutByte(aitype);
            msg.Send();
            msg = null;
        }
        else
        {
            // The reply path reads reMsg directly, so callers must pass a message.
            int iFlag = reMsg.GetShort();
            switch (iFlag)
            {
                case 0:
                    {
                        long lActorId = reMsg.GetLong();

                        // The AI byte is read and applied only when the reply concerns the current
                        // summoned actor. The fight screen receives the same raw byte.
                        if (currRealAttr != null && currRealAttr.id == lActorId)
                        {
                                byte aiType = reMsg.GetByte();
                                currRealAttr.aiType = (EPetAiType)aiType;
                                Control.fightGUI.SetPetAiType(aiType);
                        }

                        break;
                    }
            }
        }
    }

    /// <summary>
    /// 请求召回宠物
    /// </summary>
    /// <param name="isReq"></param>
    public void HandleDisband(bool isReq, Message reMsg)
    {
        if (isReq == true)
        {
            // The request sends the current scene id.
            Message msg = new Message(MessageType.SCENE_DISBAND);
            msg.PutLong(SceneManager.sceneID);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            string strErrorMessage = string.Empty;
            int iFlag = reMsg.GetShort();
            switch (iFlag)
            {
                case 0:
                    {
                        // On success, the reply names the actor id, and destruction goes through
                        // the actor manager's sync state.
                        long lActorId = reMsg.GetLong();
                        Control.actorManager.SetDestroySyncState(lActorId); 
                        break;
                    }
                case -1:
                    {
                        strErrorMessage = "失败";
                        break;
                    }
                default:
                    {
                        strErrorMessage = "服务器错误";
                        break;
                    }
            }
            if (strErrorMessage != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                        (int)TipsInfoGUI.TipsType.ERROR,
                                                        (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                        strErrorMessage
                                                       )
                                          );
            }
        }
    }

    /// <summary>
    /// 角色登陆成功，登陆口在玩家的头顶上出现宠物订单
    /// </summary>
    public void HandleBornPet(Message msg)
    {
        // Reply-only handler. On success it queues an ACTOR_PET_BORN spawn.
        int flag = msg.GetShort();

        if (flag == 0)
        {
            BornSync bs = new BornSync();
            bs.bigType = ActorManager.ACTOR_PET_BORN;
            bs.id = msg.GetLong();
            bs.name = msg.GetString();
            bs.modelName = msg.GetString();

            // smallType and level are each one byte in this message.
            bs.smallType = msg.GetByte();

            bs.level = msg.GetByte();
            bs.size = msg.GetFloat();

            // Colour channels are floats on a 0 to 255 scale, divided by 255 as in the roster
            // reply.
            bs.skinColor = new Color(msg.GetFloat() / 255f, msg.GetFloat() / 255f, msg.GetFloat() / 255f);

            // The position comes from an existing actor with the same id; otherwise it comes from
            // the player's position. If neither exists, it keeps BornSync's default.
            GameObject tempGameObject = Control.actorManager.FindActor(bs.id);
            if (tempGameObject != null)
            {
                bs.position = tempGameObject.transform.position;
            }
            else if (PlayerManager.playerPos != null)
            {
                bs.position = PlayerManager.playerPos.position;
            }

            Control.actorManager.SetActorBornSyncState(bs);
        }
        else
        {
            string strErrorMessage = string.Empty;
            switch (flag)
            {
                case -1:
                    {
                        strErrorMessage = "失败";
                        break;
                    }
                case -2:
                    {
                        strErrorMessage = "服务器错误";
                        break;
                    }
            }

            if (strErrorMessage != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                        (int)TipsInfoGUI.TipsType.ERROR,
                                                        (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                        strErrorMessage
                                                        )
                                            );
            }
        }
    }

    /// <summary>
    /// 请求捕捉宠物:对所有玩家有效
    /// </summary>
    /// <param name="isReq"></param>
    public void HandleCatchPet(bool isReq, long guid, byte type, Message reMsg = null)
    {
        // The request sends the long id of the target and a type byte.
        if (isReq == true)
        {
            Message msg = new Message(MessageType.PET_CATCHPET);
            msg.PutLong(guid);
            msg.PutByte(type);
            msg.Send();
            msg = null;
        }
        else
        {
            // The reply path reads reMsg directly, so callers must pass a message.
            int flag = reMsg.GetShort();

            string strMessage = string.Empty;
            switch (flag)
            {
                // Statuses -3, -4 and 0 all end with the reply's pet id being passed to the actor
                // manager for destruction. Status -4 posts a local system chat line instead of a
                // tip.
                case -4:
                case -3:
                case 0:
                    {
                        if (flag == -3)
                        {
                            strMessage = "宠物已消失";
                        }
                        else if (flag == 0)
                        {
                            strMessage = "捕捉成功";
                        }
                        else if (flag == -4)
                        {
                            ChatSystemManager.HandleLoaclMessage("宠物已被队友捕捉了!", ChatMessageChannel.EMSGTYPE_SYSTEM, (byte)ChatOverTagColor.WHITE);
                        }

                        long tempPetId = reMsg.GetLong();
                        Control.actorManager.SetPetDestroySyncState(tempPetId);

                        break;
                    }
                case -5:
                    {
                        strMessage = "角色等级不够";
                        break;
                    }
                case -6:
                    {
                        strMessage = "已达到携带上限";
                        break;
                    }
                case -7:
                    {
                        strMessage = "没有捕捉所需道具";
                        break;
                    }
                case -8:
                    {
                        strMessage = "元宝不足";
                        break;
                    }
            }


            if (strMessage != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                        (int)TipsInfoGUI.TipsType.ERROR,
                                                        (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                        strMessage
                                                        )
                                            );
            }
        }
    }

    /// <summary>
    /// 请求宠物守护副本信息
    /// </summary>
    public void HandleGetPetFubenInfo(bool isReq, Message reMsg)
    {
        // The request carries no data.
        if (isReq == true)		///请求宠物守护副本信息
        {
            Message msg = new Message(MessageType.FB_PET_GETINFO);
            msg.Send();
            msg = null;
        }
        else					///返回的宠物守护副本信息
        {
            // The reply path reads reMsg directly, so callers must pass a message.
            int iFlag = reMsg.GetShort();

            string strMsg = string.Empty;

            switch (iFlag)
            {
                case 0:
                    {
                        // The first int is skipped. PetFubenGUI.InitPetFubenInfo then reads the
                        // rest of the message, and an open window rebuilds from it.
                        reMsg.GetInt();

                        PetFubenGUI.InitPetFubenInfo(reMsg);
                        PetFubenGUI tempPetFubenGUI = (PetFubenGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetFubenGUI);
                        if (tempPetFubenGUI != null)
                        {
                            tempPetFubenGUI.InitPetFuben();
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            if (strMsg != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                        (int)TipsInfoGUI.TipsType.ERROR,
                                                        (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                        strMsg)
                                            );
            }
        }
    }

    /// <summary>
    /// 查询宠物信息
    /// </summary>
    /// <param name="isReq"></param>
    /// <param name="reMsg"></param>
    public void HandleCheckPet(bool isReq, int role, short pet, Message reMsg = null)
    {
        // The request sends the role id and the pet id.
        if (isReq == true)
        {
            Message msg = new Message(MessageType.PET_CHECKPET);
            msg.PutInt(role);
            msg.PutShort(pet);
            msg.Send();
            msg = null;

            // After sending, EnableSendingStatus is called with this message code.
            MessageHandler.EnableSendingStatus(14214);
        }
        else
        {
            int iFlag = reMsg.GetShort();

            string strMessage = string.Empty;
            switch (iFlag)
            {
                case 0:
                    {
                        // On success, the viewer instance parses the remaining fields and is then
                        // opened.
                        Control.guiManager.OpenGUI(PetViwerGUI.Instance().InitAttribute(reMsg));
                        break;
                    }
                case -1:
                    {
                        strMessage = "失败";
                        break;
                    }
                case -2:
                    {
                        strMessage = "服务器错误";
                        break;
                    }
                case -3:
                    {
                        strMessage = "查询宠物数据失败";
                        break;
                    }
                case -4:
                    {
                        strMessage = "角色没有此宠物";
                        break;
                    }
            }
            if (strMessage != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                        (int)TipsInfoGUI.TipsType.ERROR,
                                                        (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                        strMessage)
                                            );
            }
        }
    }

    /// <summary>
    ///  使用随身召唤符召唤仙翁或者暗黑龙
    /// </summary>
    /// <param name="isReq"></param>
    /// <param name="reMsg"></param>
    public void HandleCallBoss(bool isReq, Message reMsg)
    {
        if (isReq == true)
        {
        }
        else
        {
            // Only the reply is handled; with isReq true the method does nothing.
            int iFlag = reMsg.GetShort();

            string strMessage = string.Empty;
            switch (iFlag)
            {
                case 0:
                    {
                        strMessage = "召唤成功";
                        break;
                    }
                case -1:
                    {
                        strMessage = "服务器错误";
                        break;
                    }
                case -2:
                    {
                        strMessage = "物品不能在当前场景使用";
                        break;
                    }
            }

            if (strMessage != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                        (int)TipsInfoGUI.TipsType.ERROR,
                                                        (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                        strMessage)
                                            );
                // The auto-use flag is cleared only for failures that set tip text. A status
                // without a case shows nothing and leaves the flag as it was.
                if (iFlag != 0)
                {
                    PackageManager.isAutoUsePropsIng = false;
                }
            }
        }
    }

    /// <summary>
    /// Starts a loyalty item use for the deployed pet. It first checks that the package holds at
    /// least one matching consumable, then sends improve-loyalty requests. The server's replies
    /// come back through HandleImproveLoyalty.
    /// </summary>
    public void UseAnxinwanMedicine()
    {
        if (PackageManager.packageProps == null)
        {
            return;
        }
        List<Props> tempProps = new List<Props>();
        // A prop counts when its id is positive and both its big type and second type equal the
        // package manager's table entries at indexes 5 and 18. Only whether the list ends up
        // non-empty is used; the props themselves are not passed on.
        foreach (Props item in PackageManager.packageProps)
        {
            if (item == null || item.id <= 0)
            {
                continue;
            }
            if (item.iBigType != PackageManager.iEnumBigType[5])
            {
                continue;
            }
            if (item.iSecondType != PackageManager.iEnumConsumeType[18])
            {
                continue;
            }
            tempProps.Add(item);
        }

        // If none are held, a player in a scene is offered a buy question dialog, and outside a
        // scene a red tip closes by itself.
        if (tempProps.Count <= 0)
        {
            if (PlayerManager.isInScene)
            {
                QuestionGUI tempQuestionGUI = new QuestionGUI(
                                                                    "背包中没有安心丸，是否前往宠物管理员处购买？",
                                                                    new BuyAnxinwanQuestion()
                                                                );
                Control.guiManager.OpenGUI(tempQuestionGUI);
            }
            else
            {
                Control.guiManager.OpenGUI(
                                                new TipsInfoGUI(
                                                                    (int)TipsInfoGUI.TipsType.ERROR,
                                                                    (int)TipsInfoGUI.TipsEvent.AUTO_CLOSE,
                                                                    "安心丸不足！",
                                                                    Color.red,
                                                                    false
                                                                )
                                          );
            }
            return;
        }
        // Sends one request per deployed pet; an empty roster sends none. With no roster, the id
        // recorded by HandleLoyaltySync is used, cast to short.
        if (allPets != null)
        {
            foreach (Pet tempPet in allPets)
            {
                if (tempPet.isBattle == true)
                {
                    HandleImproveLoyalty(true, (short)tempPet.iRealId, null);
                }
            }
        }
        else
        {
            HandleImproveLoyalty(true, (short)iCurrPetId, null);
        }
    }

    /// <summary>
    /// 处理传承
    /// </summary>
    public void HandleInherit(bool isReq,short srcId,short destId,byte flag, Message reMsg)
    {
        // The request sends the source id, the target id and a flag byte. The reply's special flag
        // decides which cost is charged.
        if (isReq == true)
        {
            Message msg = new Message(MessageType.PET_INHERIT);
            msg.PutShort(srcId);
            msg.PutShort(destId);
            msg.PutByte(flag);
            msg.Send();
            msg = null;
        }
        else
        {
            int iFlag = reMsg.GetShort();

            string strMessage = string.Empty;
            switch (iFlag)
            {
                case 0:
                    {
                        // The reply names the pet whose cost descriptors are charged, by its
                        // normal or special NeedValue. The loop has no break, so each roster entry
                        // with that id is charged once.
                        short sGuid = reMsg.GetShort();
                        bool isSpecialInherit = reMsg.GetByte() == 1;
                        
                        if (allPets != null)
                        {
                            foreach (Pet pet in allPets)
                            {
                                if (pet.iRealId == sGuid)
                                {
                                    if (isSpecialInherit == true)
                                    {
                                        Control.playerManager.AddOrReducePlayerValue(pet.specialInheritNeedValue.iType, -pet.specialInheritNeedValue.iValue, 1);

                                        // The currency name for the statistic comes from
                                        // strEnumReward, indexed by the enum's integer value.
                                        Statistics.UseCoins("宠物传承", 1, PackageManager.strEnumReward[(int)pet.specialInheritNeedValue.iType], pet.specialInheritNeedValue.iValue);
                                    }
                                    else
                                    {
                                        Control.playerManager.AddOrReducePlayerValue(pet.normalInheritNeedValue.iType, -pet.normalInheritNeedValue.iValue, 1);

                                        Statistics.UseCoins("宠物传承", 1, PackageManager.strEnumReward[(int)pet.normalInheritNeedValue.iType], pet.normalInheritNeedValue.iValue);
                                    }
                                }
                            }
                        }

                        strMessage = "传承成功";

                        PetInheritGUI petInheritGUI = (PetInheritGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetInheritGUI);
                        if (petInheritGUI != null)
                        {
                            // After success the inherit window reloads with true; after a roster
                            // load HandleGetAllPet passes false instead.
                            petInheritGUI.InitInheritData(true);
                        }
                        break;
                    }
                case -1:
                    {
                        strMessage = "失败";
                        break;
                    }
                case -2:
                    {
                        strMessage = "服务器错误";
                        break;
                    }
                case -3:
                    {
                        strMessage = "传承所需的条件不满足";
                        break;
                    }
                case -4:
                    {
                        strMessage = "进行传承的宠物不能为1级";
                        break;
                    }
                case -5:
                    {
                        strMessage = "被传承的宠物只能为1级";
                        break;
                    }
                case -6:
                    {
                        strMessage = "被传承的宠物等级大于主人的等级";
                        break;
                    }
                case -7:
                    {
                        strMessage = "被传承的宠物已经满级";
                        break;
                    }
            }

            if (strMessage != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(
                                                    (int)TipsInfoGUI.TipsType.ERROR,
                                                    (int)TipsInfoGUI.TipsEvent.CLOSE,
                                                    strMessage)
                                          );
                // Clears the auto-use flag only for failures that set tip text. Statuses without a
                // case leave the flag as it was.
                if (iFlag != 0)
                {
                    PackageManager.isAutoUsePropsIng = false;
                }
            }
        }
    }
    /// <summary>
    /// For every pet, recounts how many of its two skill-reset items the package holds. Each pet
    /// must already have both descriptors, which HandleGetAllPet creates for every pet it parses.
    /// </summary>
    public void ModiyResetSkillGoods()
    {
        if(allPets == null)
        {
            return;
        }
        foreach (Pet itemPet in allPets)
        {
            itemPet.resetInbornSkillNeedGoods.HaveCount = Control.packageManager.GetPropsNumByID(itemPet.resetInbornSkillNeedGoods.iGoods, 1);
            itemPet.resetUniversalSkillNeedGoods.HaveCount = Control.packageManager.GetPropsNumByID(itemPet.resetUniversalSkillNeedGoods.iGoods, 1);
        }
    }
}
