/*
 * Keeps the client copy of the main general card and the secondary general slots, and runs the
 * general features (slot changes, swallowing, feeding, skills, recruiting, quality and star
 * upgrades) over a request/response protocol. Most public methods serve both directions: with
 * isReq true they write an opcode and its arguments and send them; called again with isReq false
 * and the server Message, they read an error code, then either apply the payload to the cards, the
 * PackageManager arrays and the player, or show a tip. Payloads must be read in exact order, and
 * ReadGeneralCardFromMsg is the shared full-card reader. Tables loaded from data files back the
 * slot data and the local swallow preview.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneralManager
{
    public static int selectGeneralHole = 0;

    /// <summary>
    /// Set by the constructor that takes a Control; the parameterless constructor leaves it null.
    /// Every handler reaches the GUI, package and player managers through it, so it must be set
    /// before any request or reply is processed.
    /// </summary>
    public Control Control
    {
        get { return control; }
        set { control = value; }
    }

    //---------------------------------------------------------------------------
    /// <summary>
    /// 初始化副武将数据
    /// </summary>
    /// <param name="isReq">True-请求；False-响应</param>
    /// <param name="reMsg">响应消息体</param>
    /// <param name="isNeedOpenGUI">请求副武将数据后是否需要继续打开副武将界面</param>
    public void InitSecondaryGeneral(bool isReq = true, Message reMsg = null, bool isNeedOpenGUI = true)
    {
        // A true isReq starts the exchange. The same method handles the reply when it is called
        // again with isReq false and the server Message.
        if (isReq)
        {
            isNeedOpenGeneralGUI = isNeedOpenGUI;

            // Slots are fetched from the server only once. A non-null array is reused and the GUI
            // opens at once, whatever isNeedOpenGUI says. Reset sets the array back to null, which
            // makes the next call ask the server again.
            if (secondaryGeneralCard != null)
            {
                //当已经存储有副武将数据时，直接打开副武将界面
                Control.guiManager.OpenGUI(new GeneralSystemGUI());
            }
            else
            {
                Message msg = new Message((short)1500);
                msg.Send();
                MessageHandler.EnableSendingStatus(11500);
            }
        }
        else
        {
            if (reMsg != null)
            {
                string info = null;

                // Every reply starts with a short error code. Code 0 carries the payload, while -1
                // and -2 only select a tip text. Any other code leaves info null, so nothing
                // happens.
                short errorCode = reMsg.GetShort();
                switch (errorCode)
                {
                    case 0:
                        //武将栏数
                        int iGeneralHoleCnt = reMsg.GetShort();
                        secondaryGeneralCard = new Props[iGeneralHoleCnt];
                        // The array is sized from the count the server sends, and each slot is
                        // filled from one full card record in turn; a count of 0 gives an empty
                        // array. Slot cards are marked as worn (Dressing) and forced to a stack of
                        // exactly one.
                        for (int i = 0; i < iGeneralHoleCnt; i++)
                        {
                            secondaryGeneralCard[i] = ReadGeneralCardFromMsg(reMsg);
                            secondaryGeneralCard[i].iFromWhere = EnumFromWhere.Dressing;
                            secondaryGeneralCard[i].iCurStack = 1;
                            secondaryGeneralCard[i].iMaxStack = 1;
                        }
                        // Reloads the slot open levels and bonus factors from the data file each
                        // time slot data arrives, so the general GUI opened below can read them.
                        InitCardHoleAttr(true);
                        if (isNeedOpenGeneralGUI)
                        {
                            // Closing every GUI first makes the general screen replace whatever
                            // was open instead of stacking on top of it.
                            Control.guiManager.CloseAllGUI();
                            Control.guiManager.OpenGUI(new GeneralSystemGUI());
                        }
                        break;
                    case -1:
                        info = "初始化武将数据，操作失败！";
                        break;
                    case -2:
                        info = "初始化武将数据，服务器出错！";
                        break;
                }

                if (info != null)
                {
                    // Error tips here use the default color, while the other handlers in this
                    // class pass textColors[9].
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, info));
                }
            }
        }
    }

    /// <summary>
    /// 更换主武将或者是副武将载入卡槽的民将卡
    /// 卡槽id从0开始，副武将的卡槽id从1开始
    /// </summary>
    /// <param name="isReq"></param>
    /// <param name="iKaCao"></param>
    /// <param name="iWeiZhi"></param>
    /// <param name="reMsg"></param>
    public void ChangeGeneralCard(bool isReq, int iKaCao, int iWeiZhi, Message reMsg = null)
    {
        // iKaCao is the 1-based slot to load and iWeiZhi is the card's position in the general
        // package; both are sent as shorts. HandleChangeGeneral calls this directly or passes the
        // same pair to GeneralBindingQuestion.
        if (isReq)
        {
            Message msg = new Message((short)1501);
            msg.PutShort((short)iKaCao);
            msg.PutShort((short)iWeiZhi);
            msg.Send();
            MessageHandler.EnableSendingStatus(11501);
        }
        else
        {
            if (reMsg != null)
            {
                string info = null;

                short errorCode = reMsg.GetShort();
                switch (errorCode)
                {
                    case 0:
                        // The reply names the slot and two 1-based package positions. propsWeizhi
                        // is the cell the new card was taken from, and propsWeizhi2 is the cell
                        // that receives the slot's old card; -1 in either means no package cell
                        // took part on that side.
                        int kaCao = reMsg.GetShort();
                        int propsWeizhi = reMsg.GetShort();
                        int propsWeizhi2 = reMsg.GetShort();
                        // Slot numbers from the server are 1-based and are used as kaCao-1. A
                        // value of 0 fails this check, so it never indexes -1.
                        if (kaCao < 1 || kaCao > secondaryGeneralCard.Length)
                        {
                            //错误的载入位置
                            return;
                        }

                        // Three outcomes follow: a card taken into the slot (propsWeizhi2 is -1),
                        // a swap (both set), or an unload (propsWeizhi is -1). When both are -1,
                        // no card changes, but the gold-general recount at the end still runs.
                        if (propsWeizhi != -1)
                        {
                            string propsIcon = null;
                            string iconName2 = null;

                            // The vacated package cell gets a fresh Props that keeps its position
                            // and package origin, so the grid holds an empty placeholder instead
                            // of a null.
                            if (propsWeizhi2 == -1)
                            {
                                //只是从道具栏里拿走一个道具
                                propsIcon = PackageManager.generalPackageProps[propsWeizhi - 1].strPictureName;
                                PackageManager.generalPackageProps[propsWeizhi - 1] = new Props();
                                PackageManager.generalPackageProps[propsWeizhi - 1].iWeiZhi = propsWeizhi;
                                PackageManager.generalPackageProps[propsWeizhi - 1].iFromWhere = EnumFromWhere.GeneralPackage;
                            }
                            else
                            {
                                propsIcon = PackageManager.generalPackageProps[propsWeizhi - 1].strPictureName;
                                // The old slot card's big icon name is saved before the slot is
                                // overwritten. Once the slot is replaced, the name is gone and the
                                // icon could no longer be freed.
                                iconName2 = secondaryGeneralCard[kaCao - 1].strPictureName + "_big";
                                secondaryGeneralCard[kaCao - 1].texPicture = null;

                                PackageManager.generalPackageProps[propsWeizhi - 1] = new Props();
                                PackageManager.generalPackageProps[propsWeizhi - 1].iWeiZhi = propsWeizhi;
                                PackageManager.generalPackageProps[propsWeizhi - 1].iFromWhere = EnumFromWhere.GeneralPackage;
                                //取出的道具和卡腕里的道具的位置进行交换
                                Props oldPro = Control.packageManager.CloneProps(secondaryGeneralCard[kaCao - 1]);
                                // Swap example: the new card comes from cell 3 into slot 2, and
                                // the old card goes to cell 5. Index 2 is cleared, a clone of slot
                                // 2's card goes to index 4 with iWeiZhi 5, then slot 2 is refilled
                                // from the reply.
                                PackageManager.generalPackageProps[propsWeizhi2 - 1] = oldPro;
                                PackageManager.generalPackageProps[propsWeizhi2 - 1].iWeiZhi = propsWeizhi2;
                                PackageManager.generalPackageProps[propsWeizhi2 - 1].iFromWhere = EnumFromWhere.GeneralPackage;
                            }
                            //重新读取卡槽里的道具
                            secondaryGeneralCard[kaCao - 1] = ReadGeneralCardFromMsg(reMsg);
                            // The new slot card is read from the rest of the reply, so this must
                            // come after the three shorts above. Only iFromWhere is set here; the
                            // stack counts come from ReadGeneralCardFromMsg.
                            secondaryGeneralCard[kaCao - 1].iFromWhere = EnumFromWhere.Dressing;

                            //释放纹理资源
                            if (iconName2 != null)
                            {
                                // Icons are freed only after the slot and the package have been
                                // rewritten, using the names saved earlier.
                                Resource.FreeIcon(iconName2);
                            }
                            if (propsIcon != null)
                            {
                                Resource.FreeIcon(propsIcon);
                            }
                        }
                        else
                        {
                            //从卡槽拉到道具栏
                            if (propsWeizhi2 != -1)
                            {
                                //设置为null纹理之前需要重新释放一遍
                                secondaryGeneralCard[kaCao - 1].texPicture = null;
                                // Unload: the slot card is cloned into the package cell at
                                // propsWeizhi2, and the slot becomes an empty Props. Its big icon
                                // name is saved first so that the icon can be freed after the slot
                                // is replaced.
                                PackageManager.generalPackageProps[propsWeizhi2 - 1] = Control.packageManager.CloneProps(secondaryGeneralCard[kaCao - 1]);
                                PackageManager.generalPackageProps[propsWeizhi2 - 1].iWeiZhi = propsWeizhi2;
                                PackageManager.generalPackageProps[propsWeizhi2 - 1].iFromWhere = EnumFromWhere.GeneralPackage;
                                string generalIcon = secondaryGeneralCard[kaCao - 1].strPictureName + "_big";
                                secondaryGeneralCard[kaCao - 1] = new Props();
                                //释放资源
                                Resource.FreeIcon(generalIcon);
                            }
                        }
                        //重新计算金色武将数量
                        CalCulateGoldGeneralCount();
                        break;
                    case -1:
                        info = "更换武将，操作失败！";
                        break;
                    case -2:
                        info = "更换武将，服务器出错！";
                        break;
                    case -3:
                        info = "该武将栏未开启！";
                        break;
                    case -4:
                        info = "武将包已满，无法卸下！";
                        break;
                    case -5:
                        info = "角色等级不足，无法携带该武将！";
                        break;
                    case -6:
                        info = "已携带相同属性武将，不能重复携带！";
                        break;
                }

                if (info != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, info, CommonText.textColors[9]));
                }
            }
        }
    }

    /// <summary>
    /// 初始化主武将数据
    /// </summary>
    /// <param name="msg"></param>
    public void InitMainGeneralCard(Message msg)
    {
        // The main card is read from a full card record and, like slot cards, is marked as worn.
        MainGeneralCard = ReadGeneralCardFromMsg(msg);
        MainGeneralCard.iFromWhere = EnumFromWhere.Dressing;
    }

    /// <summary>
    /// 主将数据
    /// </summary>
    public Props MainGeneralCard
    {
        get { return mainGeneralCard; }
        set { mainGeneralCard = value; }
    }

    /// <summary>
    /// 副将数据
    /// </summary>
    public Props[] SecondaryGeneralCard
    {
        get { return secondaryGeneralCard; }
        set { secondaryGeneralCard = value; }
    }

    /// <summary>
    /// 主将获得经验
    /// </summary>
    /// <param name="reMsg"></param>
    public void MainGeneralGetExp(Message reMsg)
    {
        if (reMsg != null)
        {
            string info = null;

            // The payload is a count, then that many pairs of card id and current experience. Each
            // id updates the main card or the first slot with the same id. Ids that match neither
            // are skipped, which is possible because each pair is fully read before it is matched.
            short errorCode = reMsg.GetShort();
            switch (errorCode)
            {
                case 0:
                    int iCount = reMsg.GetShort();
                    for (int i = 0; i < iCount; i++)
                    {
                        long id = reMsg.GetLong();
                        int iCurExp = reMsg.GetInt();
                        // MainGeneralCard is dereferenced here, so InitMainGeneralCard must have
                        // run before this reply arrives.
                        if (id == MainGeneralCard.id)
                        {
                            MainGeneralCard.iCurExp = iCurExp;
                        }
                        else
                        {
                            // Slot data may not have been fetched yet; in that case only the main
                            // card can be updated.
                            if (SecondaryGeneralCard != null)
                            {
                                for (int j = 0; j < SecondaryGeneralCard.Length; j++)
                                {
                                    if (SecondaryGeneralCard[j].id == id)
                                    {
                                        SecondaryGeneralCard[j].iCurExp = iCurExp;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case -1:
                    info = "主武将获取经验，操作失败！";
                    break;
                case -2:
                    info = "主武将获取经验，服务器出错！";
                    break;
            }
            if (info != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, info, CommonText.textColors[9]));
            }
        }
    }

    public void MainGeneralUpLevel(Message reMsg)
    {
        if (reMsg != null)
        {
            string info = null;

            // The success payload has two parts: the player's new base attributes, then a list of
            // per-general blocks.
            short errorCode = reMsg.GetShort();
            switch (errorCode)
            {
                case 0:
                    //负载玩家属性值
                    BasicAttr oBasicAttr = new BasicAttr();
                    // The level is taken from the local player, not from the reply. The other
                    // attributes are read in field order, and the current speed starts equal to
                    // the base speed.
                    oBasicAttr.iLevel = PlayerManager.player.iLevel;
                    oBasicAttr.iMaxHP = reMsg.GetInt();
                    oBasicAttr.iRecHP = reMsg.GetInt();
                    oBasicAttr.iMaxMP = reMsg.GetInt();
                    oBasicAttr.iRecMP = reMsg.GetInt();
                    oBasicAttr.iAttack = reMsg.GetInt();
                    oBasicAttr.iDefense = reMsg.GetInt();
                    oBasicAttr.fAttInter = reMsg.GetFloat();
                    oBasicAttr.fBasicVelocity = reMsg.GetFloat();
                    oBasicAttr.fCurrVelocity = oBasicAttr.fBasicVelocity;
                    oBasicAttr.iPofang = reMsg.GetInt();
                    oBasicAttr.iHit = reMsg.GetInt();
                    oBasicAttr.iDodge = reMsg.GetInt();
                    oBasicAttr.iCrit = reMsg.GetInt();
                    // The rebuilt attributes are handed to the player manager in one call, after
                    // all of them have been read.
                    Control.playerManager.ModifyBasicAttr(oBasicAttr);
                    //武将数据
                    int iGeneralCount = reMsg.GetShort();
                    // Each block starts with a guid, followed by level, current experience,
                    // next-level experience and twelve stats. The block is read into whichever
                    // card owns that guid.
                    for (int i = 0; i < iGeneralCount; i++)
                    {
                        long generalGuid = reMsg.GetLong();
                        //主将
                        if (generalGuid == MainGeneralCard.id)
                        {
                            MainGeneralCard.iPropsLevel = reMsg.GetShort();
                            MainGeneralCard.iCurExp = reMsg.GetInt();
                            MainGeneralCard.iUpdateExp = reMsg.GetInt();
                            // A non-positive next-level requirement is replaced by the current
                            // experience, as in ReadGeneralCardFromMsg. For example, iCurExp 800
                            // with iUpdateExp 0 ends as 800 of 800.
                            if (MainGeneralCard.iUpdateExp <= 0)
                            {
                                MainGeneralCard.iUpdateExp = MainGeneralCard.iCurExp;
                            }
                            MainGeneralCard.iHp = reMsg.GetInt();
                            MainGeneralCard.iMp = reMsg.GetInt();
                            MainGeneralCard.iHpAdd = reMsg.GetInt();
                            MainGeneralCard.iMpAdd = reMsg.GetInt();
                            MainGeneralCard.iAttack = reMsg.GetInt();
                            MainGeneralCard.iDefense = reMsg.GetInt();
                            MainGeneralCard.fAttackInterval = reMsg.GetFloat(); ;
                            MainGeneralCard.fMoveSpeed = reMsg.GetFloat();
                            MainGeneralCard.iPoFang = reMsg.GetInt();
                            MainGeneralCard.iHit = reMsg.GetInt();
                            MainGeneralCard.iDodge = reMsg.GetInt();
                            MainGeneralCard.iCrit = reMsg.GetInt();
                        }
                        //副将
                        else if (SecondaryGeneralCard != null)
                        {
                            for (int j = 0; j < SecondaryGeneralCard.Length; j++)
                            {
                                if (SecondaryGeneralCard[j].id == generalGuid)
                                {
                                    SecondaryGeneralCard[j].iPropsLevel = reMsg.GetShort();
                                    SecondaryGeneralCard[j].iCurExp = reMsg.GetInt();
                                    SecondaryGeneralCard[j].iUpdateExp = reMsg.GetInt();
                                    if (SecondaryGeneralCard[j].iUpdateExp <= 0)
                                    {
                                        SecondaryGeneralCard[j].iUpdateExp = SecondaryGeneralCard[j].iCurExp;
                                    }
                                    SecondaryGeneralCard[j].iHp = reMsg.GetInt();
                                    SecondaryGeneralCard[j].iMp = reMsg.GetInt();
                                    SecondaryGeneralCard[j].iHpAdd = reMsg.GetInt();
                                    SecondaryGeneralCard[j].iMpAdd = reMsg.GetInt();
                                    SecondaryGeneralCard[j].iAttack = reMsg.GetInt();
                                    SecondaryGeneralCard[j].iDefense = reMsg.GetInt();
                                    SecondaryGeneralCard[j].fAttackInterval = reMsg.GetFloat();
                                    SecondaryGeneralCard[j].fMoveSpeed = reMsg.GetFloat();
                                    SecondaryGeneralCard[j].iPoFang = reMsg.GetInt();
                                    SecondaryGeneralCard[j].iHit = reMsg.GetInt();
                                    SecondaryGeneralCard[j].iDodge = reMsg.GetInt();
                                    SecondaryGeneralCard[j].iCrit = reMsg.GetInt();

                                    // Only secondary generals get a local chat notice, built from
                                    // the card's name and its new level.
                                    ChatSystemManager.HandleLoaclMessage(string.Format("恭喜:副武将[{0}]升至{1}级！",
                                        SecondaryGeneralCard[j].strName, SecondaryGeneralCard[j].iPropsLevel), null, ChatMessageChannel.EMSGTYPE_SYSTEM);
                                    break;
                                }
                            }
                        }
                    }

                    break;
                case -1:
                    info = "主武将升级，操作失败！";
                    break;
                case -2:
                    info = "主武将升级，服务器出错！";
                    break;
            }
            if (info != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, info, CommonText.textColors[9]));
            }
        }
    }


    public void SecondGnenralSwallow(bool isReq, long lMoveGuid, long lTargetGuid, int itype, Message reMsg = null)
    {
        if (isReq)
        {
            // Sends the moving card's guid, the target's guid and the move type as one byte.
            // HandleGeneralSwallow calls this for auto swallows; otherwise it opens a question
            // dialog built from the same three values.
            Message msg = new Message((short)1502);
            msg.PutLong(lMoveGuid);
            msg.PutLong(lTargetGuid);
            msg.PutByte((byte)itype);
            msg.Send();
            MessageHandler.EnableSendingStatus(11502);
        }
        else
        {
            if (reMsg != null)
            {
                string info = null;

                // The error code, both guids and the type are read before the switch, so they are
                // consumed for every code, not just on success.
                short errorCode = reMsg.GetShort();
                long guid = reMsg.GetLong();
                long targetguid = reMsg.GetLong();
                byte type = reMsg.GetByte();
                long NewChangeGuid = -1;
                long deletId = -1;
                Props changedProps = new Props();
                switch (errorCode)
                {
                    case 0:
                        // Type 0 replies carry only the surviving card's guid, level and
                        // experience. Other types carry a full card record, whose id names the
                        // survivor.
                        if (type == 0)
                        {
                            NewChangeGuid = reMsg.GetLong();
                            changedProps.iPropsLevel = reMsg.GetShort();
                            changedProps.iCurExp = reMsg.GetInt();
                            changedProps.iUpdateExp = reMsg.GetInt();
                            if (changedProps.iUpdateExp <= 0)
                            {
                                changedProps.iUpdateExp = changedProps.iCurExp;
                            }
                        }
                        else
                        {
                            changedProps = ReadGeneralCardFromMsg(reMsg);
                            NewChangeGuid = changedProps.id;
                        }
                        // Of the two guids, the one that is not the survivor is the card to
                        // delete. If the moving card survives, the target goes; otherwise the
                        // moving card goes.
                        if (NewChangeGuid == guid)
                        {
                            deletId = targetguid;
                        }
                        else
                        {
                            deletId = guid;
                        }
                        // For type 0, the losing card is removed from the package selected by
                        // iEnumPackage[4].
                        if (type == 0)
                        {
                            //删除武将
                            Control.packageManager.DeleteOnePropsByGuid(deletId, 0, PackageManager.iEnumPackage[4]);
                        }
                        else
                        {
                            //保证主将有数据
                            if (deletId == guid)
                            {
                                // Both branches delete guid, the moving card, so for these types
                                // the target keeps its slot and is refreshed below.
                                Control.packageManager.DeleteOnePropsByGuid(deletId, 0, PackageManager.iEnumPackage[4]);
                            }
                            else
                            {
                                Control.packageManager.DeleteOnePropsByGuid(guid, 0, PackageManager.iEnumPackage[4]);
                            }
                        }
                        //修改吸食副将属性
                        if (type == 0)
                        {
                            // Type 0: the survivor is looked up in the general package and given
                            // its new level and experience; isNeedUpdate flags the cell as
                            // changed.
                            for (int i = 0; i < PackageManager.generalPackageProps.Length; i++)
                            {
                                if (PackageManager.generalPackageProps[i].id == NewChangeGuid)
                                {
                                    PackageManager.generalPackageProps[i].isNeedUpdate = true;
                                    PackageManager.generalPackageProps[i].iPropsLevel = changedProps.iPropsLevel;
                                    PackageManager.generalPackageProps[i].iCurExp = changedProps.iCurExp;
                                    PackageManager.generalPackageProps[i].iUpdateExp = changedProps.iUpdateExp;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Other types: the slot holding targetguid is replaced by the freshly
                            // read card. SecondaryGeneralCard is indexed directly here, so slot
                            // data must already be loaded.
                            for (int i = 0; i < SecondaryGeneralCard.Length; i++)
                            {
                                if (SecondaryGeneralCard[i].id == targetguid)
                                {
                                    // The big icon is freed only when a texture was loaded. The
                                    // old reference is then dropped before the slot is
                                    // overwritten.
                                    if (SecondaryGeneralCard[i].texPicture != null)
                                    {
                                        Resource.FreeIcon(SecondaryGeneralCard[i].strPictureName + "_big");
                                        SecondaryGeneralCard[i].texPicture = null;
                                    }
                                    SecondaryGeneralCard[i] = changedProps;
                                    SecondaryGeneralCard[i].iFromWhere = EnumFromWhere.Dressing;
                                    break;
                                }
                            }
                        }

                        break;
                    case -1:
                        info = "武将吸收经验，执行失败！";
                        break;
                    case -2:
                        info = "武将吸收经验，服务器出错！";
                        break;
                    case -3:
                        info = "提升角色等级，才能继续提升武将等级！";
                        break;
                    case -4:
                        info = "武将已满级，无法继续吸收经验！";
                        break;
                    case -5:
                        info = "武将未达使用等级，无法吸收经验！";
                        break;
                    case -6:
                        info = "已携带相同属性武将，不能重复携带！";
                        break;
                }

                if (info != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, info, CommonText.textColors[9]));
                }
            }
        }
    }

    public void SecondGeneralSwallowOneKey(bool isReq, int iStart, int iEnd, Message reMsg = null)
    {
        if (isReq)
        {
            // Asks the server to swallow the range from iStart to iEnd, both sent as shorts. The
            // reply carries no card data, so no local card is changed here.
            Message msg = new Message((short)1511);
            msg.PutShort((short)iStart);
            msg.PutShort((short)iEnd);
            msg.Send();
            MessageHandler.EnableSendingStatus(11511);
        }
        else
        {
            if (reMsg != null)
            {
                string info = null;

                short errorCode = reMsg.GetShort();
                long str = reMsg.GetShort();
                long str1 = reMsg.GetShort();
                switch (errorCode)
                {
                    case 0:
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "一键吸收完成！"));
                        // On success, if the recommend GUI is open and in quick mode, its quick
                        // recommend is started again.
                        RecommendGUI msg2 = (RecommendGUI)Control.guiManager.FindGUI(GUIDef.GUI_RecommendGUI);
                        if (msg2 != null)
                        {
                            if (msg2.IsQuickRecommend)
                            {
                                msg2.StartQuickRecommend();
                            }
                        }
                        break;
                    case -1:
                        info = "一键吸收，操作失败！";
                        break;
                    case -2:
                        info = "一键吸收，服务器出错！";
                        break;
                    case -3:
                        info = "提升角色等级，才能继续提升武将等级！";
                        break;
                    case -4:
                        info = "武将已满级，无法继续吸收经验！";
                        break;
                    case -5:
                        info = "武将未达使用等级，无法吸收经验！";
                        break;
                    case -6:
                        info = "无可吸收武将！";
                        break;
                }

                if (info != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, info, CommonText.textColors[9]));
                }
            }
        }
    }
    public void RecruitGeneral(bool isReq, int iGeneral, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message((short)1504);
            // The general to recruit is sent as an int. The reply handler adds no card locally; it
            // only settles the cost.
            msg.PutInt(iGeneral);
            msg.Send();
            MessageHandler.EnableSendingStatus(11504);
        }
        else
        {
            if (reMsg != null)
            {
                string info = null;

                short errorCode = reMsg.GetShort();
                switch (errorCode)
                {
                    case 0:
                        int idNext = reMsg.GetInt();
                        // The spent amount comes from the reply and is subtracted directly from
                        // PlayerManager.player.iJiangLing, then logged to Statistics.
                        // GeneralQualityUp and GeneralStarUp deduct through AddOrReducePlayerValue
                        // instead.
                        int costJiangLing = reMsg.GetInt();
                        //花费将令
                        PlayerManager.player.iJiangLing -= costJiangLing;
                        Statistics.UseCoins("招募武将", 1, "将令", costJiangLing);
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "招募成功！"));
                        break;
                    case -1:
                        info = "招募武将，操作失败！";
                        break;
                    case -2:
                        info = "招募武将，服务器出错！";
                        break;
                    case -3:
                        info = "武将背包已满，无法招募！";
                        break;
                    case -4:
                        info = "将令不足，无法招募！";
                        break;
                    case -5:
                        info = "招募武将不存在！";
                        break;
                }

                if (info != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, info, CommonText.textColors[9]));
                }
            }
        }
    }

    public void GeneralLearnSkill(bool isReq, long generalGuid, long skillBookGuid, int skillHole, Message reMsg)
    {
        if (isReq)
        {
            // Sends the general guid, the skill book guid and a one-byte hole number.
            Message msg = new Message((short)1508);
            msg.PutLong(generalGuid);
            msg.PutLong(skillBookGuid);
            msg.PutByte((byte)skillHole);
            msg.Send();
            MessageHandler.EnableSendingStatus(11508);
        }
        else
        {
            if (reMsg != null)
            {
                string info = null;

                short errorCode = reMsg.GetShort();
                switch (errorCode)
                {
                    case 0:
                        long generalGuid1 = reMsg.GetLong();
                        long iStoneGuid = reMsg.GetLong();
                        int iHomecardHole = reMsg.GetByte();
                        // The hole comes back 1-based and is turned into an array index, so hole 1
                        // maps to index 0.
                        iHomecardHole--;
                        int iSkillBookId = reMsg.GetInt();
                        int iSkillId = reMsg.GetInt();
                        string strSkillIconName = reMsg.GetString();
                        int iSkillSecondType = reMsg.GetByte();
                        string strSkillName = reMsg.GetString();
                        string strSkillDes = reMsg.GetString();
                        // The general is looked up by guid in the package selected by
                        // iEnumPackage[1]. If it is not there, nothing is changed, although the
                        // success tip still shows.
                        Props mainGeneral = Control.packageManager.FoundPropsByGuid(generalGuid1, PackageManager.iEnumPackage[1]);
                        if (mainGeneral != null)
                        {
                            // A general with no stone array gets five entries, each starting with
                            // iPropsId -3. The learned hole then receives the book's guid and id.
                            if (mainGeneral.aStones == null)
                            {
                                mainGeneral.aStones = new Props.Stones[5];
                                for (int i = 0; i < mainGeneral.aStones.Length; i++)
                                {
                                    mainGeneral.aStones[i] = new Props.Stones();
                                    mainGeneral.aStones[i].iPropsId = -3;
                                }
                            }
                            //镶嵌技能id
                            mainGeneral.aStones[iHomecardHole].id = iStoneGuid;
                            mainGeneral.aStones[iHomecardHole].iPropsId = iSkillBookId;

                            // aSkills is created lazily with seven entries, and a hole's entry is
                            // created only when it is null, so skills already in other holes are
                            // kept.
                            if (mainGeneral.aSkills == null)
                            {
                                mainGeneral.aSkills = new PlayerSkills[7];
                            }
                            if (mainGeneral.aSkills[iHomecardHole] == null)
                            {
                                mainGeneral.aSkills[iHomecardHole] = new PlayerSkills();
                            }
                            mainGeneral.aSkills[iHomecardHole].iSkillId = iSkillId;
                            mainGeneral.aSkills[iHomecardHole].strPictureName = strSkillIconName;
                            mainGeneral.aSkills[iHomecardHole].iSecondType = iSkillSecondType;
                            mainGeneral.aSkills[iHomecardHole].strName = strSkillName;
                            mainGeneral.aSkills[iHomecardHole].strDes = strSkillDes;
                        }
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "成功学习该技能！"));
                        break;
                    case -1:
                        info = "学习技能，操作失败！";
                        break;
                    case -2:
                        info = "学习技能，服务器出错！";
                        break;
                    case -3:
                        info = "角色等级不足无法学习该技能！";
                        break;
                    case -4:
                        info = "该孔已有技能，无法学习！";
                        break;
                    case -5:
                        info = "技能书过期，无法进行学习！";
                        break;
                }

                if (info != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, info, CommonText.textColors[9]));
                }
            }
        }
    }

    public void GeneralRemoveSkillCost(bool isReq, int skillBookId, Message reMsg)
    {
        if (isReq)
        {
            // Asks only for the cost of removing a skill of the given book id. The reply is
            // displayed, not applied to any card.
            Message msg = new Message((short)1509);
            msg.PutInt(skillBookId);
            msg.Send();
            MessageHandler.EnableSendingStatus(11509);
        }
        else
        {
            if (reMsg != null)
            {
                string info = null;
                short errorCode = reMsg.GetShort();
                switch (errorCode)
                {
                    case 0:
                        int costJiangLing = reMsg.GetInt();
                        int costGold = reMsg.GetInt();
                        string costItemName = reMsg.GetString();
                        int costItemCount = reMsg.GetByte();

                        // The costs are handed to GeneralSkillGUI if it is open. If it has been
                        // closed, the reply is read and dropped.
                        GeneralSkillGUI oGeneralSkillGUI = (GeneralSkillGUI)Control.guiManager.FindGUI(GUIDef.GUI_GeneralSkillGUI);
                        if (oGeneralSkillGUI != null)
                        {
                            oGeneralSkillGUI.SetRemoveCostInfo(costJiangLing, costGold, costItemName, costItemCount);
                        }
                        break;
                    case -1:
                        info = "获取移除技能花费，操作失败！";
                        break;
                    case -2:
                        info = "获取移除技能花费，服务器出错！";
                        break;
                    case -3:
                        info = "技能书ID无效！";
                        break;
                }

                if (info != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, info, CommonText.textColors[9]));
                }
            }
        }
    }

    public void GeneralRemoveSkill(bool isReq, long generalGuid, int skillHole, Message reMsg)
    {
        if (isReq)
        {
            // Sends the general guid and the one-byte hole whose skill is to be removed.
            Message msg = new Message((short)1510);
            msg.PutLong(generalGuid);
            msg.PutByte((byte)skillHole);
            msg.Send();
            MessageHandler.EnableSendingStatus(11510);
        }
        else
        {
            if (reMsg != null)
            {
                string info = null;

                short errorCode = reMsg.GetShort();
                switch (errorCode)
                {
                    case 0:
                        long generalGuid1 = reMsg.GetLong();
                        int iHomecardHole = reMsg.GetByte();
                        // Converts the 1-based hole to an index, as GeneralLearnSkill does.
                        iHomecardHole--;
                        Props mainGeneral = Control.packageManager.FoundPropsByGuid(generalGuid1, PackageManager.iEnumPackage[1]);
                        // The skill's icon is freed, then the entry is set to null so the hole
                        // shows as empty. The matching stone entry is left as it is.
                        if (mainGeneral != null && mainGeneral.aSkills[iHomecardHole] != null)
                        {
                            Resource.FreeIcon(mainGeneral.aSkills[iHomecardHole].strPictureName);
                            mainGeneral.aSkills[iHomecardHole] = null;
                        }
                        break;
                    case -1:
                        info = "移除技能，操作失败！";
                        break;
                    case -2:
                        info = "移除技能，服务器出错！";
                        break;
                    case -3:
                        info = "道具不足，无法移除！";
                        break;
                    case -4:
                        info = "道具过期，无法进行移除！";
                        break;
                    case -5:
                        info = "该技能孔无技能，无需进行移除！";
                        break;
                }

                if (info != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, info, CommonText.textColors[9]));
                }
            }
        }
    }

    public void FeedGeneral(bool isReq, long lFeed, long lGeneral, Message reMsg = null)
    {
        if (isReq)
        {
            // Sends the feed item's guid and the guid of the general that receives the experience.
            Message msg = new Message((short)1512);
            msg.PutLong(lFeed);
            msg.PutLong(lGeneral);
            msg.Send();
            MessageHandler.EnableSendingStatus(11512);
        }
        else
        {
            if (reMsg != null)
            {
                string info = null;

                short errorCode = reMsg.GetShort();
                switch (errorCode)
                {
                    case 0:
                        //道具id
                        long iPropsGuid = reMsg.GetLong();
                        //武将id
                        long iGeneralId = reMsg.GetLong();
                        // Goes through Control.generalManager rather than this instance, so it is
                        // the slots of the manager held by Control that get updated.
                        if (Control.generalManager.SecondaryGeneralCard != null)
                        {
                            for (int i = 0; i < Control.generalManager.SecondaryGeneralCard.Length; i++)
                            {
                                if (Control.generalManager.SecondaryGeneralCard[i].id == iGeneralId)
                                {

                                    Control.generalManager.SecondaryGeneralCard[i].iPropsLevel = reMsg.GetShort();
                                    Control.generalManager.SecondaryGeneralCard[i].iCurExp = reMsg.GetInt();
                                    Control.generalManager.SecondaryGeneralCard[i].iUpdateExp = reMsg.GetInt();
                                    // The stats here come in the order HP, HP add, MP, MP add,
                                    // which differs from MainGeneralUpLevel's HP, MP, HP add, MP
                                    // add. Each read has to follow the order of its own reply.
                                    Control.generalManager.SecondaryGeneralCard[i].iHp = reMsg.GetInt();
                                    Control.generalManager.SecondaryGeneralCard[i].iHpAdd = reMsg.GetInt();
                                    Control.generalManager.SecondaryGeneralCard[i].iMp = reMsg.GetInt();
                                    Control.generalManager.SecondaryGeneralCard[i].iMpAdd = reMsg.GetInt();
                                    Control.generalManager.SecondaryGeneralCard[i].iAttack = reMsg.GetInt();
                                    Control.generalManager.SecondaryGeneralCard[i].iDefense = reMsg.GetInt();
                                    Control.generalManager.SecondaryGeneralCard[i].fAttackInterval = reMsg.GetFloat();
                                    Control.generalManager.SecondaryGeneralCard[i].fMoveSpeed = reMsg.GetFloat();
                                    Control.generalManager.SecondaryGeneralCard[i].iPoFang = reMsg.GetInt();
                                    Control.generalManager.SecondaryGeneralCard[i].iHit = reMsg.GetInt();
                                    Control.generalManager.SecondaryGeneralCard[i].iDodge = reMsg.GetInt();
                                    Control.generalManager.SecondaryGeneralCard[i].iCrit = reMsg.GetInt();
                                    // The success tip names the fed general and appears only when
                                    // a slot matched the guid.
                                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "武将【" + Control.generalManager.SecondaryGeneralCard[i].strName + "】成功获得经验！"));
                                    break;
                                }
                            }
                        }
                        break;

                    case -1:
                        info = "武将增加经验，操作失败！";
                        break;
                    case -2:
                        info = "武将增加经验，服务器出错！";
                        break;
                    case -3:
                        info = "提升角色等级，才能继续提升武将等级！";
                        break;
                    case -4:
                        info = "该武将已升至满级！";
                        break;
                }

                if (info != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, info, CommonText.textColors[9]));
                }
            }
        }
    }

    /// <summary>
    /// 初始化武将升星界面数据
    /// </summary>
    public void InitGeneralStarUpData(bool isReq, long lGeneral, Message reMsg = null)
    {
        if (isReq)
        {
            // Asks for one general's star-up data. The reply decides which GeneralLevelUpGUI
            // variant opens.
            Message msg = new Message((short)1513);
            msg.PutLong(lGeneral);
            msg.Send();
            MessageHandler.EnableSendingStatus(11513);
        }
        else
        {
            if (reMsg != null)
            {
                string info = null;

                short errorCode = reMsg.GetShort();
                switch (errorCode)
                {
                    case 0:
                        long generalGuid = reMsg.GetLong();
                        int iCostFragment = reMsg.GetInt();
                        string icon = reMsg.GetString();
                        int iCostMoney = reMsg.GetInt();
                        int iCostJiangLing = reMsg.GetInt();
                        // The handler reads names and stats from the package's SelectProps, so a
                        // null selection ends it once the payload has been read.
                        if (Control.packageManager.SelectProps == null)
                        {
                            return;
                        }
                        // A fragment cost opens the fragment screen. Otherwise a jiangling cost
                        // opens the attribute screen, and when both costs are zero nothing opens.
                        if (iCostFragment > 0)
                        {
                            string generalName = Control.packageManager.SelectProps.strName;
                            Control.guiManager.OpenGUI(new GeneralLevelUpGUI(generalGuid, generalName, icon, iCostFragment));
                        }
                        else
                        {
                            if (iCostJiangLing > 0)
                            {
                                // The attribute name comes from strEnumAttr, indexed by the same
                                // iThirdype that the switch below uses.
                                string attrName = PackageManager.strEnumAttr[Control.packageManager.SelectProps.iThirdype];
                                int iCurValue = 0;
                                // iThirdype picks which stat is shown as the current value, and
                                // any type outside the eight listed leaves it at 0. For example,
                                // type 7 shows iAttack.
                                switch (Control.packageManager.SelectProps.iThirdype)
                                {
                                    case 3:
                                        iCurValue = Control.packageManager.SelectProps.iHp;
                                        break;
                                    case 4:
                                        iCurValue = Control.packageManager.SelectProps.iMp;
                                        break;
                                    case 7:
                                        iCurValue = Control.packageManager.SelectProps.iAttack;
                                        break;
                                    case 8:
                                        iCurValue = Control.packageManager.SelectProps.iDefense;
                                        break;
                                    case 11:
                                        iCurValue = Control.packageManager.SelectProps.iPoFang;
                                        break;
                                    case 12:
                                        iCurValue = Control.packageManager.SelectProps.iHit;
                                        break;
                                    case 13:
                                        iCurValue = Control.packageManager.SelectProps.iDodge;
                                        break;
                                    case 14:
                                        iCurValue = Control.packageManager.SelectProps.iCrit;
                                        break;
                                }
                                Control.guiManager.OpenGUI(new GeneralLevelUpGUI(generalGuid, attrName, iCurValue, iCostMoney, iCostJiangLing));
                            }
                        }
                        break;
                    case -1:
                        info = "获取武将升星数据失败！";
                        break;
                    case -2:
                        info = "获取武将升星数据服务器错误！";
                        break;
                    case -3:
                        info = "该武将无法提高品质也无法升星！";
                        break;
                    case -4:
                        info = "该武将已升至满星！";
                        break;
                }

                if (info != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, info, CommonText.textColors[9]));
                }
            }
        }
    }

    /// <summary>
    /// 武将提升品质
    /// </summary>
    public void GeneralQualityUp(bool isReq, long lGeneral, Message reMsg)
    {
        if (isReq)
        {
            // Sends the guid of the general whose quality is to be raised.
            Message msg = new Message((short)1514);
            msg.PutLong(lGeneral);
            msg.Send();
            MessageHandler.EnableSendingStatus(11514);
        }
        else
        {
            if (reMsg != null)
            {
                string info = null;

                short errorCode = reMsg.GetShort();
                switch (errorCode)
                {
                    case 0:
                        long iOldGuid = reMsg.GetLong();
                        long iNewGuid = reMsg.GetLong();
                        // A quality upgrade issues a new guid. If the selected props is the
                        // upgraded card, its id is switched and it is reloaded by the new guid, so
                        // the open view stays on the same card. The cost is then deducted as a
                        // negative amount.
                        int iCostJiangLing = reMsg.GetInt();
                        if (Control.packageManager.SelectProps.id == iOldGuid)
                        {
                            Control.packageManager.SelectProps.id = iNewGuid;
                            Control.packageManager.InitSelectProps(true, iNewGuid, -1, -1, null);
                        }
                        //花费将令
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JiangLing, -iCostJiangLing, 1);
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "升金成功！", CommonText.textColors[10]));
                        break;
                    case -1:
                        info = "武将提升品质操作失败！";
                        break;
                    case -2:
                        info = "武将提升品质服务器错误！";
                        break;
                    case -3:
                        info = "该武将无法提升品质！";
                        break;
                    case -4:
                        info = "将令不足！";
                        break;
                }
                if (info != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, info, CommonText.textColors[9]));
                }
            }
        }
    }

    /// <summary>
    /// 武将升星
    /// </summary>
    public void GeneralStarUp(bool isReq, long lGeneral, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message((short)1515);
            msg.PutLong(lGeneral);
            msg.Send();
            MessageHandler.EnableSendingStatus(11515);
        }
        else
        {
            if (reMsg != null)
            {
                string info = null;

                short errorCode = reMsg.GetShort();
                switch (errorCode)
                {
                    case 0:
                        //生成的guid和原来的guid一样
                        long iGuid = reMsg.GetLong();
                        int iCostJiangLing = reMsg.GetInt();
                        // Star-up keeps the same guid, so the selection is simply reloaded when it
                        // is the upgraded card. The cost is then deducted as a negative amount.
                        if (Control.packageManager.SelectProps.id == iGuid)
                        {
                            Control.packageManager.InitSelectProps(true, iGuid, -1, -1, null);
                        }
                        //花费将令
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JiangLing, -iCostJiangLing, 1);
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "升星成功！", CommonText.textColors[10]));
                        break;
                    case -1:
                        info = "武将升星操作失败！";
                        break;
                    case -2:
                        info = "武将升星服务器错误！";
                        break;
                    case -3:
                        info = "该武将无法升星！";
                        break;
                    case -4:
                        info = "该武将已升至满星！";
                        break;
                    case -5:
                        info = "将令不足！";
                        break;
                }
                if (info != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, info, CommonText.textColors[9]));
                }
            }
        }
    }

    /// <summary>
    /// 计算金色武将数量
    /// </summary>
    public void CalCulateGoldGeneralCount()
    {
        int iCount = 0;
        // Counts slots whose id is positive (filled) and whose quality is at or above
        // iEnumQuality[7]. For example, three filled slots of which two reach that quality give 2.
        // SecondaryGeneralCard must already be loaded.
        for (int i = 0; i < SecondaryGeneralCard.Length; i++)
        {
            if (SecondaryGeneralCard[i].id > 0 && SecondaryGeneralCard[i].iQuality >= PackageManager.iEnumQuality[7])
            {
                iCount++;
            }
        }
        // The count is pushed to the player state as the golden-general extra visual, so it has to
        // be rerun after any slot change, as ChangeGeneralCard does.
        PlayerManager.playerState.ModifyExtraVisual(ExtraVisual.EGoldenGeneral, iCount, null, false);
    }

    /// <summary>
    /// 初始化卡槽的属性加成
    /// </summary>
    /// <param name="isInit"></param>
    public void InitCardHoleAttr(bool isInit)
    {
        if (isInit)
        {
            // The file holds a short count, then that many records of a byte slot number, a short
            // open level and a float factor.
            FileIO oFile = new FileIO("d", "ti_kacao_xishu.dat", true);
            if (oFile.CheckFile())
            {
                int count = oFile.GetShort();
                // Both arrays are sized by count and indexed by slot number minus one; slots that
                // no record names stay 0.
                cardAddFactor = new float[count];
                cardOpenLevel = new int[count];
                for (int i = 0; i < count; i++)
                {
                    //卡槽编号
                    byte num = oFile.GetByte();
                    //卡槽开启等级
                    int iOpenlevel = oFile.GetShort();
                    //加成系数
                    float factor = oFile.GetFloat();
                    // Slot numbers outside 1..count are skipped after their fields are read, so
                    // the file position stays correct. With count 4, for example, record 2 goes to
                    // index 1 and record 5 is dropped.
                    if (num < 1 || num > count)
                    {
                        continue;
                    }
                    cardAddFactor[num - 1] = factor;
                    cardOpenLevel[num - 1] = iOpenlevel;
                }
            }
            // Close runs whether or not the file check passed.
            oFile.Close();
        }
        else
        {
            // Only cardAddFactor is released here; cardOpenLevel keeps its values.
            cardAddFactor = null;
        }
    }

    /// <summary>
    /// Loaded and sorted by InitRecruitGeneral, and set to null again when it unloads.
    /// </summary>
    public static List<RecruitGeneral> listRecruitGeneral;
    //////////////////////////////////////////////////////////////////////////
    //排序方式是，品质从高往低，属性从加血到加防御
    private static int CompareRecruitGeneral(RecruitGeneral x, RecruitGeneral y)
    {
        // For example, quality 5 sorts before quality 3, and at equal quality type 1 sorts before
        // type 2.
        if (x.iQuality > y.iQuality)
        {
            return -1;
        }
        else if (x.iQuality == y.iQuality)
        {
            if (x.iAttrType < y.iAttrType)
            {
                return -1;
            }
            else if (x.iAttrType == y.iAttrType)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            return 1;
        }
    }

    public void InitRecruitGeneral(bool isInit)
    {
        if (isInit)
        {
            // The list is created before the file check, so a missing file still yields an empty
            // list, and the recruit GUI opens with no entries.
            listRecruitGeneral = new List<RecruitGeneral>();
            FileIO oFile = new FileIO("d", "ti_fuwujiang_zhaomu.dat", true);
            if (oFile.CheckFile())
            {
                // Each record is an int props id, a string name, a byte quality, a byte attribute
                // type, an int attribute value and an int recruit cost.
                int size = oFile.GetShort();
                for (int i = 0; i < size; i++)
                {
                    RecruitGeneral recruit = new RecruitGeneral();
                    recruit.iPropsID = oFile.GetInt();
                    recruit.strName = oFile.GetString();
                    recruit.iQuality = oFile.GetByte();
                    recruit.iAttrType = oFile.GetByte();
                    recruit.iAttrValue = oFile.GetInt();
                    recruit.iRecruitCost = oFile.GetInt();
                    listRecruitGeneral.Add(recruit);
                }
            }
            oFile.Close();
            // List.Sort is not stable, so entries that are equal in both quality and type may come
            // out in any order.
            listRecruitGeneral.Sort(CompareRecruitGeneral);
            Control.guiManager.OpenGUI(new GeneralRecruitGUI());
        }
        else
        {
            listRecruitGeneral.Clear();
            listRecruitGeneral = null;
        }
    }

    public List<Props> GetSecondaryGeneralCardList()
    {
        // Builds a fresh list on each call, keeping entries of PackageManager.packageProps whose
        // iBigType equals iEnumBigType[7]. The list is new, but it holds the same Props objects as
        // the package.
        List<Props> secondaryGeneralCardList = new List<Props>();
        for (int i = 0, count = PackageManager.packageProps.Length; i < count; i++)
        {
            if (PackageManager.packageProps[i].iBigType == PackageManager.iEnumBigType[7])
            {
                secondaryGeneralCardList.Add(PackageManager.packageProps[i]);
            }
        }
        return secondaryGeneralCardList;
    }

    /// <summary>
    /// 处理民将更换
    /// </summary>
    /// <param name="iChangeHole"></param>
    public void HandleChangeGeneral(int iChangeHole)
    {
        // -1 asks for the first empty slot (one whose id is -1), converted to a 1-based slot
        // number; ids [7, -1, -1] give slot 2. If no slot is empty, the value stays -1 and the tip
        // below is shown.
        if (iChangeHole == -1)
        {
            for (int i = 0; i < SecondaryGeneralCard.Length; i++)
            {
                if (SecondaryGeneralCard[i].id == -1)
                {
                    iChangeHole = i + 1;
                    break;
                }
            }
        }
        if (iChangeHole < 0)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "无可用武将栏位，无法携带该武将！"));
        }
        else
        {
            //道具等级大于人物等级
            if (Control.packageManager.SelectProps.iLevel > PlayerManager.player.iLevel)
            {
                // A card whose use level is above the player's level stops here with a notice, and
                // no request is sent.
                ShowInfoGUI gt = new ShowInfoGUI(false, "等级不足，无法携带！", string.Empty, null);
                Control.guiManager.OpenGUI(gt);
                return;
            }

            // A card whose binding equals iEnumBinDing[1] goes through a yes/no question that
            // carries the slot and package position. Any other card is sent straight to
            // ChangeGeneralCard.
            if (Control.packageManager.SelectProps.iBinDing == PackageManager.iEnumBinDing[1])
            {
                GeneralBindingQuestion oGeneralBindingQuestion = new GeneralBindingQuestion();
                oGeneralBindingQuestion.SetChangeData(iChangeHole, Control.packageManager.SelectProps.iWeiZhi);
                QuestionGUI gt = new QuestionGUI("装备后将绑定该武将？", oGeneralBindingQuestion);
                Control.guiManager.OpenGUI(gt);
            }
            else
            {
                ChangeGeneralCard(true, iChangeHole, Control.packageManager.SelectProps.iWeiZhi, null);
            }
        }
    }


    ////////////////////////////////////////////////////////////////
    private class GeneralLevelUpInfo
    {
        public int iLevel;  //等级
        public int iQuality;    //从低往高:金银绿白
        public int iPlayerLevel;    //角色等级
        public int iLevelUpExp;     //升到下一级需要经验
    }

    private static int CompareGeneralLevelUp(GeneralLevelUpInfo x, GeneralLevelUpInfo y)
    {
        // Sorts ascending by level, then by quality. SwallowLevel places entries by their own
        // iLevel, so its result does not depend on this order.
        if (x.iLevel > y.iLevel)
        {
            return 1;
        }
        else if (x.iLevel == y.iLevel)
        {
            if (x.iQuality > y.iQuality)
            {
                return 1;
            }
            else if (x.iQuality == y.iQuality)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            return -1;
        }
    }

    public void InitGeneralLevelUpdata(bool isInit)
    {
        if (isInit)
        {
            // Level-up file: a short count, then per record a byte level, a byte quality, a short
            // player level and an int experience to the next level.
            FileIO oFile = new FileIO("d", "ti_fuwujiang_shengji.dat", true);
            if (oFile.CheckFile())
            {
                int size = oFile.GetShort();

                listGeneralLevelUpInfo = new List<GeneralLevelUpInfo>();
                for (int i = 0; i < size; i++)
                {
                    GeneralLevelUpInfo oGeneralLevelUpInfo = new GeneralLevelUpInfo();
                    oGeneralLevelUpInfo.iLevel = oFile.GetByte();
                    oGeneralLevelUpInfo.iQuality = oFile.GetByte();
                    oGeneralLevelUpInfo.iPlayerLevel = oFile.GetShort();
                    oGeneralLevelUpInfo.iLevelUpExp = oFile.GetInt();
                    listGeneralLevelUpInfo.Add(oGeneralLevelUpInfo);
                }
            }
            oFile.Close();

            listGeneralLevelUpInfo.Sort(CompareGeneralLevelUp);

            // Quality experience file: a short count, then pairs of a byte quality and an int
            // experience, stored with the quality as the index.
            FileIO oFile2 = new FileIO("d", "ti_wujiang_pinzhi_jingyan.dat", true);
            if (oFile2.CheckFile())
            {
                int size = oFile2.GetShort();
                // The array has count+1 entries so that qualities 1..count fit. For example, count
                // 4 with qualities 1 to 4 fills indices 1 to 4, and index 0 stays 0.
                aGeneralQualityExp = new int[size + 1];
                for (int i = 0; i < size; i++)
                {
                    byte iQuality = oFile2.GetByte();
                    int iGeneralQualityExp = oFile2.GetInt();
                    aGeneralQualityExp[iQuality] = iGeneralQualityExp;
                }
            }
            oFile2.Close();
        }
        else
        {
            // Unloading clears both tables. The level list is checked for null first because it is
            // only created when its file passes the check.
            if (listGeneralLevelUpInfo != null)
            {
                listGeneralLevelUpInfo.Clear();
                listGeneralLevelUpInfo = null;
            }
            aGeneralQualityExp = null;
        }
    }

    /// <summary>
    /// Filled by InitGeneralLevelUpdata. SwallowLevel reads it to build per-quality experience
    /// steps, so it must be loaded before any swallow preview is shown.
    /// </summary>
    private List<GeneralLevelUpInfo> listGeneralLevelUpInfo;

    /// <summary>
    /// 处理武将吸收
    /// </summary>
    /// <param name="isAuto"></param>
    /// <param name="moveP"></param>
    /// <param name="targetP"></param>
    /// <param name="imoveType"></param>
    public void HandleGeneralSwallow(bool isAuto, Props moveP, Props targetP, int imoveType)
    {
        // Auto mode sends the request at once. Manual mode first asks the player, showing a
        // preview text.
        if (isAuto)
        {
            SecondGnenralSwallow(true, moveP.id, targetP.id, imoveType, null);
        }
        else
        {
            string str = string.Empty;
            // The preview shows the higher-quality card absorbing the other, then the higher-level
            // card; at equal quality and level, the target is shown as the absorber. The request
            // itself always carries moveP and targetP in the order given.
            if (moveP.iQuality > targetP.iQuality)
            {
                str = SwallowTips(moveP, targetP);
            }
            else if (moveP.iQuality < targetP.iQuality)
            {
                str = SwallowTips(targetP, moveP);
            }
            else if (moveP.iPropsLevel > targetP.iPropsLevel)
            {
                str = SwallowTips(moveP, targetP);
            }
            else if (moveP.iPropsLevel <= targetP.iPropsLevel)
            {
                str = SwallowTips(targetP, moveP);
            }
            // The dialog is given the original move guid, target guid and type, not the order used
            // for the preview text.
            GeneralSwallowQuestion oGeneralSwallowQuestion = new GeneralSwallowQuestion();
            oGeneralSwallowQuestion.SetSwallowData(moveP.id, targetP.id, imoveType);
            QuestionGUI gui = new QuestionGUI(str, oGeneralSwallowQuestion, CommonText.str18middleStyles[2]);
            Control.guiManager.OpenGUI(gui);
        }
    }


    /// <summary>
    /// 计算武将吸收后的信息提示
    /// </summary>
    /// <returns></returns>
    private string SwallowTips(Props main, Props swallowed)
    {
        // The gained experience is the swallowed card's current experience plus the base value for
        // its quality from aGeneralQualityExp; for example, 30 plus 500 gives 530.
        int iswallowExp = swallowed.iCurExp + aGeneralQualityExp[swallowed.iQuality];
        // SwallowLevel returns the new level, 0 when there is no level gain, or -1 when the steps
        // run out, which the text shows as max level.
        int lv = SwallowLevel(main, iswallowExp);
        // Both names are colored by their quality, using textColors indexed by iQuality.
        string str = string.Format("<color={0}>【{1}】</color>将吸收<color={2}>【{3}】</color>生平所学\n\n获得<color=green>{4}</color>经验", Utils.ColorToHex(CommonText.textColors[main.iQuality]), main.strName,
         Utils.ColorToHex(CommonText.textColors[swallowed.iQuality]), swallowed.strName, iswallowExp);
        if (lv > 0)
        {
            str += string.Format(",等级提升至{0}级", lv);
        }
        else if (lv == -1)
        {
            str += ",等级提升至满级";
        }
        return str;
    }

    /// <summary>
    /// 计算吸收后等级
    /// </summary>
    /// <param name="general"></param>
    /// <param name="igetExp"></param>
    /// <returns></returns>
    private int SwallowLevel(Props general, int igetExp)
    {
        //计算等级
        int[] aLevelExp = new int[listGeneralLevelUpInfo.Count + 1];
        // Builds the experience steps for the card's quality only, indexed by level; levels with
        // no entry for that quality stay 0.
        for (int i = 0; i < listGeneralLevelUpInfo.Count; i++)
        {
            if (listGeneralLevelUpInfo[i].iQuality == general.iQuality)
            {
                aLevelExp[listGeneralLevelUpInfo[i].iLevel] = listGeneralLevelUpInfo[i].iLevelUpExp;
            }
        }

        // leveladd counts up from the current level. curExp counts only toward the first step and
        // is cleared after it.
        int leveladd = general.iPropsLevel;
        int curExp = general.iCurExp;
        // Walks up from the current level, paying each step from the gained experience. Example
        // with steps L1=100, L2=200 and none at L3, starting at level 1 with 40 exp and 300
        // gained: 300-60=240 reaches level 2, 240-200=40 reaches level 3, then the zero step at 3
        // returns -1.
        for (int i = general.iPropsLevel; i < aLevelExp.Length; i++)
        {
            if (igetExp <= 0)
            {
                break;
            }
            // A zero step means there is no further level for this quality, so reaching it with
            // experience left over reports -1.
            if (aLevelExp[i] == 0)
            {
                return -1;
            }
            // When the experience does not cover this step, the loop stops. For example, level 1
            // with 40 exp gaining 50 stays below 100, and the result is 0.
            if (curExp + igetExp - aLevelExp[i] >= 0)
            {
                igetExp -= (aLevelExp[i] - curExp);
                curExp = 0;
                leveladd++;
            }
            else
            {
                igetExp = 0;
                break;
            }
        }
        // A level is returned only when it rose. Running off the end of the array also returns the
        // raised level.
        if (leveladd - general.iPropsLevel > 0)
        {
            return leveladd;
        }
        return 0;
    }

    /// <summary>
    /// 读取武将卡数据格式
    /// long guid-道具id
    /// int    iPropsId--武将编号
    /// short    iBigType--属性分类
    /// short    iSecondType--物品子类
    /// short    iThirdype-主加成属性
    /// String    strName-- 名称
    /// short    iPropsLevel--级别
    /// int    iCurExp--当前经验
    /// int    iUpdateExp--升到下级所需经验
    /// short    iLevel--使用等级
    /// byte    iBinDing--绑定
    /// String    strPictureName -- 图片名称
    /// String    strModel--3d模型
    /// String    strDes--描述
    /// int    iGold--价钱
    /// byte    iQuality -- 品质
    /// byte    iAttrQuality -- 属性品质
    /// int    iHp--血量
    /// int    iHpAdd--每次加血
    /// int    iMp--魔法
    /// int    iMpAdd--每次加魔法
    /// int    iAttack—攻击力
    /// int    iDefense –防御力
    /// float  fAttackInterval --攻击攻击间隔时间
    /// float    fMoveSpeed--移动速度
    /// int    iPoFang –破防
    /// int    iHit –命中
    /// int    iDodge -- 躲闪
    /// int    iCrit –暴击
    /// short  iSkillCnt –技能槽孔数
    /// int SkillBookId1--技能书编号，如果编号为-3表示该孔不能镶嵌技能
    /// String    strIconName1 –图片名字
    /// byte    iSecType1–技能类型
    /// String    strName1--名称     若SKillBookId为-1时，表示该位置没有任何技能
    /// String    strDes1–描述
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    public Props ReadGeneralCardFromMsg(Message msg)
    {
        // Reads one full card record in the order listed above. Every field must be consumed,
        // because the next record or payload follows directly. The result is a single-stack card.
        Props food = new Props();
        food.iCurStack = 1;
        food.iMaxStack = 1;

        food.id = msg.GetLong();
        food.iPropsId = msg.GetInt();
        food.iBigType = msg.GetShort();		//属性分类
        food.iSecondType = msg.GetShort();	//物品子类
        food.iThirdype = msg.GetShort();
        food.strName = msg.GetString();
        food.iPropsLevel = msg.GetShort();		//级别
        food.iCurExp = msg.GetInt();
        food.iUpdateExp = msg.GetInt();
        // The same non-positive fallback as in the level-up handlers: a card with 0 required
        // experience takes its current experience.
        if (food.iUpdateExp <= 0)
        {
            food.iUpdateExp = food.iCurExp;
        }
        food.iLevel = msg.GetShort();
        food.iBinDing = msg.GetByte();		//绑定
        food.strPictureName = msg.GetString();
        food.strModel = msg.GetString();		//3dmodel
        food.strDes = msg.GetString();
        food.iGold = msg.GetInt();			//价钱
        food.iQuality = msg.GetByte();		//品质
        food.iAttrQuality = msg.GetByte();	//属性品质 

        food.iHp = msg.GetInt();//血量
        food.iHpAdd = msg.GetInt();//每次加血
        food.iMp = msg.GetInt();//魔法
        food.iMpAdd = msg.GetInt();//每次加魔法
        food.iAttack = msg.GetInt();//攻击力
        food.iDefense = msg.GetInt();//防御力
        food.fAttackInterval = msg.GetFloat();//攻击间隔时间
        food.fMoveSpeed = msg.GetFloat();//移动速度
        food.iPoFang = msg.GetInt();//破防
        food.iHit = msg.GetInt();//命中
        food.iDodge = msg.GetInt();//躲闪
        food.iCrit = msg.GetInt();//暴击

        // Skill holes: skillnum entries, each an int id followed by an icon, a type byte, a name
        // and a description. A count of 0 or less leaves aSkills null.
        int skillnum = msg.GetShort();
        if (skillnum > 0)
        {
            // The array length equals the hole count, including holes that stay null.
            food.aSkills = new PlayerSkills[skillnum];

            for (int j = 0; j < skillnum; ++j)
            {
                int iskillid = msg.GetInt();
                // Only positive ids get a filled PlayerSkills.
                if (iskillid > 0)
                {
                    food.aSkills[j] = new PlayerSkills();
                    food.aSkills[j].iSkillId = iskillid;
                    food.aSkills[j].strPictureName = msg.GetString();
                    food.aSkills[j].iSecondType = msg.GetByte();
                    food.aSkills[j].strName = msg.GetString();
                    food.aSkills[j].strDes = msg.GetString();
                }
                else
                {
                    // An id of -2 keeps a placeholder holding only the id; any other non-positive
                    // id leaves the entry null.
                    if (iskillid == -2)
                    {
                        food.aSkills[j] = new PlayerSkills();
                        food.aSkills[j].iSkillId = iskillid;
                    }
                    // The four remaining fields are read and discarded for non-positive ids so
                    // that the stream stays aligned.
                    msg.GetString();
                    msg.GetByte();
                    msg.GetString();
                    msg.GetString();
                }
            }
        }
        // New records start with isNeedUpdate false; SecondGnenralSwallow sets it to true on
        // package cards it changes.
        food.isNeedUpdate = false;
        return food;
    }

    public void Reset()
    {
        // Only the slot array is cleared; the main card and the loaded tables remain. The next
        // InitSecondaryGeneral request then fetches the slots again.
        SecondaryGeneralCard = null;
    }

    public GeneralManager()
    {

    }

    public GeneralManager(Control control)
    {
        this.control = control;
    }


    private Control control;
    private Props mainGeneralCard;  //民将
    private Props[] secondaryGeneralCard;     //副将
    /// <summary>
    /// Indexed by quality value. It is filled by InitGeneralLevelUpdata and read by SwallowTips.
    /// </summary>
    private int[] aGeneralQualityExp;   //武将品质经验表

    /// <summary>
    /// 定义武将属性的加成
    /// </summary>
    public static float[] cardAddFactor;

    /// <summary>
    /// 定义武将卡槽开发条件
    /// </summary>
    public static int[] cardOpenLevel;

    /// <summary>
    /// Set on the request side of InitSecondaryGeneral and read on its reply, carrying whether to
    /// open the general GUI across the two calls.
    /// </summary>
    private bool isNeedOpenGeneralGUI;
}
