#!/usr/bin/env python3
"""Writes the data tables the game reads from <S_DIR>/d/ and the list InstallManager installs them by.

FileIO("d", name, true).CheckFile() reads Resource.S_DIR + "/d/" + name. InstallManager copies each
file that AllRes/file_list names (a count line, a total-size line, then name, md5 and size lines per
file, no line after the last) from Resources.Load("AllRes/<name up to its first dot>") to
S_DIR + name, so d/<table> is written here as d/<table up to its first dot>.bytes.
Little-endian as FileIO reads: byte, short, int, float; a string is a short byte count and UTF-8.
Every table starts with a short row count (version.dat with an int version first). A table holds
only the rows the code needs: rows the code looks up by fixed ids and what the start path and the
jobs' windows use.
Run: python3 src/Resources/AllRes/make_tables.py
"""
import hashlib, os, struct

HERE = os.path.dirname(os.path.abspath(__file__))

def row(fmt, *values):
    """fmt: b byte, h short, i int, f float, s string, one letter a value (spaces ignored)."""
    fmt = fmt.replace(' ', '')
    assert len(fmt) == len(values)
    out = b''
    for c, v in zip(fmt, values):
        if c == 's':
            v = v.encode('utf-8')
            out += struct.pack('<h', len(v)) + v
        else:
            out += struct.pack('<' + {'b': 'B'}.get(c, c), v)
    return out

def table(rows):
    return struct.pack('<h', len(rows)) + b''.join(rows)

# FightGUI.Func: InitButtons, OpenModule and the activity range 25..40 read mols[id] without a check.
FUNC = '''huodong 1 jiangli 2 jineng 3 zhuangbei 4 npc 5 fuben 6 shangcheng 8 jishou 9 shejiao 10
wujiang 11 yuanshen 12 shouhu 13 renwu 14 beibao 15 paixing 17 xitong 18 juntuan 19 jiangxingZhiyi 20
zhenhunShenyu 21 zhanying 22 liaotian 23 kuaijieyu 24 tiaozhan 25 jinnang 26 qirang 27 tafang 28
dati 29 wujinta 30 jingji 31 xiaozhushou 32 qixingtai 33 duobaoqibing 34 yaoqianshu 35 leitai 36
jisi 37 longzhenghudou 38 jixianta 39 xianmoshilian 40 xingxiu 49 zhuangbeiqianghua 50
wuqishangren 51 fangjushangren 52 shoushishangren 53 lianxudenglu 54 vipjiangli 55 baifangjiangli 56
meirijiangli 57 zuoqi 58 jiayuan 59 jiayuan_shangcheng 60 jiayuan_cangku 61 jiayuan_nongtian 62
jiayuan_yutang 63 chongzhijiangli 64 tianjiecifu 65 kuafu 66 chongwuguanliyuan 67
fubentasklistbtn 68 shouchong 69 shenbing 70'''.split()

# PackageManager.strEnumAttr names of the ten attributes EquipmentManager.CalCulateEquipScore reads.
ATTR = {3: '生命', 4: '法力', 5: '生命恢复', 6: '法力恢复', 7: '攻击', 8: '防御', 11: '破防', 12: '命中',
        13: '闪避', 14: '暴击'}

# Resource.curLoadingTips, the tip the loading screen shows when ti_tishi gives none.
TIP = ('游戏中经常用颜色来区分好坏，从低到高依次为：<color=#646464>灰、</color><color=#ffffff >白、</color>'
       '<color=#a0ff00>绿、</color><color=#289cff>蓝、</color><color=#e646ff>紫、</color>'
       '<color=#ff6400>橙、</color><color=#ffff00>金。</color>')

