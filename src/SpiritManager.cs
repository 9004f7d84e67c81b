/*
 * Holds the client-side state of the player's spirits and runs the server exchanges that change
 * it: loading, training, level-up, strengthening, buying off the cooldown, and viewing another
 * role's spirits. Each exchange method is called twice. The first call, with isReq true, sends a
 * 43xx request. The second, with isReq false, gets the reply, whose leading short result chooses
 * between applying the payload and opening an error tip. Successful replies rebuild or patch the
 * spirits array, then recompute the derived fields (totalPinzhi, currentLevel, totalLevel, jieshu
 * and the temp jianghun values) for the spirit at selectSpirit. The strengthen cooldown lives in
 * cool_down_time plus a SpiritTimer registered with Control.eventTimerManager, and LoadStaticInfo
 * fills the two blessing tables from data files.
 */
using UnityEngine;

public class SpiritManager
{
    /// <summary>
    /// When Init handles a successful reply with this set, it opens SpiritGUI and clears the flag,
    /// so the window opens once per setting.
    /// </summary>
    public static bool isNeedOpenGUI = false;

    /// <summary>
    /// Player's jianghun amount from the Init reply, also pushed to PlayerManager as JiangHun.
    /// </summary>
    public int jianghun_total;

    public int cool_down;

    public int yuanbao;

    public int force;

    /// <summary>
    /// Remaining strengthen cooldown from the server; while nonzero a SpiritTimer built from it is
    /// registered. CoolDown reply results 0 and -3 zero it.
    /// </summary>
    public int cool_down_time;

    /// <summary>
    /// Read from Init and Strengthen replies and zeroed together with cool_down_time by CoolDown.
    /// </summary>
    public short cool_down_lock;

    /// <summary>
    /// Set by Init, and by a LevelUp reply only when the reply's value is nonzero.
    /// </summary>
    public float jiacheng;

    /// <summary>
    /// Own spirits in server order. Positions are not ids, so use GetSpiritWithID or
    /// GetSpiritIndexWithID to map between them. Init and full-list LevelUp replies replace the
    /// whole array.
    /// </summary>
    public Spirit[] spirits;

    public bool updateTextures;

    public SpiritTimer timer;

    /// <summary>
    /// Position in spirits whose derived values are computed; it must be inside the array whenever
    /// UpdateLevel, UpdateJianghun or ChangeValue run.
    /// </summary>
    public int selectSpirit;

    public int currentLevel; //当前等级

    public int totalLevel; //可达最高等级

    /// <summary>
    /// Tier label chosen by ChangeValue from the selected spirit's pinzhi.
    /// </summary>
    public string jieshu = "一阶";

    /// <summary>
    /// Sum of pinzhi over spirits whose state is 1, recomputed by UpdateTotalPinzhi.
    /// </summary>
    public int totalPinzhi;

    // 每次修炼的将魂值
    public static int JIANGHUN_STEP = 50;

    //祝福系数
    public class ZhuFuJiShu
    {
        public int ji_shu;
        public float gailv;
    }

    /// <summary>
    /// Blessing entries keyed by pinzhi * 100 + jieshu, so pinzhi 3 with jieshu 2 gives key 302.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, ZhuFuJiShu> zhufujishu = new System.Collections.Generic.Dictionary<int, ZhuFuJiShu>();

    /// <summary>
    /// Coefficients keyed by the file's byte jieshu value, widened to short.
    /// </summary>
    public System.Collections.Generic.Dictionary<short, float> zhufuxishu = new System.Collections.Generic.Dictionary<short, float>();

    //存储三个临时值（将魂                                                                                                 ）为获取升级成功的新数据
    public int tempCurrentJianghun;

    /// <summary>
    /// Snapshot of the selected spirit's total_jianghun, taken by UpdateJianghun together with the
    /// neighbouring temp fields.
    /// </summary>
    public int tempTotalJianghun;

    /// <summary>
    /// Copy of PlayerManager.player.iJiangHun as of the last UpdateJianghun call.
    /// </summary>
    public int tempJianghun_total;

    //临时修炼值 成功修炼后 再计算
    public int tempTrainJianghun;

    //防止修炼未受到响应下按按钮
    public bool isTrainBtnEnable = true;

    //防止强化下未受到响应下按按钮
    public bool isStrengthBtnEnable = true;

    /// <summary>
    /// Another role's spirits from GetOtherSpirits, kept apart from spirits so viewing them leaves
    /// the player's own data untouched; ResetOther clears them.
    /// </summary>
    public OtherSpirit[] otherSpirits;

