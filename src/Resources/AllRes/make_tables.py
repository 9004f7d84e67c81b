#!/usr/bin/env python3
"""Writes the data tables the game reads from <S_DIR>/d/ and the list InstallManager installs them by.

FileIO("d", name, true).CheckFile() reads Resource.S_DIR + "/d/" + name. InstallManager copies each
file that AllRes/file_list names (a count line, a total-size line, then name, md5 and size lines per
file, no line after the last) from Resources.Load("AllRes/<name up to its first dot>") to
S_DIR + name, so d/<table> is written here as d/<table up to its first dot>.bytes.
Little-endian as FileIO reads: byte, short, int, float; a string is a short byte count and UTF-8.
Every table starts with a short row count (version.dat with an int version first). A table holds
only the rows the code needs: rows the code looks up by fixed ids and what the start path uses.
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
    # FightGUI.LoadModuleOpenLimits: id, module name, display level, open level, text, reward text
    'ti_kaifang.dat': table([row('ishhss', int(i), n, 1, 1, '', '') for n, i in zip(FUNC[::2], FUNC[1::2])]),
    # id, module id (-1: none), name, text, stars; HelperGrowGUI opens on category 0
    'ti_zhushou.dat': table([row('iissi', 1, -1, '助手1', '', 0)]),
    # id, name, comma-separated assistant ids
    'ti_zhushou_fenlei.dat': table([row('iss', 1, '分类1', '1')]),
    # EquipmentManager.InitEquipScoreFactor: attribute index, factor, name
    'ti_shuxing_xishu.dat': table([row('bfs', k, 1.0, v) for k, v in ATTR.items()]),
    # PlayerManager.GetLoadingTips: id, text, from level, to level (0: all)
    'ti_tishi.dat': table([row('isii', 1, TIP, 0, 0)]),
    # SkillManager.LoadAllSkillsFromDat: skill 1, the one the select-role reply equips in slot 0.
    # id, name, icon resource, release type 1 (active), level, dodgeable, big type 1 (melee), target 1
    # (enemy), range, charge time, interruptible, depletion radix and ratio, cooldown, 3 action and
    # 5 combo skills, trigger type 3 (no projectile) and chance, projectile -1, hit type, radius and
    # angle, 3 effects with chances, charge/cast/hit actions, charge/cast/stride visuals, stride
    # level, material sound, note
    'ti_jineng.dat': table([row('isibbbbbffbfff iiiiiiii bfibff ififif iiiiii bbs',
                                1, '技能1', -1, 1, 1, 1, 1, 1, 2.0, 0.0, 0, 0.0, 0.0, 0.0,
                                -1, -1, -1, -1, -1, -1, -1, -1, 3, 1.0, -1, 0, 2.0, 0.0,
                                -1, 0.0, -1, 0.0, -1, 0.0, -1, -1, -1, -1, -1, -1, 0, 0, '')]),
    # VersionManager.LoadVersionDataFromDat: client data version, file count
    'version.dat': struct.pack('<ih', 0, 0),
}
EMPTY = '''ti_caizhi_yinxiao ti_vip.dat ti_beibao_kuozhan.dat ti_chongwu_jineng.dat ti_guanqia_shilianta.dat
ti_chibang_tujian.dat ti_npc_xianhua.dat ti_guanzhi.dat ti_qianghua_yuanbao.dat ti_qianghua_ningjing.dat
ti_kacao_xishu.dat ti_fuwujiang_zhaomu.dat ti_fuwujiang_shengji.dat ti_wujiang_pinzhi_jingyan.dat
ti_guaiwu.dat ti_guanqia_guaiwu.dat ti_npc_chuansong.dat ti_kaiguan.dat ti_yindao_tishi.dat
ti_dazao_wupin.dat ti_jingling_pinzhi_jingyan.dat ti_yinjian_wupinlan.dat ti_yuanshen_zhufu_jishu.dat
ti_yuanshen_zhufu_xishu.dat ti_jiguan_zhuangtai.dat ti_sucai.dat ti_moxing.dat ti_guanqia_jiguan.dat
ti_jiguan.dat ti_jiguan_tiaojian.dat ti_jiguan_xiaoguo.dat ti_juqing_xinxi.dat ti_zuoqi_tujian.dat
ti_jineng_dongzuo.dat ti_jineng_xiaoguo.dat ti_jineng_touzhiwu.dat ti_jineng_texiao.dat
ti_jineng_chongtu.dat'''.split()
for name in EMPTY:
    TABLES[name] = table([])

os.makedirs(os.path.join(HERE, 'd'), exist_ok=True)
lines = []
for name in sorted(TABLES):
    data = TABLES[name]
    with open(os.path.join(HERE, 'd', name.split('.')[0] + '.bytes'), 'wb') as f:
        f.write(data)
    lines += ['d/' + name, hashlib.md5(data).hexdigest(), str(len(data))]
total = sum(len(d) for d in TABLES.values())
with open(os.path.join(HERE, 'file_list.txt'), 'w', encoding='utf-8', newline='\n') as f:
    f.write('\n'.join([str(len(TABLES)), str(total)] + lines))