TABLES = {
    # FightGUI.LoadModuleOpenLimits: id, module name, display level, open level, text, reward text; every
    # module at level 1 but the stage task list button (68, which no job clicks): it shows and opens at 10
    'ti_kaifang.dat': table([row('ishhss', int(i), n, lv, lv, '', '')
                             for n, i in zip(FUNC[::2], FUNC[1::2]) for lv in [10 if n == 'fubentasklistbtn' else 1]]),
    # TipsGuildManager.LoadData, the tip FightGUI.CheckTipsGuild queues for a module opened by a level-up:
    # id, type 2 (a module opened), event id (the module), text, module
    'ti_yindao_tishi.dat': table([row('ibisi', 1, 2, 68, '副本任务列表开放', 68)]),
    # id, module id (-1: none), name, text, stars; HelperGrowGUI opens on category 0
    'ti_zhushou.dat': table([row('iissi', i, m, n, d, s) for i, m, n, d, s in (
        (1, 6, '副本', '闯关卡，得经验装备', 3), (2, 8, '商城', '购买道具', 2), (3, 58, '坐骑', '坐骑增加属性', 2),
        (4, 68, '副本任务', '副本中查看副本任务', 1))]),
    # id, name, comma-separated assistant ids; a category opens at the lowest open level of its modules
    'ti_zhushou_fenlei.dat': table([row('iss', 1, '日常成长', '1,2,3'), row('iss', 2, '副本任务', '4')]),
    # EquipmentManager.InitEquipScoreFactor: attribute index, factor, name
    'ti_shuxing_xishu.dat': table([row('bfs', k, 1.0, v) for k, v in ATTR.items()]),
    # PlayerManager.GetLoadingTips: id, text, from level, to level (0: all)
    'ti_tishi.dat': table([row('isii', 1, TIP, 0, 0)]),
    # SkillManager.LoadAllSkillsFromDat: skill 1, the one the select-role reply equips in slot 0, and
    # skill 2 (5 s cooldown) that the guide instance's skill push (PlayerManager.InitGuideScenePlayerData)
    # may equip. id, name, icon resource, release type 1 (active), level, dodgeable, big type 1
    # (melee), target 1 (enemy), range, charge time, interruptible, depletion radix and ratio,
    # cooldown, 3 action and 5 combo skills, trigger type 3 (no projectile) and chance, projectile -1,
    # hit type 1 (enemies), radius and angle, 3 effects with chances (effect 1), charge/cast/hit
    # actions, charge/cast/stride visuals, stride level, material sound, note
    'ti_jineng.dat': table([row('isibbbbbffbfff iiiiiiii bfibff ififif iiiiii bbs',
                                i, n, -1, 1, 1, 1, 1, 1, 2.0, 0.0, 0, 0.0, 0.0, cd,
                                -1, -1, -1, -1, -1, -1, -1, -1, 3, 1.0, -1, 1, 2.0, 0.0,
                                1, 0.0, -1, 0.0, -1, 0.0, -1, -1, -1, -1, -1, -1, 0, 0, '')
                            for i, n, cd in ((1, '技能1', 0.0), (2, '技能2', 5.0))]),
    # SkillManager.LoadAllEffectsFromDat: effect 1, skill 1's first effect, hurts the target's hp (1) by
    # the caster's attack (formula 1); id, name, type 1 (hurt), small type, formula, property, cardinal,
    # variable, second formula 255 (none), property, cardinal, variable, mechanic, buffer level, times,
    # interval, icon, lasting/start/end visuals, velocity, acceleration, displacement, continued and
    # end actions, 3 unused, note
    # Effects 2..7, one of each other type FlutterResultSync.DoResult handles: cure (2), and buffs of
    # buffer level 1 (a unit of a higher level ignores them; Military.iBufferLevel starts at 1) that
    # last times x interval seconds with an icon (ti_sucai 1002..1005): hurt over time (3), cure over
    # time (4), slowed (5: speed, debuff), attack raised (6: gain); and a knock-back move (7)
    'ti_jineng_xiaoguo.dat': table([row('isbbbbff bbff bbbf iiii fff ii iii s', 1, '伤害', 1, 0, 1, 1, 0.0, 1.0,
                                        255, 0, 0.0, 0.0, 0, 0, 1, 0.0, -1, -1, -1, -1, 0.0, 0.0, 0.0, -1, -1,
                                        0, 0, 0, '')] +
                                   [row('isbbbbff bbff bbbf iiii fff ii iii s', i, n, i, 0, 1, p, 0.0, 1.0,
                                        255, 0, 0.0, 0.0, 0, 1, times, interval, icon, -1, -1, -1, v, 0.0, d, -1, -1,
                                        0, 0, 0, '')
                                    for i, n, p, times, interval, icon, v, d in (
                                        (2, '治疗', 1, 1, 0.0, -1, 0.0, 0.0), (3, '中毒', 1, 10, 1.0, 1002, 0.0, 0.0),
                                        (4, '回春', 1, 10, 1.0, 1003, 0.0, 0.0), (5, '减速', 10, 10, 1.0, 1004, 0.0, 0.0),
                                        (6, '攻击提升', 7, 30, 1.0, 1005, 0.0, 0.0), (7, '击退', 1, 1, 0.3, -1, 10.0, 3.0))]),
    # GeneralManager.InitCardHoleAttr: slot number, open level, attribute factor (slots 3 and 4 locked
    # at level 1)
    'ti_kacao_xishu.dat': table([row('bhf', n, lv, 1.0) for n, lv in ((1, 1), (2, 1), (3, 30), (4, 40))]),
    # GeneralManager.InitRecruitGeneral: props id, name, quality, attribute (PackageManager.strEnumAttr),
    # value, cost in 将令; four rows, so that the first row's button lies inside the list's scroll area
    'ti_fuwujiang_zhaomu.dat': table([row('isbbii', 3001 + i, n, 5 - i, a, 50, 10 - 2 * i)
                                      for i, (n, a) in enumerate((('关羽', 7), ('赵云', 3), ('张辽', 8), ('许褚', 4)))]),
    # GeneralManager.InitGeneralLevelUpdata: level, quality, role level, exp to the next level
    'ti_fuwujiang_shengji.dat': table([row('bbhi', lv, q, 1, 100 * lv) for q in range(1, 8) for lv in (1, 2, 3)]),
    # quality, exp a card of that quality gives when swallowed
    'ti_wujiang_pinzhi_jingyan.dat': table([row('bi', q, 10 * q) for q in range(1, 8)]),
    # SkillManager.LoadAllResourcesFromDat: resource id, (unused), name; 1001 the monster model of
    # MODELS below, 1002..1005 the buff icons of ti_jineng_xiaoguo
    'ti_sucai.dat': table([row('iis', 1001, 0, 'guai')] +
                          [row('iis', i, 0, n) for i, n in ((1002, 'buff_zhongdu'), (1003, 'buff_huichun'),
                                                            (1004, 'buff_jiansu'), (1005, 'buff_gongji'))]),
    # SceneManager.LoadBaseMonsterDataFromDat: monster 2001, a common (1) monster of camp 2 with model
    # 1001; id, type, name, icon, model, level, mid type, -, slow motion, camp, hp, mp, hp and mp
    # recovery, attack, defense, attack interval, speed, hit, pofang, dodge, crit, the three needs,
    # alert, 13 unused columns, event, -, visual scale, 7 skills, scale, blind and born visuals, born
    # action, colour, alpha
    'ti_guaiwu.dat': table([row('ihsiihbbbb iiiiii ff iiiiiii f fiifsisb is f iiiiiii f iii hhh f',
                                2001, 1, '山贼', -1, 1001, 1, 1, 0, 0, 2, 100, 0, 0, 0, 10, 5, 1.0, 2.0,
                                100, 0, 0, 0, 0, 0, 0, 5.0, 0.0, 0, 0, 0.0, '', 0, '', 0, -1, '', 1.0,
                                -1, -1, -1, -1, -1, -1, -1, 1.0, -1, -1, -1, 255, 255, 255, 1.0)]),
    # OfficerManager.LoadOfficerData: rank level, name, gold and reputation to rise from it, reward id, max
    # hp, max mp, hp and mp recovery, attack, defense, pofang, hit, dodge, crit
    'ti_guanzhi.dat': table([row('isiii iiiiiiiiii', lv, n, 100 * lv, 10 * lv, 0, 50 * lv, 20 * lv, lv, lv,
                                 10 * lv, 5 * lv, lv, lv, lv, lv)
                             for lv, n in ((1, '九品'), (2, '八品'), (3, '七品'))]),
    # PackageManager.InitExpandCostData: package (1 bag, 2 warehouse), row (4 cells) to unlock, cost in
    # silver ingots
    'ti_beibao_kuozhan.dat': table([row('bhi', p, line, 10) for p in (1, 2) for line in range(1, 26)]),
    # MountIllustratedGUI.InitMountData: id, name, quality, icon, model, speed, coefficient, how to get,
    # appearance note, skin, attachments (pos,model|...), bone, seat per general (general,x,y,z,dx,dy,dz|...)
    'ti_zuoqi_tujian.dat': table([row('isbsssssssss s', 101, '赤兔', 5, 'zq_icon', 'zuoqi', '8', '1.5', '商城购买',
                                      '4阶可幻化', '', '3,zq_wing', 'Saddle', '4,0,0.5,0,0,0,0'),
                                  row('isbsssssssss s', 102, '的卢', 4, 'zq_icon', 'zuoqi', '7', '1.2', '军团商店',
                                      '不可幻化', '', '', 'Saddle', '4,0,0.5,0,0,0,0')]),
    # MechanismManager.LoadSceneMechanismInfo: mechanism 501, a chest with no model (-1) whose first stage
    # is 601, in no riddle group; id, name, camp, model, first stage, riddle group, riddle tip effect
    'ti_jiguan.dat': table([row('isbiiii', 501, '宝箱', 0, -1, 601, -1, -1)]),
    # MechanismManager.LoadAllMechanismStage: stage 601, opened by clicking (type 1) within a sphere
    # (area type 0) of radius 3 in 2 seconds, no require, function or next stage; id, name, type,
    # require, player action, state visual, switch state, model action, trigger time, life time, -,
    # auto destroy, area type, area centre, radius, box size, rotate, fixed-point hit, hit point, life,
    # attack, accuracy, crack, -, critical, defense require, -, -, act rate, alert time, alert effect,
    # act remain, act times, group, -, function, error function, next stage
    'ti_jiguan_zhuangtai.dat': table([row('isbiiibiffbbbfffffffhhfffsiiiiiiiiffifhhfiii', 601, '关闭', 1, -1, -1, -1,
                                          0, -1, 2.0, 0.0, 0, 0, 0, 0.0, 0.0, 0.0, 3.0, 0.0, 0.0, 0.0, 0, 0,
                                          0.0, 0.0, 0.0, '', 0, 0, 0, 0, 0, 0, 0, 0, 0.0, 0.0, -1, 0.0, 0, 0,
                                          0.0, -1, -1, -1)]),
    # FightGUI.LoadModuleOpenLimits switchers: id, channel, platform, version (-1: any), enable;
    # RewardMainGUI shows its invitation and activity-code tabs when switcher 1 is on
    'ti_kaiguan.dat': table([row('iiisb', 1, -1, -1, '-1', 1)]),
    # SceneManager.GetMigrateData: the teleport points (WorldmapGUI's cities 1..3, an NPC's teleport list);
    # number, name, level limit, scene class, price, server scene id, position
    'ti_npc_chuansong.dat': table([row('isiiiifff', n, name, lv, 0, 100, scene, 10.0, 0.0, 20.0)
                                   for n, name, lv, scene in ((1, '义军军营', 1, 2), (2, '汜水镇', 30, 3), (3, '许昌城', 40, 4))]),
    # SpiritManager.LoadStaticInfo, read by SpiritGUI.ResetZhuFu for strengthening with blessing: spirit
    # level 1..12, bless level 1..7 (key bless level*100+spirit level), bless cost, added chance
    'ti_yuanshen_zhufu_jishu.dat': table([row('bbif', lv, d, 10 * d, 0.1 * d) for d in range(1, 8) for lv in range(1, 13)]),
    # the cost factor by strengthening tier (qianghua_pinzhi 1..7)
    'ti_yuanshen_zhufu_xishu.dat': table([row('bf', t, 1.0) for t in range(1, 8)]),
    # WeaponForgeManager.LoadStaticData: weapon 9001 (no general has that id), no icon/model (-1), quality 3,
    # max strengthening 5, unlock cost 100 ingots, forge cost 500 gold (3), no materials, bound to the right hand
    'ti_dazao_wupin.dat': table([row('isiisbffbssbiiisbi' + 'ih' * 7 + 'ssss' + 'iiiiiiffiiii' + 'i',
                                     9001, '青龙刀', -1, -1, '青龙偃月', 3, 1.0, 1.0, 5, '', '', 7, 0, 0, 100,
                                     '解锁后可打造', 3, 500, *([0, 0] * 7), 'R Hand', '1', '0,0,0', '0,0,0',
                                     *([0] * 6), 0.0, 0.0, *([0] * 4), 0)]),
    # VIPManager.InitVipDes, read by VIPDesGUI for the level it shows (the role's, at least 1) and its
    # paging up to the last row: VIP level 1..12 (the levels of the VIP rewards), ingots to reach it,
    # gold amount, old price, the level's privileges ('|' a line)
    'ti_vip.dat': table([row('biiis', lv, c, 0, 0, '每日领取VIP%d礼包|背包扩展%d格|每日免费复活%d次' % (lv, 4 * lv, lv))
                         for lv, c in enumerate((10, 100, 300, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000,
                                                 200000), 1)]),
    # WingIllustratedGUI.InitWingData: the handbook's wings 31 and 32 (the wings of WingManager's
    # replies); id, name, quality, icon, model, can fly, size, speed, how to get, description,
    # bone, position per general (general,x,y,z,dx,dy,dz|...)
    'ti_chibang_tujian.dat': table([row('isbssbfsssss', 31, '凤羽之翼', 4, 'cb_icon', 'chibang', 1, 1.0, '7', '商城购买',
                                        '凤凰之羽所化', 'Back', '4,0,0.3,0,0,0,0|3,0,0.3,0,0,0,0|5,0,0.3,0,0,0,0'),
                                    row('isbssbfsssss', 32, '青鸾之翼', 5, 'cb_icon', 'chibang', 1, 1.0, '8.5', '活动获得',
                                        '青鸾之羽所化', 'Back', '4,0,0.3,0,0,0,0|3,0,0.3,0,0,0,0|5,0,0.3,0,0,0,0')]),
    # EquipmentManager.InitStrengthenRate, read by EquipStrengthenGUI.CalculateCostAndProbability: for
    # strengthen levels 0..9 the base chance (cost level 0) and what cost levels 1..3 add, paid in
    # ingots (yuanbao) or ningjing; strengthen level, cost level, cost, chance (0..1)
    'ti_qianghua_yuanbao.dat': table([row('bbif', lv, c, 10 * c * (lv + 1), (0.6 - 0.05 * lv) if c == 0 else 0.1 * c)
                                      for lv in range(10) for c in range(4)]),
    'ti_qianghua_ningjing.dat': table([row('bbif', lv, c, 5 * c * (lv + 1), (0.6 - 0.05 * lv) if c == 0 else 0.1 * c)
                                       for lv in range(10) for c in range(4)]),
    # PetSkillDataGUI.InitPetSkillData, the pet window's 技能库: skills by kind, 1 inborn and 3 passive
    # under each pet they list ('id,name|...', the pets of PetManager's replies), 2 universal under
    # their small type; id, name, icon (a ti_sucai id, -1 none), text, kind, small type and its name, pets
    'ti_chongwu_jineng.dat': table([row('isssbiss', i, n, '-1', d, k, t, tn, pets) for i, n, d, k, t, tn, pets in (
        (101, '撕咬', '对目标造成伤害', 1, 1, '天生', '31,雪球|32,墨点|33,山猫'),
        (102, '寒冰', '降低目标速度', 1, 1, '天生', '31,雪球'),
        (201, '强攻', '攻击提升', 2, 1, '攻击', ''), (202, '铁壁', '防御提升', 2, 2, '防御', ''),
        (301, '灵动', '闪避提升', 3, 1, '被动', '32,墨点'))]),
    # NPCManager.LoadNPCTalksFromDat: the lines an NPC says when the server pushes a talk id (12109); id, text
    'ti_npc_xianhua.dat': table([row('is', i, t) for i, t in ((1, '天下大乱，壮士保重。'), (2, '城外山贼横行，出城小心。'),
                                                              (3, '铁匠铺正缺人手。'))]),
    # RecommendManager.InitRecommendData, read by RecommendGUI when locked slots are bought: slot
    # number 1..12 (the open and locked slots 13500 gives), ingots for it
    'ti_yinjian_wupinlan.dat': table([row('bi', n, 10 * n) for n in range(1, 13)]),
    # AlphardSystemManager.InitSpiritQualityExp, read by the swallow question of two spirits (and by
    # the holy beast window): quality 1..7, the exp a spirit of it gives when swallowed
    'ti_jingling_pinzhi_jingyan.dat': table([row('hi', q, 50 * q) for q in range(1, 8)]),
    # GameStoryManager.InitStoryInfo, opened by CheckPlayStory on entering a stage (the first that fits):
    # stage, task (-1: none; else while it is accepted), type 2 (dialog), words ('-1' none),
    # picture-and-words, dialog lines ('|' between; position 0 left, 1 right # portrait # name # words,
    # 'Player#Player' the role). Stage 101 黄巾之乱: a story while task 912 猎杀山贼 is accepted, else its own.
    'ti_juqing_xinxi.dat': table([row('iibsss', 101, t, 2, '-1', '-1', d) for t, d in (
        (912, '1#head_npc#义军校尉#山贼就在营外，杀两个给我看看！|0#Player#Player#看我的！'),
        (-1, '1#head_npc#义军校尉#黄巾贼作乱，正在攻城！|0#Player#Player#我来助你平乱！'))]),
    # VersionManager.LoadVersionDataFromDat: client data version, file count
    'version.dat': struct.pack('<ih', 0, 0),
}
# Read with no row any job needs: material sounds (not heard), the trial tower (nothing opens it), stage
# monsters (their template's name is shown), model info, scene mechanisms with their requires and
# functions (the chest of ti_jiguan needs none), and skill actions, projectiles, visuals and buff
# conflicts (skills cast and buffs stack without them).
EMPTY = '''ti_caizhi_yinxiao ti_guanqia_shilianta.dat
ti_guanqia_guaiwu.dat
ti_moxing.dat ti_guanqia_jiguan.dat
ti_jiguan_tiaojian.dat ti_jiguan_xiaoguo.dat
ti_jineng_dongzuo.dat ti_jineng_touzhiwu.dat ti_jineng_texiao.dat
ti_jineng_chongtu.dat'''.split()
for name in EMPTY:
    TABLES[name] = table([])