    public int otherForce;

    /// <summary>
    /// Reads both blessing tables, each a short record count followed by fixed-layout records. A
    /// read error or a duplicate key (Dictionary.Add throws) silently ends that file's loop and
    /// keeps the entries already added. Each file is closed whether or not it was found or parsed.
    /// </summary>
    public void LoadStaticInfo()
    {
        FileIO fishu = new FileIO("d", "ti_yuanshen_zhufu_jishu.dat", true);
        if (fishu.CheckFile())
        {
            try
            {
                // A record is byte jieshu, byte pinzhi, int jishu, float gailv, read in that
                // order.
                int num = fishu.GetShort();
                for (int i = 0; i < num; i++)
                {
                    byte jieshu = fishu.GetByte();
                    byte pinzhi = fishu.GetByte();
                    int jishu = fishu.GetInt();
                    float gailv = fishu.GetFloat();
                    ZhuFuJiShu zhuFuJiShu = new ZhuFuJiShu();
                    zhuFuJiShu.ji_shu = jishu;
                    zhuFuJiShu.gailv = gailv;
                    // jieshu comes first in the file, but pinzhi forms the hundreds part of the
                    // key.
                    int key = pinzhi * 100 + jieshu;
                    zhufujishu.Add(key, zhuFuJiShu);
                }
            }
            catch (System.Exception)
            {
            }
        }
        fishu.Close();
        // Second table: a short count, then records of a byte jieshu and a float coefficient.
        FileIO fxishu = new FileIO("d", "ti_yuanshen_zhufu_xishu.dat", true);
        if (fxishu.CheckFile())
        {
            try
            {
                int num = fxishu.GetShort();
                for (int i = 0; i < num; i++)
                {
                    byte jieshu = fxishu.GetByte();
                    float xishu = fxishu.GetFloat();
                    zhufuxishu.Add(jieshu, xishu);
                }
            }
            catch (System.Exception)
            {
            }
        }
        fxishu.Close();
    }

    /// <summary>
    /// Twelve levels per quality step, for spirits[selectSpirit]. With pinzhi 3, qianghua_pinzhi 2
    /// and level 5, totalLevel is 36 and currentLevel is 12 * 1 + 5 = 17.
    /// </summary>
    public void UpdateLevel()
    {
        totalLevel = 12 * spirits[selectSpirit].pinzhi;
        currentLevel = (int)(12 * (spirits[selectSpirit].qianghua_pinzhi - 1) + spirits[selectSpirit].level);
    }

    /// <summary>
    /// Call after any change to spirits or to the player's JiangHun so the three temp values match
    /// the selected spirit and the player.
    /// </summary>
    public void UpdateJianghun()
    {
        tempCurrentJianghun = spirits[selectSpirit].current_jianghun;
        tempTotalJianghun = spirits[selectSpirit].total_jianghun;
        tempJianghun_total = PlayerManager.player.iJiangHun;
    }

    /// <summary>
    /// Spirits with state 1 count toward the total, which goes to ModifyExtraVisual under
    /// ExtraVisual.ESpirit. Two active spirits of pinzhi 2 and 3 give 5.
    /// </summary>
    public void UpdateTotalPinzhi()
    {
        int total = 0;
        foreach (Spirit spirit in spirits)
        {
            if(spirit.state == 1)
                total += spirit.pinzhi;
        }
        totalPinzhi = total;
        PlayerManager.playerState.ModifyExtraVisual(ExtraVisual.ESpirit, totalPinzhi, null, false);
    }

    //通过id获取元神
    public Spirit GetSpiritWithID(int id)
    {
        // Linear search that skips null slots and returns the first match, or null when no spirit
        // has the id.
        Spirit spirit = null;
        for(int i = 0; i < spirits.Length; i++)
        {
            if (spirits[i] == null)
                continue;
            if (spirits[i].id == id)
            {
                spirit = spirits[i];
                break;
            }
        }
        return spirit;
    }