# GuideManager.StartGuide reads d/<task id> for a task with the guide flag (TaskManager.CheckGuideTask):
# guide type 0, a step count, then per step the window and its event the step waits for (103 the HUD,
# 104 its task track; 252 NPCTaskGUI, 0 its first task, 103 accept, 105 submit), open the menu, 1 an
# arrow, its position ('x,y'), the second position, the text ('@' a line), arrow direction (2: the text
# left of an arrow pointing right), delay, 1 the step ends on its button, player may move, pause, stop.
# A task not accepted starts at step 0, an accepted one at 3, a completed one at step count - 3 (3);
# a paused step goes on when the role reaches the NPC (NPC.Active), the accept and submit steps on
# their replies (11401, 11402). Task 911 of the task job: 打造兵器.
def guide(steps):
    return struct.pack('<ii', 0, len(steps)) + b''.join(row('hhbbsssbbbbbb', *st) for st in steps)
GUIDE_911 = [(103, 104, 0, 1, '630,20', '', '点击任务追踪@去找铁匠', 2, 0, 1, 1, 1, 0),
             (252, 0, 0, 1, '250,110', '', '点击任务', 2, 0, 1, 1, 0, 0),
             (252, 103, 0, 1, '250,380', '', '接受任务', 2, 0, 0, 1, 0, 0),
             (103, 104, 0, 1, '630,20', '', '点击任务追踪@回铁匠处', 2, 0, 1, 1, 1, 0),
             (252, 0, 0, 1, '250,110', '', '点击任务', 2, 0, 1, 1, 0, 0),
             (252, 105, 0, 1, '250,380', '', '提交任务', 2, 0, 0, 1, 0, 0)]
TABLES['911'] = guide(GUIDE_911)

# Model bundles the Downloader reads from <R_DIR>/a/<name>, each a prefab file as the engine stand-in's
# Resources reads one; ActorManager.CreateMonster keeps a monster only if its model has a
# CharacterController.
MODELS = {'guai': '# monster\n. CharacterController\n'}
# ActorManager.CreatePet keeps a summoned pet only if its model has one too.
MODELS['chongwu'] = '# pet\n. CharacterController\n'
# ActorManager.CreateMount likewise; the rider sits on the bone the summon reply names (Saddle).
MODELS['zuoqi'] = '# mount\n. CharacterController\nSaddle\n'
# NPCState.Start: the head marks sit at the model's CharacterController height; it plays the model's Animation.
MODELS['npc'] = '# npc\n. CharacterController Animation\n'
# The role models the role list names (谋士 moushi, 猛将 mengjiang, 舞姬 wuji): Downloader places a
# downloaded model at the scene's born position, a missing one at 0; ActorManager.CreateOtherPlayer
# keeps another player's (or a teammate's) model only if it has a CharacterController.
for name in ('moushi', 'mengjiang', 'wuji'):
    MODELS[name] = '# role\n. CharacterController\n'
# A homeland facility (石灯, 石桌 of the homeland job): FacilityMoveGUI.InitAttribute takes its size from
# its BoxCollider when it is placed.
for name in ('jy_shideng', 'jy_shizhuo'):
    MODELS[name] = '# facility\n. BoxCollider\n'