    //通过id获取元神
    public int GetSpiritIndexWithID(int id)
    {
        // Same search as GetSpiritWithID but returns the position, or -1 when no spirit matches.
        // LevelUp uses -1 to drop an unmatched record.
        int index = -1;
        for (int i = 0; i < spirits.Length; i++)
        {
            if (spirits[i] == null)
                continue;
            if (spirits[i].id == id)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// The request (4300) has no payload. Success payload order: jianghun_total, cool_down,
    /// yuanbao, cool_down_time, cool_down_lock, jiacheng, a spirit count, that many spirit records,
    /// then force.
    /// </summary>
    public void Init(bool isReq = true, Message msg = null)
    {
        if (isReq)
        {
            Message req = new Message(4300);
            req.Send();
            req = null;
            MessageHandler.EnableSendingStatus(14300);
        }
        else
        {
            if (msg != null)
            {
                short result = msg.GetShort();
                if (result == 0)
                {
                    jianghun_total = msg.GetInt();
                    cool_down = msg.GetInt();
                    yuanbao = msg.GetInt();
                    // The test reads the previous cool_down_time, so the old timer has to be
                    // removed before the next line overwrites it.
                    if (cool_down_time != 0 && timer != null)
                        Control.eventTimerManager.Del(timer);
                    cool_down_time = msg.GetInt();
                    cool_down_lock = msg.GetShort();
                    jiacheng = msg.GetFloat();
                    short num = msg.GetShort();
                    spirits = null;
                    // UpdateLevel and UpdateJianghun below index spirits[selectSpirit], so
                    // selectSpirit has to stay below the new count.
                    spirits = new Spirit[num];
                    for (int i = 0; i < num; i++)
                    {
                        Spirit spirit = GetSpiritFromMsg(msg);
                        spirits[i] = spirit;
                    }
                    force = msg.GetInt();

                    Control.playerManager.ModifyPlayerValue(PlayerManager.EnumPlayerValue.JiangHun, jianghun_total);
                    if (cool_down_time != 0)
                    {
                        timer = new SpiritTimer(cool_down_time, true);
                        Control.eventTimerManager.Add(timer);
                    }

                    // Derived values are recomputed only after every spirit and force have been
                    // read.
                    UpdateTotalPinzhi();

                    UpdateLevel();
                    UpdateJianghun();
                    
                    
                    if (isNeedOpenGUI)
                    {
                        isNeedOpenGUI = false;
                        Control.guiManager.OpenGUI(new SpiritGUI());
                    }
                }
                else if (result == -1)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "获取元神数据失败！", Color.red, false));
                }
                else if (result == -2)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "获取元神数据，服务器错误！", Color.red, false));
                }
                else if (result == -3)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "当前等级，未开放元神系统！", Color.red, false));
                }
            }
        }
    }

    /// <summary>
    /// Request 4301 carries the spirit id and jianghun amount, and disables the train button. A
    /// success reply carries the spirit id and the jianghun actually applied. That amount is added
    /// to the spirit and subtracted from the player's JiangHun.
    /// </summary>
    public void Training(bool isReq, short id, int jianghun, Message msg = null)
    {
        if (isReq)
        {
            isTrainBtnEnable = false;
            Message req = new Message(4301);
            req.PutShort(id);
            req.PutInt(jianghun);
            req.Send();
            req = null;
            
            MessageHandler.EnableSendingStatus(14301);
        }
        else
        {
            isTrainBtnEnable = true;
            if (msg != null)
            {
                short result = msg.GetShort();
                if (result == 0)
                {
                    short spiritId = msg.GetShort();
                    int ls_jianghun = msg.GetInt();

                    Spirit spirit = GetSpiritWithID(spiritId);
                    if (spirit != null)
                    {
                        spirit.current_jianghun = (int)(spirit.current_jianghun + ls_jianghun);
                        //设置
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JiangHun, -ls_jianghun, 1);
                        Statistics.UseCoins("元神修炼", 1, "将魂", ls_jianghun);
                        // Example: current 480 plus an applied 50 gives 530, which reaches a total
                        // of 500 and sends a LevelUp request instead of refreshing the temp
                        // values.
                        if (spirit.current_jianghun >= spirit.total_jianghun)
                        {
                            //将魂值已满 自动升级
                            LevelUp(true, spiritId, null);
                        }
                        else
                        {
                            
                            //更新总的将魂值和显示的将魂值
                            UpdateJianghun();
                            // The button is re-enabled for every reply. Only the automatic
                            // level-up request disables it again.
                            isTrainBtnEnable = true;
                        }
                    }
                    // The success sound plays even when no spirit matched the id.
                    Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);
                }
                else if (result == -1)
                {
                    Control.audioManager.PlayUISound("ui/sg_yx_shibai", false);
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求错误！", Color.red, false));
                
                }
                else if (result == -2)
                {
                    Control.audioManager.PlayUISound("ui/sg_yx_shibai", false);
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误！", Color.red, false));
                
                }
                else if (result == -3)
                {
                    Control.audioManager.PlayUISound("ui/sg_yx_shibai", false);
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "剩余将魂值不够！", Color.red, false));
                }
            }
        }
    }

    /// <summary>
    /// Request 4302 carries the spirit id. A success reply starts with a float. If it is nonzero,
    /// jiacheng is replaced and the whole spirit list follows. If it is zero, a short flag follows,
    /// and when that flag is 1, one spirit record replaces the spirit with the same id.
    /// </summary>
    public void LevelUp(bool isReq, short id, Message msg = null)
    {
        if (isReq)
        {
            isTrainBtnEnable = false;
            Message req = new Message(4302);
            req.PutShort(id);
            req.Send();
            req = null;
            MessageHandler.EnableSendingStatus(14302);
        }
        else
        {
            if (msg != null)
            {
                short result = msg.GetShort();
                if (result == 0)
                {
                    // The local name hides the field, so the assignment below needs this.jiacheng.
                    float jiacheng = msg.GetFloat();
					if(jiacheng != 0)
					{
						this.jiacheng = jiacheng;
						short count = msg.GetShort();
                    
						// This local array also hides the field. It is filled completely before
						// being assigned, so this.spirits never holds a half-read list.
						Spirit[] spirits = new Spirit[count];
						for (int i = 0; i < count; i++)
						{
							Spirit spirit = GetSpiritFromMsg(msg);
							spirits[i] = spirit;
						}
						
						this.spirits = spirits;
						spirits = null;
					}else{
						short issuccess = msg.GetShort();
						if(issuccess == 1){
							Spirit spirit = GetSpiritFromMsg(msg);
							int index = GetSpiritIndexWithID(spirit.id);
							// A record whose id is not in the array is discarded.
							if(index != -1){
								this.spirits[index] = spirit;
							}
							spirit = null;
						}
					}
                    
                    // Derived values are refreshed for selectSpirit even when the flag was not 1
                    // and no spirit changed.
                    UpdateTotalPinzhi();

                    // Passes the field; inside ChangeValue the parameter hides the field of the
                    // same name.
                    ChangeValue(selectSpirit);
                    UpdateLevel();
                    UpdateJianghun();
                }
                else if (result == -1)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求错误！", Color.red, false));
                }
                else if (result == -2)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误！", Color.red, false));
                }
                else if (result == -3)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "将魂值不足！", Color.red, false));
                }
                else if (result == -6)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "角色等级不足！", Color.red, false));
                }
            }

            // Both run after every reply, including error results and a null msg, so a reply
            // always leaves the train button enabled.
            updateTextures = true;
            isTrainBtnEnable = true;
        }
    }

    /// <summary>
    /// Object-initializer assignments run in written order, so this order is the wire layout of one
    /// spirit record read by Init and LevelUp. Reordering would misread every later field.
    /// </summary>
    Spirit GetSpiritFromMsg(Message msg)
    {
        return new Spirit()
        {
            id = msg.GetShort(),
            kaifang_dengji = msg.GetShort(),
            state = msg.GetShort(),
            name = msg.GetString(),
            picture = msg.GetString(),
            pinzhi = msg.GetShort(),
            level = msg.GetShort(),
            qianghua_pinzhi = msg.GetShort(),
            total_jianghun = msg.GetInt(),
            current_jianghun = msg.GetInt(),
            juese_level_limit = msg.GetInt(),
            qianghua_jinbi = msg.GetInt(),
            qianghua_gailv = msg.GetFloat(),

            property_type = msg.GetInt(),
            property_value = msg.GetInt(),
        };
    }

    /// <summary>
    /// Request 4303 carries the spirit id and a blessing amount, and disables the strengthen
    /// button. Results 0 and -7 carry the same payload, so both charge the costs and apply the new
    /// stats; only the tip and sound differ.
    /// </summary>
    public void Strengthen(bool isReq, short id, int bless, Message msg = null)
    {
        if (isReq)
        {
            isStrengthBtnEnable = false;
            Message req = new Message(4303);
            req.PutShort(id);
            req.PutInt(bless);
            req.Send();
            req = null;
            MessageHandler.EnableSendingStatus(14303);
        }
        else
        {
            if (msg != null)
            {
                short result = msg.GetShort();
                if (result == 0 || result == -7)
                {
                    // The blessing cost is charged before the spirit lookup. If the id is unknown,
                    // it is still charged and the rest of the payload is left unread.
                    int ls_bless = msg.GetInt();
                    //设置
                    Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.ZhuFu, -ls_bless, 1);
                    Statistics.UseCoins("元神强化", 1, "祝福", ls_bless);
                    short spriritId = msg.GetShort();

                    Spirit spirit = GetSpiritWithID(spriritId);
                    if (spirit != null)
                    {
                        // Gold is charged at the spirit's current qianghua_jinbi, so this has to
                        // stay ahead of the assignment below that stores the next cost.
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, -spirit.qianghua_jinbi, 1);
                        Statistics.UseCoins("元神强化", 1, PackageManager.strEnumReward[3], spirit.qianghua_jinbi);
                        
                        short level = msg.GetShort();
                        short qianghua_pinzhi = msg.GetShort();
                        int juese_level_limit = msg.GetInt();
                        int qianghua_jinbi = msg.GetInt();
                        float qianghua_gailv = msg.GetFloat();
                        
                        spirit.level = level;
                        spirit.qianghua_pinzhi = qianghua_pinzhi;
                        spirit.juese_level_limit = juese_level_limit;
                        spirit.qianghua_jinbi = qianghua_jinbi;
                        spirit.qianghua_gailv = qianghua_gailv;

                        int ls_cool_down_time = msg.GetInt();
                        // The old timer is removed only while a cooldown was running, then rebuilt
                        // when the reply's value is nonzero.
                        if (cool_down_time != 0)
                        {
                            Control.eventTimerManager.Del(timer);
                        }
                        cool_down_time = ls_cool_down_time;
                        if (cool_down_time != 0)
                        {
                            timer = new SpiritTimer(cool_down_time, true);
                            Control.eventTimerManager.Add(timer);
                        }

                        cool_down_lock = msg.GetShort();

                        int property_type = msg.GetInt();
                        int property_value = msg.GetInt();
                        spirit.property_type = property_type;
                        spirit.property_value = property_value;
                        
                        
                        // Recomputes for selectSpirit, which is the strengthened spirit only when
                        // selectSpirit points at it.
                        UpdateLevel();
                        
                        if (result == -7)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "强化失败！", Color.red, false));
                            Control.audioManager.PlayUISound("ui/sg_yx_shibai", false);
                        }
                        else
                        {
                            Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);
                        }
                        SpiritGUI guiSpirit = (SpiritGUI)Control.guiManager.FindGUI(GUIDef.GUI_SpiritGUI);
                        if (guiSpirit != null)
                        {
                            guiSpirit.ResetZhuFu(1);
                            
                        }
                    }
                }
                else if (result == -1)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求错误！", Color.red, false));
                }
                else if (result == -2)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误！", Color.red, false));
                }
                else if (result == -3)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "金币不够！", Color.red, false));
                }
                else if (result == -4)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "冷却期间不能强化！", Color.red, false));
                }
                else if (result == -5)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "强化已达到当前品质最高等级！", Color.red, false));
                }
                else if (result == -6)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "角色等级不足！", Color.red, false));
                }
                else if (result == -8)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "祝福值不足！", Color.red, false));
                }
            }
            // Re-enabled after any reply, including error results and a null msg.
            isStrengthBtnEnable = true;
        }
    }

    /// <summary>
    /// Request 4304 has no payload. It shares isStrengthBtnEnable with Strengthen, so strengthening
    /// stays blocked while it waits. Result 0 charges silver and then gold yuanbao before clearing
    /// the cooldown; -3 clears it with no charge and no tip.
    /// </summary>
    public void CoolDown(bool isReq, Message msg = null)
    {
        if (isReq)
        {
            isStrengthBtnEnable = false;
            Message req = new Message(4304);
            req.Send();
            req = null;
            MessageHandler.EnableSendingStatus(14304);
        }
        else
        {
            if (msg != null)
            {
                short result = msg.GetShort();
                if (result == 0)
                {
                    int ls_yuanbao = msg.GetInt();
                    int ls_jinyuanbao = msg.GetInt();
                    //设置
                    Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -ls_yuanbao, 1);
                    Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -ls_jinyuanbao, 1);
                    
                    Statistics.UseCoins("元神强化-充值CD", 1, PackageManager.strEnumReward[(int)PlayerManager.EnumPlayerValue.YinYuanBao], ls_yuanbao);
                    Statistics.UseCoins("元神强化-充值CD", 1, PackageManager.strEnumReward[(int)PlayerManager.EnumPlayerValue.JinYuanBao], ls_jinyuanbao);

                    // Removing the timer and zeroing both values together keeps a zero
                    // cool_down_time meaning that no cooldown timer is registered.
                    Control.eventTimerManager.Del(timer);
                    cool_down_lock = 0;
                    cool_down_time = 0;

                }
                else if (result == -1)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "客户端请求失败！", Color.red, false));
                }
                else if (result == -3)
                {
                    Control.eventTimerManager.Del(timer);
                    cool_down_lock = 0;
                    cool_down_time = 0;
                }
                else if (result == -4)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "元宝不足！", Color.red, false));
                }
            }
            isStrengthBtnEnable = true;
        }
    }

    #region RESET
    /// <summary>
    /// Acts only when spirits is non-null: it empties the array, removes the cooldown timer and
    /// resets selectSpirit. The blessing tables, flags and other-role data are left as they are.
    /// </summary>
    public void Reset()
    {
        if (spirits != null)
        {
            for (int i = 0; i < spirits.Length; i++)
                spirits[i] = null;
            spirits = null;

            Control.eventTimerManager.Del(timer);

            selectSpirit = 0;
        }
    }
    #endregion

    /// <summary>
    /// The parameter hides the field. Pinzhi values outside 1–7 match no case and leave the
    /// previous label in jieshu.
    /// </summary>
    public void ChangeValue(int selectSpirit)
    {
        switch (spirits[selectSpirit].pinzhi)
        {
            case 1:
                jieshu ="一阶";
                break;
            case 2:
                jieshu ="二阶";
                break;
            case 3:
                jieshu ="三阶";
                break;
            case 4:
                jieshu ="四阶";
                break;
            case 5:
                jieshu ="五阶";
                break;
            case 6:
                jieshu ="六阶";
                break;
            case 7:
                jieshu ="七阶";
                break;
        }
    }

    /// <summary>
    /// Request 4305 carries the other role's id as a long. Each success reply replaces
    /// otherSpirits, sets otherForce and opens OtherPlayerSpiritGUI.
    /// </summary>
    public void GetOtherSpirits(bool isReq, long roleId, Message msg = null)
    {
        if (isReq)
        {
            Message req = new Message(4305);
            req.PutLong(roleId);
            req.Send();
            req = null;
            MessageHandler.EnableSendingStatus(14305);
        }
        else
        {
            if (msg != null)
            {
                short result = msg.GetShort();
                if (result == 0)
                {
                    short num = msg.GetShort();
                    otherSpirits = null;
                    otherSpirits = new OtherSpirit[num];
                    for (int i = 0; i < num; i++)
                    {
                        OtherSpirit spirit = GetOtherSpiritFromMsg(msg);
                        otherSpirits[i] = spirit;
                    }
                    otherForce = msg.GetInt();
                    Control.guiManager.OpenGUI(new OtherPlayerSpiritGUI());
                }
                else if (result == -1)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "获取元神数据失败！", Color.red, false));
                }
                else if (result == -2)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "获取元神数据，服务器错误！", Color.red, false));
                } 
            }
        }
    }

    /// <summary>
    /// Shorter record layout with no jianghun, cost or unlock fields. currentLevel uses the same
    /// formula as UpdateLevel, so qianghua_pinzhi 3 with level 4 gives 28.
    /// </summary>
    OtherSpirit GetOtherSpiritFromMsg(Message msg)
    {
        OtherSpirit spirit = new OtherSpirit();
        spirit.id = msg.GetShort();
        spirit.state = msg.GetShort();
        spirit.name = msg.GetString();
        spirit.picture = msg.GetString();
        spirit.pinzhi = msg.GetShort();
        spirit.level = msg.GetShort();
        spirit.qianghua_pinzhi = msg.GetShort();
        spirit.property_type = msg.GetInt();
        spirit.property_value = msg.GetInt();

        spirit.currentLevel = (int)(12 * (spirit.qianghua_pinzhi - 1) + spirit.level);
        
        return spirit;
    }

    /// <summary>
    /// Empties and drops otherSpirits when present, and zeroes otherForce in every case.
    /// </summary>
    public void ResetOther()
    {
        if (otherSpirits != null)
        {
            for (int i = 0; i < otherSpirits.Length; i++)
                otherSpirits[i] = null;
            otherSpirits = null;
        }
        otherForce = 0;
    }
}