# A scene event's model (the portal of ActorManager.CreateSceneEvent): placed at the event's position likewise.
MODELS['chuansongzhen'] = '# portal\n'

# Behaviour trees BehaviorTreeManager reads from <S_DIR>/bt/: bt_interface.ini names the routines
# BTInterface.CallFunction numbers 1.. in its order, "name|parameters" (one number more than the
# routine takes is its cooldown; 9, 10, 15 and 31 do nothing); PlayerState.AutoAttack runs
# partner_huangyueying.ai: target the nearest enemy, pick a skill, hit it within reach or chase it,
# else stand by.
BT_NAMES = '''CampareHp 3 CampareMp 3 CampareBattleTime 3 CampareDistance 3 HpOver 2 HpLess 2 MpOver 2
MpLess 2 none9 0 none10 0 IsInBattle 0 IsInAttackRadius 0 IsInChaseRadius 0 IsEnemyNear 2 none15 0 Patrol 2
Guard 0 GetHatest 0 RandomEnemyTarget 0 ResetHarted 0 Pursue 2 Follow 2 Provoke 2 Wander 3 Chat 3
SelectSkill 2 Attack 0 Escape 0 Forhelp 2 ForProtest 0 none31 0 Dodge 0 Dispper 0 CombatStandBy 2
IdleStandBy 0 ResetCounter 0 True 0 False 0 Idle 2 SetTargetRadius 2 SetTargetCamp 2 SetTargetType 2
InCludeSelf 2 IncludeDead 2 WithBuffer 2 SelectTarget 0'''.split()
BT = {'bt_interface.ini': ''.join(n + '|' + c + '\n' for n, c in zip(BT_NAMES[::2], BT_NAMES[1::2]))}
BT['partner_huangyueying.ai'] = '''<Node>
<Node id="1" type="selector">
<Node id="2" type="sequence">
<Node id="3" type="action" script="GetHatest()"/>
<Node id="4" type="action" script="SelectSkill(1)"/>
<Node id="5" type="selector">
<Node id="6" type="sequence">
<Node id="7" type="condition" script="IsInAttackRadius()"/>
<Node id="8" type="action" script="Attack()"/>
</Node>
<Node id="9" type="action" script="Pursue()"/>
</Node>
</Node>
<Node id="10" type="action" script="IdleStandBy()"/>
</Node>
</Node>
'''

FILES = {'d/' + name: data for name, data in TABLES.items()}
FILES.update({'a/' + name: text.encode('utf-8') for name, text in MODELS.items()})
FILES.update({'bt/' + name: text.encode('utf-8') for name, text in BT.items()})
lines = []
for name in sorted(FILES):
    data = FILES[name]
    os.makedirs(os.path.join(HERE, os.path.dirname(name)), exist_ok=True)
    with open(os.path.join(HERE, name.split('.')[0] + '.bytes'), 'wb') as f:
        f.write(data)
    lines += [name, hashlib.md5(data).hexdigest(), str(len(data))]
total = sum(len(d) for d in FILES.values())
with open(os.path.join(HERE, 'file_list.txt'), 'w', encoding='utf-8', newline='\n') as f:
    f.write('\n'.join([str(len(FILES)), str(total)] + lines))
