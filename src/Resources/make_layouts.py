#!/usr/bin/env python3
"""Writes layout and Layout/<Name>.bytes (the files GUIResource and LayoutData read) from src/*.cs.

For every `new GUIResource("Name", ...)` it collects the keys the code reads through that variable
(`.rects[KEY]`, `.images[KEY]`), evaluating int literals, named constants and enum members, simple
arithmetic, int arrays, locals and `for` loop ranges. Each window is 800x480 (SIZES names the others); its rects are the cells
of a grid that fills the window in key order, one cell a rect, so no two rects overlap. A rect used
as the area of BeginGroup/BeginScrollView/BeginArea is the whole window, so what is drawn inside it
keeps its own cell. Images are named after the constant the key came from, else <Window>_<key>.
Run: python3 src/Resources/make_layouts.py   (prints the keys it could not resolve)
"""
import glob, math, os, re, struct, sys
from itertools import product

HERE = os.path.dirname(os.path.abspath(__file__))
SRC = os.path.dirname(HERE)
W, H = 800, 480
LOOP_GUESS = 10  # iterations assumed for a loop whose bound the code leaves to run-time data
# Windows narrower than the screen: PropsInfoGUI's menu (GameMenuGUI) stands at its right edge, also
# when it shows two panels side by side; FullScreenGUI holds a left panel and the bag (PackageGUI(true)
# starts at x 425).
LEFT = ['PlayerEquipGUI', 'WareHouseGUI', 'EquipStrengthenGUI', 'EquipInsertStonesGUI', 'EquipRemoveStonesGUI',
        'EquipAttrResetGUI', 'EquipAttrConvertGUI', 'EquipBreakGUI', 'EquipGoldPlatedGUI']
SIZES = dict([('PropsInfoGUI', (340, 475)), ('PackageGUI', (375, 480))] + [(n, (425, 480)) for n in LEFT])
# Where a window computes from its rects (a row is a first rect plus i times a step taken from two
# others, rows drawn inside a group at an offset, tabs stepping by the distance of two rects, a
# sub-window inside its parent's panel), the rects it reads so are placed as its OnGUI needs them:
# PLACE[window][key] = (x, y, w, h) in the window's own space. A placed key leaves the grid; the
# window's other rects share the grid as before. A window's size, where it is not 800x480, is in SIZES.
PLACE = {}

# -- people, chat, guild and the start
SIZES.update({
    # a menu beside the name tapped (a tap beside it closes it), tall enough for the longest menu's 11 rows
    'PlayerMenuGUI': (160, 410),
    # the phrases: seven rows and two buttons (the compact one, opened from the HUD, is rect 25's size)
    'PhrasesGUI': (360, 350),
    # the officer panel stands right of the equipment (PlayerOfficerGUI(true) starts at x 425)
    'PlayerOfficerGUI': (375, 480),
    # the chat's channel block settings: a box over the chat window
    'ChatMsgBanGUI': (480, 320),
    # a tip is a box in the middle of the screen, not a full-screen window (which hides the HUD)
    'TipsInfoGUI': (400, 160),
})
PLACE.update({
    # a phrase row: label 19 under its button 24, the edit button 23 (39, 122) at its right, the compact
    # row's line 45; every 24.height down; 重复上一句 59, 上次私聊对象 21; the compact window 25
    'PhrasesGUI': {19: (10, 10, 280, 40), 24: (10, 10, 280, 40), 23: (300, 10, 50, 40), 39: (300, 10, 50, 40),
                   122: (300, 10, 50, 40), 45: (10, 49, 280, 1), 59: (10, 300, 160, 40), 21: (190, 300, 160, 40),
                   25: (0, 0, 300, 300)},
    # the channel cells three a row from cell 40 (its left 80% clickable; tick 3 and name 4 in it), 保存配置 52
    # below them, close 9, title 17
    'ChatMsgBanGUI': {17: (0, 10, 480, 30), 40: (30, 60, 140, 50), 3: (30, 70, 30, 30), 4: (65, 60, 105, 50),
                      52: (170, 240, 140, 44), 9: (425, 5, 50, 50)},
    # the tip's text over its frame
    'TipsInfoGUI': {22: (20, 20, 360, 120)},
    # the menu's rows: button 9 every 10.height down group 24
    'PlayerMenuGUI': {24: (5, 5, 150, 400), 9: (5, 5, 150, 34), 10: (5, 5, 150, 36)},
    # SocialGUI (FriendsGUI is its window): the tab grid 41 along the top, close 13; the friends tab's list
    # toggles 9, 8, 14, 15 with their captions 26, 29, 31, 33 and counts 7, 44, 46, 49; the list group 72 whose
    # first row 27 (its click area ends where 发送祝福 63 starts; back 3, icon 32, name 48, level 16, job 4,
    # place 18, divider 40) stands at its origin, 116 a little lower asks for the next page; 接受祝福 59,
    # 一键祝福 34, 添加好友 36 below
    'FriendsGUI': {41: (20, 10, 320, 40), 13: (740, 10, 50, 50), 9: (20, 90, 120, 40), 26: (20, 90, 120, 40),
                   8: (20, 140, 120, 40), 29: (20, 140, 120, 40), 14: (20, 190, 120, 40), 31: (20, 190, 120, 40),
                   15: (20, 240, 120, 40), 33: (20, 240, 120, 40), 7: (145, 90, 110, 40), 44: (145, 140, 110, 40),
                   46: (145, 190, 110, 40), 49: (145, 240, 110, 40), 72: (260, 90, 520, 280), 27: (260, 90, 520, 50),
                   63: (680, 95, 95, 40), 3: (260, 90, 520, 50), 32: (262, 92, 46, 46), 48: (312, 95, 120, 40),
                   16: (435, 95, 60, 40), 4: (495, 95, 80, 40), 18: (575, 95, 100, 40), 40: (260, 139, 520, 1),
                   116: (260, 100, 520, 40), 59: (260, 400, 120, 40), 34: (390, 400, 120, 40), 36: (520, 400, 120, 40)},
    # the nearby tab: its caption 9 on FriendsGUI's first toggle; rows of group 72 every 27.height, the parts at
    # the group's origin (line 40, photo 32, name 48, level 16, job 4, guild 18), 116 the empty list's text
    'NearbyGUI': {9: (20, 90, 120, 40), 72: (260, 90, 520, 280), 27: (260, 90, 520, 50), 40: (260, 139, 520, 1),
                  32: (262, 92, 46, 46), 48: (312, 95, 150, 40), 16: (465, 95, 80, 40), 4: (545, 95, 90, 40),
                  18: (635, 95, 140, 40), 116: (260, 100, 520, 40)},
    # SocialGUI's mail tab, inside FriendsGUI: the inbox and compose toggles with their captions; the list
    # group 76 whose first row 75 (tick cell 66 at its left, the rest opens the mail) stands at the group's
    # origin, its labels a little lower (68 below the group's top asks for the next page); 删除所选 below.
    'MailBoxGUI': {47: (20, 90, 120, 40), 48: (20, 90, 120, 40), 53: (20, 140, 120, 40), 54: (20, 140, 120, 40),
                   76: (260, 90, 440, 280), 75: (260, 90, 440, 40), 65: (260, 90, 440, 40), 66: (260, 90, 40, 40),
                   10: (260, 90, 40, 40), 67: (305, 95, 110, 30), 68: (420, 95, 180, 30), 69: (605, 95, 90, 30),
                   73: (260, 129, 440, 1), 83: (560, 390, 140, 40)},
    # SocialGUI's compose form, right of the mail toggles where the open mail stands (MailContentGUI;
    # SocialGUI.cs:1227-1262): each caption with its field on its strip (收件人 17/19 on 16, 好友 20 at the
    # strip's end; 主题 28/29 on 27), the text 91 in 30, the fee tip 1 below it, 发送 93 and 取消 85 at the bottom
    'MailEditGUI': {92: (160, 60, 630, 410), 16: (170, 70, 610, 36), 17: (175, 70, 90, 36), 19: (265, 72, 395, 32),
                    20: (670, 68, 100, 40), 27: (170, 116, 610, 36), 28: (175, 116, 90, 36), 29: (265, 118, 505, 32),
                    30: (170, 162, 610, 200), 91: (178, 166, 594, 192), 1: (170, 370, 610, 30),
                    93: (540, 424, 110, 40), 85: (660, 424, 110, 40)},
    # the mentorship tab: the 同门/徒弟 toggles with their captions; the list group 72 whose first row 76
    # (apprentice: name 69, level 70, profession 71, 师缘 73, since 85, last login 89; fellow: 53, 54, 66;
    # divider 75) stands at its origin; the apprentice buttons below it, the master's on the left.
    'MentorshipGUI': {8: (20, 90, 120, 40), 29: (20, 90, 120, 40), 14: (20, 140, 120, 40), 31: (20, 140, 120, 40),
                      72: (260, 110, 520, 240), 76: (260, 110, 520, 40), 69: (260, 110, 100, 40),
                      70: (360, 110, 60, 40), 71: (420, 110, 80, 40), 73: (500, 110, 60, 40), 85: (560, 110, 110, 40),
                      89: (670, 110, 110, 40), 53: (260, 110, 150, 40), 54: (410, 110, 100, 40), 66: (510, 110, 150, 40),
                      75: (260, 149, 520, 1), 59: (260, 400, 100, 40), 34: (370, 400, 100, 40), 67: (480, 400, 100, 40),
                      36: (590, 400, 100, 40), 95: (700, 400, 80, 40), 91: (20, 200, 120, 30), 2: (20, 340, 120, 40),
                      7: (20, 390, 120, 40)},
    # the rank boards: tabs from 9 stepping by 8.y - 9.y; rows of group 72 from row 27 (its parts 10, 12, 16,
    # 19, medal 78 or rank 56, name 4, value 18, divider 38) at the group's origin; 排行榜后五名 36; close 13.
    'RankBoardGUI': {9: (20, 80, 140, 40), 8: (20, 124, 140, 40), 72: (180, 90, 560, 280), 27: (180, 90, 550, 40),
                     10: (180, 90, 550, 40), 12: (180, 90, 60, 40), 78: (180, 90, 60, 40), 56: (180, 90, 60, 40),
                     16: (250, 90, 250, 40), 4: (250, 90, 250, 40), 19: (510, 90, 220, 40), 18: (510, 90, 220, 40),
                     38: (180, 129, 550, 1), 36: (560, 420, 170, 40), 13: (740, 10, 50, 50)},
    # the GM window (and WupinGUI, which reads the same file): close 9 in the corner, the search field 16
    # with 搜索 53, the list or form group 22 below them, 返回 3 and 发送 52 beside it
    'GMMainGUI': {9: (740, 10, 50, 50), 16: (20, 70, 500, 40), 53: (540, 70, 120, 40), 22: (20, 120, 640, 290),
                  3: (680, 310, 100, 40), 52: (680, 370, 100, 40)},
    # the helper's 助我成长 and 日程助手 (both read HelperGrowGUI) inside HelperMainGUI, whose tab column
    # (10,10) and close button (270,10) hold the top left 320x160: the category buttons 42 every 14.height
    # down group 22 (marker 105) and the rows of group 15 every 12.height, their parts at the group's
    # origin (name 28, time 29, description 74, 立即前往 48, level 50, icon 10, stars 30 40 41 43 44)
    'HelperGrowGUI': {22: (10, 170, 150, 300), 42: (10, 170, 140, 44), 14: (10, 170, 140, 50), 105: (10, 170, 8, 44),
                      15: (170, 170, 620, 300), 12: (170, 170, 610, 60), 18: (170, 170, 610, 60),
                      19: (170, 170, 610, 60), 20: (170, 170, 610, 60), 21: (170, 170, 610, 60),
                      10: (175, 175, 50, 50), 16: (175, 175, 50, 50), 17: (175, 175, 50, 50), 26: (175, 175, 50, 50),
                      27: (175, 175, 50, 50), 28: (230, 172, 150, 28), 29: (380, 172, 200, 28), 45: (230, 229, 550, 1),
                      74: (230, 200, 350, 28), 48: (600, 180, 100, 40), 50: (700, 180, 80, 40),
                      30: (380, 172, 20, 20), 41: (400, 172, 20, 20), 40: (420, 172, 20, 20), 43: (440, 172, 20, 20),
                      44: (460, 172, 20, 20)},
    # the 日常 window: cells of group 21 in four columns (icon 3, the next column's 7), name or 进入 96 below
    # the icon, level 1 on it, the row ending at line 19; the description group 24 right; close 9
    'ActivityGUI': {21: (20, 70, 480, 390), 3: (40, 80, 70, 70), 7: (160, 80, 70, 70), 96: (40, 152, 70, 30),
                    1: (40, 80, 70, 20), 19: (20, 189, 480, 2), 65: (0, 0, 20, 20), 24: (520, 70, 260, 390),
                    9: (740, 10, 50, 50)},
    # the guild ranks: the 等级榜/周贡榜 toggles 21, 24; rows of group 72 every 27.height, their parts at the
    # group's origin (rank 12 15 78-80, name 16 4, leader 11 14, level 31 33, members 70 71, buttons 19 18 51,
    # split 10); 创建军团 2; close 13
    'GuildRankGUI': {21: (20, 70, 120, 40), 24: (150, 70, 120, 40), 72: (20, 150, 760, 260), 27: (20, 150, 760, 50),
                     12: (20, 150, 60, 50), 15: (20, 150, 60, 50), 78: (20, 150, 60, 50), 79: (20, 150, 60, 50),
                     80: (20, 150, 60, 50), 16: (90, 150, 150, 50), 4: (90, 150, 150, 50), 11: (250, 150, 120, 50),
                     14: (250, 150, 120, 50), 31: (380, 150, 60, 50), 33: (380, 150, 60, 50), 70: (450, 150, 90, 50),
                     71: (450, 150, 90, 50), 19: (550, 150, 230, 50), 18: (555, 155, 100, 40), 51: (665, 155, 100, 40),
                     10: (20, 199, 760, 1), 2: (600, 420, 160, 40), 13: (740, 10, 50, 50)},
    # the guild window's 活动 tab (its tab grid 84 and close 9 are GuildPandectGUI's, top left): rows of
    # group 16 every 33.height, the parts at the group's origin (back 33 73, lines 236 237, title 17, icon 32 59
    # 60, description 19, 开放时间 23 14, 次数限制 15 22, the launch button 82 and 参战 50)
    'GuildActivityGUI': {16: (80, 60, 700, 400), 33: (80, 60, 700, 130), 73: (80, 60, 700, 130), 236: (80, 60, 700, 2),
                         237: (80, 188, 700, 2), 17: (90, 62, 500, 26), 32: (90, 90, 90, 90), 59: (90, 90, 90, 90),
                         60: (95, 95, 80, 80), 19: (190, 90, 380, 50), 23: (190, 142, 90, 22), 14: (280, 142, 150, 22),
                         15: (430, 142, 90, 22), 22: (520, 142, 60, 22), 82: (600, 95, 160, 40), 50: (600, 140, 160, 40)},
    # the guild demesnes: three cards a page in the strip from card 128 (its parts at the card's origin: icon and
    # selecting button 69, frame 71-79, name 80, owner row 81-83 with the bidder row one row above), page
    # arrows 99/100, dots 101; the 每日产出/掠夺记录 toggles 117/152, 领地竞价 or 放弃领地 122, 发起掠夺 150; the
    # profit group 126 (guild rows 131/133 every 157.height, member rows 132/134 every 158.height, labels
    # 129/130); the rewards group 127 (name 12, 领取 36, every 125.height); close 9
    'GuildDemesneGUI': dict([(k, (60, 60, 220, 170)) for k in range(71, 80)] + [
        (128, (60, 60, 220, 170)), (69, (70, 65, 200, 96)), (80, (70, 163, 200, 18)), (81, (70, 205, 200, 22)),
        (82, (70, 205, 90, 22)), (83, (160, 205, 110, 22)), (99, (10, 120, 40, 50)), (100, (750, 120, 40, 50)),
        (101, (0, 235, 20, 10)), (117, (60, 250, 120, 36)), (152, (190, 250, 120, 36)), (122, (560, 250, 110, 36)),
        (150, (680, 250, 110, 36)), (129, (60, 292, 240, 24)), (130, (320, 292, 240, 24)), (126, (60, 318, 500, 110)),
        (157, (60, 318, 240, 24)), (158, (320, 318, 240, 24)), (131, (60, 318, 150, 24)), (133, (210, 318, 90, 24)),
        (132, (320, 318, 150, 24)), (134, (470, 318, 90, 24)), (53, (580, 292, 200, 24)), (127, (580, 318, 200, 110)),
        (125, (580, 318, 200, 34)), (12, (580, 318, 120, 30)), (36, (700, 318, 80, 30)), (52, (60, 440, 500, 24)),
        (9, (740, 10, 50, 50))]),
    # the demesne war: the attack strip from card 23 and the defence strip from card 8, three cards a page, the
    # parts at the card's origin (attack: icon 70, back 81, frame 71-79, name 80, 187 13, owner 82 83, time 5 6,
    # 参与进攻 2; defence: 63, 64, 65-68 84-88, 89, 90 14, 94 95, 96 97, 参与防守 91); dots 7/11; arrows
    # 99/100 and 149/150; close 9
    'GuildDemesneWarGUI': dict([(k, (60, 70, 220, 160)) for k in [81] + list(range(71, 80))] +
                               [(k, (60, 265, 220, 160)) for k in [64, 65, 66, 67, 68, 84, 85, 86, 87, 88]] + [
        (180, (60, 50, 200, 20)), (23, (60, 70, 220, 160)), (70, (65, 75, 60, 60)), (80, (130, 75, 145, 22)),
        (187, (130, 100, 145, 22)), (13, (130, 100, 145, 22)), (82, (65, 140, 80, 22)), (83, (145, 140, 130, 22)),
        (5, (65, 165, 80, 22)), (6, (145, 165, 130, 22)), (2, (180, 190, 90, 36)), (7, (0, 232, 16, 8)),
        (99, (10, 120, 40, 50)), (100, (750, 120, 40, 50)), (59, (60, 245, 200, 20)), (8, (60, 265, 220, 160)),
        (63, (65, 270, 60, 60)), (89, (130, 270, 145, 22)), (90, (130, 295, 145, 22)), (14, (130, 295, 145, 22)),
        (94, (65, 335, 80, 22)), (95, (145, 335, 130, 22)), (96, (65, 360, 80, 22)), (97, (145, 360, 130, 22)),
        (91, (180, 385, 90, 36)), (11, (0, 430, 16, 8)), (149, (10, 315, 40, 50)), (150, (750, 315, 40, 50)),
        (9, (740, 10, 50, 50))]),
    # the server list: group 39 holds four columns of the 47-sized step; a server's box 21 with its name 16,
    # status 9 and badge 33 stands at the group's origin; 上次登录 (8, box 7, name 14) below; close 1.
    'ServerSelectGUI': {39: (60, 80, 680, 270), 47: (60, 80, 170, 60), 21: (60, 80, 165, 55), 16: (65, 85, 95, 45),
                        9: (160, 85, 60, 45), 33: (60, 80, 24, 24), 8: (60, 380, 100, 50), 7: (160, 380, 200, 50),
                        14: (160, 380, 200, 50), 1: (740, 10, 50, 50)},
})

SIZES.update({
    # the yes/no question and the message box: a box in the middle of the screen (their Init centres it)
    'QuestionGUI': (460, 280), 'ShowInfoGUI': (460, 280),
    # the one-click refining choice: a box in the middle (SellBuyOneKeyGUI.Init centres it)
    'SellBuyOneKeyGUI': (480, 360),
    # the demesne bid: a box over the demesne window (GUIResource(.., -1, -1) centres it)
    'GuildDemesneBiddingGUI': (480, 380),
    # the team room: a box over the stage choice (TeamGUI.Init centres it)
    'TeamGUI': (600, 420),
})


def bracket(d=0, i=0):
    """The nodes of a full match tree of depth 5 in post-order, as (round, index in the round): the order in
    which GuildMatchGUI.DrawTreeNode takes the rects of tree_node_rect_id (GuildMatchGUI.cs:37-48, :283-392)."""
    return ([] if d == 4 else bracket(d + 1, 2 * i) + bracket(d + 1, 2 * i + 1)) + [(d, i)]


def bracket_rect(d, i):
    """A node's box: the 16 first-round entries in the outer columns, 40 px apart (8 a side, drawn 100 wide,
    rect 27's width), each later round a column nearer the middle, level with the middle of its entries;
    the final in the middle."""
    if d == 0:
        return (330, 204, 140, 30)
    j, span, w = i % 2 ** (d - 1), 2 ** (4 - d), (100 if d == 4 else 56)
    x = (0, 256, 192, 128, 20)[d]
    return (x if i < 2 ** (d - 1) else 800 - x - w, 64 + 40 * j * span + 20 * (span - 1), w, 30)


PLACE.update({
    # GuildGUI's tabs: the tab grid 84 (one row, GuildGUI.cs:356) along the top right of the close button 9 in
    # the corner, the chosen tab below them. The overview (总览): the guild's name, level and exp bar (group 57),
    # soul level and bar (group 95, drawn rect 57's size), the leader's photo and data on the left; the counts
    # (each caption left of its value), the funds (icon left of each amount), the notice with 设置 and the three
    # buttons on the right
    'GuildPandectGUI': {
        84: (80, 6, 480, 44), 9: (14, 4, 50, 50), **{k: (0, 50, 800, 430) for k in (34, 35, 36, 37, 38, 39, 42, 45)},
        **{k: (10, 56, 385, 420) for k in (33, 90, 93)}, **{k: (405, 56, 385, 420) for k in (81, 54, 71)},
        56: (16, 213, 370, 2), 70: (408, 224, 376, 2), 92: (300, 62, 84, 84),
        72: (16, 66, 280, 28), 75: (20, 66, 90, 28), 76: (110, 66, 180, 28),
        73: (16, 98, 280, 28), 85: (20, 98, 90, 28), 86: (110, 98, 60, 28),
        55: (20, 130, 270, 22), 57: (20, 130, 270, 22), 58: (20, 130, 270, 22),
        61: (16, 156, 280, 28), 64: (20, 156, 90, 28), 69: (110, 156, 60, 28),
        94: (20, 186, 270, 22), 95: (20, 186, 270, 22), 96: (20, 186, 270, 22),
        59: (20, 222, 76, 76), 151: (24, 226, 68, 68), 89: (104, 222, 50, 24), 91: (154, 222, 100, 24),
        65: (104, 248, 50, 24), 66: (154, 248, 140, 24), 62: (104, 274, 50, 24), 63: (154, 274, 60, 24),
        77: (408, 62, 376, 26), 22: (410, 62, 100, 26), 25: (514, 62, 120, 26),
        78: (408, 88, 376, 26), 14: (410, 88, 100, 26), 15: (514, 88, 120, 26),
        79: (408, 114, 376, 26), 98: (410, 114, 100, 26), 99: (514, 114, 120, 26),
        80: (408, 140, 376, 26), 16: (410, 140, 100, 26), 17: (514, 140, 120, 26),
        74: (408, 166, 376, 26), 18: (410, 166, 100, 26), 19: (514, 166, 120, 26),
        20: (410, 194, 100, 28), 21: (514, 194, 88, 28), 23: (516, 196, 24, 24), 26: (540, 194, 60, 28),
        30: (606, 194, 88, 28), 31: (608, 196, 24, 24), 32: (632, 194, 60, 28),
        27: (698, 194, 88, 28), 28: (700, 196, 24, 24), 29: (724, 194, 60, 28),
        67: (405, 230, 385, 30), 52: (405, 230, 300, 30), 46: (710, 230, 76, 30), 68: (405, 262, 385, 154),
        53: (415, 266, 365, 146), 48: (415, 424, 110, 44), 50: (535, 424, 110, 44), 82: (655, 424, 130, 44),
    },
    # the members (成员): the column captions over the rows of group 49, a row at its origin (photo 151 with the
    # VIP icon 52, name 17, level 18, duty 19, rank 20, contribution 21, last login 23, line 32, the row's
    # button 30) and every 30.height down (GuildGUI.cs:844-897); the player's contribution and buttons below
    'GuildMemberGUI': {
        **{k: (10, 56, 780, 420) for k in (33, 56, 71, 34, 35, 36, 37, 38, 39, 42, 45, 73)},
        75: (80, 60, 150, 30), 25: (230, 60, 70, 30), 85: (230, 60, 70, 30), 26: (300, 60, 100, 30),
        87: (300, 60, 100, 30), 27: (400, 60, 110, 30), 22: (400, 60, 110, 30), 28: (510, 60, 120, 30),
        14: (510, 60, 120, 30), 29: (630, 60, 140, 30), 15: (630, 60, 140, 30),
        49: (10, 92, 780, 320), 59: (10, 92, 768, 52), 30: (10, 92, 768, 52), 151: (16, 95, 46, 46),
        52: (44, 95, 22, 22), 17: (80, 92, 150, 52), 18: (230, 92, 70, 52), 19: (300, 92, 100, 52),
        20: (400, 92, 110, 52), 21: (510, 92, 120, 52), 23: (630, 92, 136, 52), 32: (10, 143, 768, 1),
        16: (10, 420, 400, 52), 31: (20, 426, 140, 40), 48: (160, 426, 100, 40),
        46: (420, 426, 110, 44), 50: (540, 426, 110, 44), 82: (660, 426, 120, 44),
    },
    # the building (建设): the three cards down the left (bg and button 33/15/27, icon 60/18/29 with the chosen
    # card's mark at 89/18/29, title, description), the chosen card's page in group 58 right of them
    'GuildBuildGUI': {
        14: (6, 56, 248, 420), 37: (258, 56, 536, 420), **{k: (0, 50, 800, 430) for k in (34, 35, 36, 38, 39, 42, 45)},
        33: (10, 60, 240, 128), 59: (16, 66, 60, 60), 60: (16, 66, 60, 60), 89: (16, 66, 60, 60), 236: (10, 186, 240, 2),
        17: (84, 66, 160, 28), 32: (84, 96, 160, 2), 19: (84, 98, 162, 88),
        15: (10, 194, 240, 128), 16: (16, 200, 60, 60), 18: (16, 200, 60, 60), 21: (10, 320, 240, 2),
        22: (84, 200, 160, 28), 26: (84, 230, 160, 2), 23: (84, 232, 162, 88),
        27: (10, 328, 240, 128), 28: (16, 334, 60, 60), 29: (16, 334, 60, 60), 31: (10, 454, 240, 2),
        46: (84, 334, 160, 28), 49: (84, 364, 160, 2), 47: (84, 366, 162, 88), 58: (260, 56, 530, 420),
    },
    # the upgrade and soul pages in that group (its space): the level and exp bar (group 87), the bag's 3x4 page
    # from cell 77 stepping by 76's size, the count 78 in the cell, its arrows 80/85 and number 81 (offset by
    # group 58's origin, GuildGUI.cs:119-125), 贡献全部 beside them
    'GuildUpdateGUI': {
        92: (0, 0, 530, 420), 75: (0, 0, 530, 36), 74: (0, 0, 530, 36), 91: (0, 0, 530, 36),
        72: (20, 44, 140, 28), 73: (160, 44, 80, 28), 86: (20, 76, 490, 24), 87: (20, 76, 490, 24),
        88: (20, 76, 490, 24), 90: (10, 106, 510, 2), 237: (10, 406, 510, 2), 79: (95, 112, 340, 248),
        77: (105, 116, 72, 72), 76: (105, 116, 80, 80), 78: (141, 166, 34, 20),
        80: (150, 364, 36, 32), 81: (190, 364, 60, 32), 85: (254, 364, 36, 32), 82: (380, 360, 140, 44),
    },
    # the funds page in that group: a row each for gold, silver and ingots, the player's amount (icon left of
    # it) under 我的财富, the guild's under 军团资金, then the amount to give between its - and + buttons;
    # 确认贡献 below
    'GuildRoutineGUI': {
        92: (0, 0, 530, 420), 75: (10, 6, 160, 30), 91: (10, 6, 160, 30), 90: (10, 36, 160, 2), 237: (10, 162, 160, 2),
        21: (10, 44, 160, 32), 23: (12, 48, 24, 24), 26: (40, 44, 126, 32),
        30: (10, 84, 160, 32), 31: (12, 88, 24, 24), 32: (40, 84, 126, 32),
        27: (10, 124, 160, 32), 28: (12, 128, 24, 24), 29: (40, 124, 126, 32),
        1: (180, 6, 160, 30), 3: (180, 6, 160, 30), 2: (180, 36, 160, 2), 4: (180, 162, 160, 2),
        5: (180, 44, 160, 32), 6: (182, 48, 24, 24), 7: (210, 44, 126, 32),
        8: (180, 84, 160, 32), 9: (182, 88, 24, 24), 10: (210, 84, 126, 32),
        11: (180, 124, 160, 32), 12: (182, 128, 24, 24), 13: (210, 124, 126, 32), 24: (350, 6, 170, 30),
        34: (350, 44, 32, 32), 14: (386, 44, 96, 32), 15: (386, 44, 92, 32), 79: (486, 44, 32, 32),
        35: (350, 84, 32, 32), 16: (386, 84, 96, 32), 17: (386, 84, 92, 32), 20: (486, 84, 32, 32),
        36: (350, 124, 32, 32), 18: (386, 124, 96, 32), 19: (386, 124, 92, 32), 22: (486, 124, 32, 32),
        25: (200, 200, 140, 44),
    },
    # the guild match (龙争虎斗): title, state and close along the top, the bracket (bracket_rect above) below,
    # the player's bet (each caption left of its value), the tip and the two buttons along the bottom
    'GuildMatchGUI': dict([(k, bracket_rect(*n)) for k, n in zip(
        [37, 38, 57, 39, 42, 58, 61, 45, 46, 59, 47, 48, 60, 62, 63, 49, 50, 65, 51, 52, 66, 69, 53, 54, 67, 55, 56,
         68, 70, 71, 75], bracket())] + [
        (64, (0, 0, 800, 480)), (80, (10, 50, 780, 336)), (19, (250, 4, 300, 40)), (100, (250, 4, 300, 40)),
        (9, (750, 4, 46, 46)), (29, (250, 44, 300, 20)), (27, (20, 64, 100, 30)), (83, (20, 64, 24, 30)),
        (35, (365, 130, 70, 66)), (36, (370, 244, 60, 36)), (99, (330, 300, 140, 40)),
        (74, (10, 388, 780, 88)), (79, (10, 386, 780, 2)), (22, (272, 390, 2, 86)), (77, (592, 390, 2, 86)),
        (72, (20, 394, 250, 36)), (31, (20, 394, 100, 36)), (32, (120, 394, 150, 36)),
        (73, (20, 434, 250, 36)), (33, (20, 434, 100, 36)), (34, (120, 434, 150, 36)),
        (81, (280, 388, 310, 20)), (20, (280, 408, 310, 70)), (78, (596, 390, 138, 44)), (76, (596, 430, 138, 44)),
        (23, (600, 394, 130, 36)), (25, (600, 434, 130, 36)), (101, (740, 388, 50, 88)), (102, (744, 394, 36, 36)),
        (103, (744, 434, 36, 36))]),
    # the demesne bid: its title and close, the top bidder and bid under their captions 85/87, the time left,
    # the note, the guild's gold and the bid (a button that opens the number pad, with - and + beside) each
    # right of its caption, 竞价 below
    'GuildDemesneBiddingGUI': {
        31: (0, 0, 40, 40), 32: (40, 0, 400, 40), 33: (440, 0, 40, 40), 34: (0, 40, 40, 300), 35: (40, 40, 400, 300),
        36: (440, 40, 40, 300), 37: (0, 340, 40, 40), 38: (40, 340, 400, 40), 39: (440, 340, 40, 40),
        100: (90, 8, 300, 30), 42: (430, 4, 46, 46), 4: (20, 50, 440, 80), 73: (20, 50, 440, 30),
        85: (20, 50, 220, 30), 87: (240, 50, 220, 30), 5: (20, 84, 220, 40), 7: (240, 84, 220, 40),
        55: (20, 84, 220, 40), 27: (240, 84, 220, 40), 11: (20, 50, 440, 2), 12: (20, 82, 440, 2), 13: (20, 128, 440, 2),
        14: (20, 50, 2, 80), 15: (239, 50, 2, 80), 16: (458, 50, 2, 80), 17: (20, 80, 440, 2), 18: (20, 124, 440, 2),
        6: (20, 132, 440, 4), 95: (30, 144, 140, 30), 48: (170, 144, 150, 30), 49: (30, 178, 420, 30),
        21: (30, 220, 100, 30), 1: (130, 220, 200, 30), 3: (334, 222, 26, 26), 8: (130, 220, 196, 30),
        23: (30, 262, 100, 30), 9: (130, 262, 200, 30), 10: (130, 262, 196, 30), 24: (334, 264, 26, 26),
        20: (366, 258, 38, 38), 19: (412, 258, 38, 38), 122: (170, 312, 140, 44),
    },
    # the question and the message box: the nine pieces of the frame, the text, 确定 (5; ShowInfoGUI's 52 alone),
    # 取消 (52) and the close button
    'QuestionGUI': {
        31: (0, 0, 40, 40), 32: (40, 0, 380, 40), 33: (420, 0, 40, 40), 34: (0, 40, 40, 200), 35: (40, 40, 380, 200),
        36: (420, 40, 40, 200), 37: (0, 240, 40, 40), 38: (40, 240, 380, 40), 39: (420, 240, 40, 40),
        22: (30, 46, 400, 150), 5: (70, 210, 140, 44), 52: (250, 210, 140, 44), 9: (412, 6, 42, 42),
    },
    'ShowInfoGUI': {
        31: (0, 0, 40, 40), 32: (40, 0, 380, 40), 33: (420, 0, 40, 40), 34: (0, 40, 40, 200), 35: (40, 40, 380, 200),
        36: (420, 40, 40, 200), 37: (0, 240, 40, 40), 38: (40, 240, 380, 40), 39: (420, 240, 40, 40),
        22: (30, 46, 400, 150), 52: (160, 210, 140, 44), 9: (412, 6, 42, 42),
    },
    # one-click refining: each tick (3; the classes 7, 10; the qualities 15, 18, 20, 22) with its caption right
    # of it, the button over both (SellBuyOneKeyGUI.cs:82-110); the note, 保存配置 and 提炼 below
    'SellBuyOneKeyGUI': {
        31: (0, 0, 40, 40), 32: (40, 0, 400, 40), 33: (440, 0, 40, 40), 34: (0, 40, 40, 280), 35: (40, 40, 400, 280),
        36: (440, 40, 40, 280), 37: (0, 320, 40, 40), 38: (40, 320, 400, 40), 39: (440, 320, 40, 40),
        14: (140, 8, 200, 32), 17: (140, 8, 200, 32), 9: (430, 6, 44, 44), 3: (30, 50, 30, 30), 4: (60, 50, 120, 30),
        7: (30, 90, 30, 30), 8: (60, 90, 140, 30), 10: (240, 90, 30, 30), 11: (270, 90, 140, 30),
        15: (30, 130, 30, 30), 16: (60, 130, 360, 30), 18: (30, 165, 30, 30), 19: (60, 165, 360, 30),
        20: (30, 200, 30, 30), 21: (60, 200, 360, 30), 22: (30, 235, 30, 30), 23: (60, 235, 360, 30),
        12: (20, 272, 440, 30), 13: (20, 272, 440, 30), 52: (70, 308, 140, 44), 5: (270, 308, 140, 44),
    },
    # the team room: the stage, leader and count along the top; the three member rows (frames 22/27/65 and their
    # pieces, role captions 26/62/80), a row's AI tag 97, name 19, level caption 20 and level 21, line 23 stepping
    # to the next row by the distance to 61/50/56/58/59, its 踢出/邀请 63 (row 1) stepping by 81.y - 63.y
    # (TeamGUI.cs:95-121); the buttons right of the rows, 开始副本 below them, the chat button at the bottom left
    'TeamGUI': {
        **{k: (0, 0, 600, 420) for k in (31, 32, 33, 34, 35, 36, 37, 38, 39)}, 9: (550, 6, 44, 44),
        89: (20, 12, 60, 60), 2: (180, 10, 240, 32), 46: (180, 10, 240, 32), 10: (90, 46, 60, 28), 5: (150, 46, 150, 28),
        4: (320, 46, 60, 28), 15: (380, 46, 24, 28), 8: (404, 46, 40, 28), 6: (20, 80, 560, 2),
        **{k: (20, 86, 400, 234) for k in (47, 49, 51, 52, 53, 54, 55, 57)},
        **{k: (24, 88, 392, 72) for k in (22, 7, 11, 12, 13, 14, 16, 17, 18)},
        **{k: (24, 164, 392, 72) for k in (27, 28, 30, 41, 42, 43, 44, 45, 48)},
        **{k: (24, 240, 392, 72) for k in (65, 66, 67, 68, 69, 70, 71, 72, 73)},
        24: (30, 106, 64, 36), 26: (30, 106, 64, 36), 60: (30, 182, 64, 36), 62: (30, 182, 64, 36),
        78: (30, 258, 64, 36), 80: (30, 258, 64, 36), 97: (100, 106, 36, 36), 61: (100, 182, 36, 36),
        19: (142, 92, 160, 30), 50: (142, 168, 160, 30), 23: (142, 124, 160, 2), 59: (142, 200, 160, 2),
        20: (142, 128, 60, 28), 56: (142, 204, 60, 28), 21: (202, 128, 80, 28), 58: (202, 204, 80, 28),
        63: (310, 180, 96, 40), 81: (310, 256, 96, 40),
        85: (436, 88, 148, 52), 86: (436, 88, 148, 52), 83: (440, 92, 140, 44), 91: (440, 144, 140, 44),
        95: (440, 196, 140, 44), 87: (436, 244, 148, 2), 93: (436, 248, 148, 2), 90: (440, 254, 66, 50),
        94: (514, 254, 66, 50), 88: (436, 326, 148, 58), 29: (440, 330, 140, 50), 3: (30, 330, 56, 56),
    },
    # the stage choice: the stages down the left, a row (cloud 16, button 20, mark 17, name 23, stars from 24
    # stepping by 25.x - 24.x) every 22.height (ChooseFubenGUI.cs:302-345), the more-prizes box (132 and its
    # pieces, the prizes from 144 stepping by 146's size, :74-79) over them; the chosen stage's icon, text,
    # 普通/精英 (11/48 with the ticks 70/71 and captions 12/13 on them), each value right of its caption, the
    # prizes from 30 stepping by 153.width under 随机掉落 147, the network delay and the buttons on the right
    'ChooseFubenGUI': {
        **{k: (0, 0, 800, 480) for k in (31, 32, 33, 34, 35, 36, 37, 38, 39)},
        **{k: (10, 46, 400, 428) for k in (47, 49, 51, 52, 53, 54, 55, 57)},
        2: (250, 6, 300, 36), 46: (250, 6, 300, 36), 9: (750, 4, 46, 46),
        22: (20, 52, 380, 62), 16: (20, 52, 380, 58), 20: (20, 52, 380, 58), 17: (20, 52, 380, 58),
        23: (30, 54, 360, 28), 24: (30, 84, 22, 22), 25: (56, 84, 22, 22),
        **{k: (20, 150, 380, 152) for k in (132, 134, 135, 137, 138, 140, 141, 142, 143)},
        144: (30, 160, 60, 60), 146: (30, 160, 72, 72),
        19: (430, 56, 70, 70), 18: (510, 56, 270, 80), 7: (420, 142, 370, 2),
        11: (430, 150, 110, 40), 70: (434, 155, 30, 30), 12: (468, 150, 72, 40),
        48: (560, 150, 110, 40), 71: (564, 155, 30, 30), 13: (598, 150, 72, 40),
        127: (420, 198, 370, 28), 128: (430, 198, 100, 28), 129: (530, 198, 120, 28),
        126: (420, 230, 180, 28), 8: (430, 230, 90, 28), 14: (520, 230, 70, 28),
        125: (610, 230, 180, 28), 15: (620, 230, 90, 28), 124: (710, 230, 70, 28),
        106: (420, 264, 370, 2), 147: (430, 270, 100, 24), 30: (430, 296, 60, 60), 153: (430, 296, 66, 60),
        131: (704, 306, 40, 40), 121: (420, 364, 370, 28), 122: (430, 364, 100, 28), 123: (530, 364, 120, 28),
        6: (420, 400, 370, 2), 109: (420, 412, 86, 44), 107: (512, 412, 86, 44), 95: (604, 412, 86, 44),
        29: (696, 412, 90, 44),
    },
    # moving a facility (FacilityMoveGUI, drawn straight on the homeland's screen with its HUD hidden): a strip
    # along the bottom, clear of the rod's 钓鱼/收杆 (496,92 and 496,156) and of the crops' buttons over the
    # middle: the held turn arrows 3 and 4, the held move arrows 7, 5, 6, 8 (left, forward, back, right),
    # then 保存 9 and 取消 32 (FacilityMoveGUI.cs:256-318)
    'FacilityMoveGUI': {3: (75, 404, 64, 64), 4: (145, 404, 64, 64), 7: (235, 404, 64, 64), 5: (305, 404, 64, 64),
                        6: (375, 404, 64, 64), 8: (445, 404, 64, 64), 9: (535, 414, 90, 44), 32: (635, 414, 90, 44)},
    # the fishpond: on the left its level, farming counts, the next level's need (gold 55 and ingots 60 right of
    # their icons 44, 57/101, the role level right of its caption, the props 61/64/67 with counts 63/66/69),
    # 升级 and 说明; on the right the fry list: four cells from 49 stepping by 51.width, each name 113 on 112
    # below its cell (FishpondGUI.cs:99-114), the page arrows beside, the chosen fry's data (each value right of
    # its caption) and its need (props from 83 and counts from 84 stepping by 86.x - 82.x, 88.x - 84.x), 养殖
    # and 一键养殖; the return 54 in the title strip
    'FishpondGUI': {
        **{k: (0, 0, 800, 480) for k in (15, 24, 26, 27)}, 106: (0, 0, 800, 48), 107: (0, 0, 800, 48),
        **{k: (10, 50, 320, 424) for k in (3, 4, 8, 39, 40, 41, 45, 46)},
        **{k: (340, 50, 450, 424) for k in (16, 17, 18, 19, 20, 21, 22, 23)},
        29: (750, 4, 46, 46), 42: (10, 50, 320, 34), 47: (10, 50, 320, 34), 58: (340, 50, 450, 34), 59: (340, 50, 450, 34),
        53: (20, 90, 300, 28), 130: (30, 90, 80, 28), 87: (110, 90, 80, 28),
        129: (20, 122, 300, 26), 28: (30, 122, 150, 26), 34: (180, 122, 80, 26),
        7: (20, 150, 300, 26), 14: (20, 150, 300, 26), 35: (30, 150, 150, 26), 36: (180, 150, 80, 26),
        32: (20, 184, 300, 2), 30: (20, 190, 300, 28), 31: (20, 190, 300, 28),
        43: (20, 224, 150, 30), 44: (26, 227, 24, 24), 55: (56, 224, 110, 30),
        56: (180, 224, 140, 30), 57: (186, 227, 24, 24), 101: (186, 227, 24, 24), 60: (214, 224, 100, 30),
        2: (20, 258, 300, 30), 25: (30, 258, 110, 30), 103: (140, 258, 60, 30),
        70: (30, 294, 60, 30), 61: (96, 294, 60, 60), 64: (162, 294, 60, 60), 67: (228, 294, 60, 60),
        63: (120, 334, 34, 18), 66: (186, 334, 34, 18), 69: (252, 334, 34, 18), 33: (20, 362, 300, 2),
        75: (30, 372, 130, 44), 163: (180, 372, 130, 44), 54: (346, 52, 44, 30),
        105: (346, 100, 30, 60), 108: (754, 100, 30, 60), 9: (384, 92, 70, 70), 10: (476, 92, 70, 70),
        11: (568, 92, 70, 70), 12: (660, 92, 70, 70), 49: (384, 92, 70, 70), 51: (384, 92, 92, 70),
        112: (384, 164, 70, 20), 113: (384, 164, 70, 20), 48: (344, 190, 442, 2), 71: (340, 190, 450, 214),
        99: (344, 196, 216, 26), 100: (344, 196, 216, 26), 120: (344, 222, 216, 2),
        1: (344, 226, 216, 26), 5: (348, 226, 100, 26), 6: (448, 226, 108, 26),
        13: (344, 256, 216, 26), 109: (348, 256, 100, 26), 110: (448, 256, 108, 26),
        114: (344, 286, 216, 26), 115: (348, 286, 100, 26), 116: (448, 286, 108, 26),
        117: (344, 316, 216, 26), 118: (348, 316, 100, 26), 119: (448, 316, 108, 26),
        104: (344, 346, 216, 26), 111: (348, 346, 100, 26), 122: (448, 346, 82, 26), 126: (532, 347, 24, 24),
        123: (344, 376, 216, 26), 124: (348, 376, 140, 26), 125: (488, 376, 68, 26),
        37: (570, 196, 216, 26), 38: (570, 196, 216, 26), 121: (570, 222, 216, 2),
        74: (570, 226, 216, 26), 77: (574, 227, 24, 24), 78: (600, 226, 180, 26),
        79: (570, 256, 216, 26), 80: (574, 257, 24, 24), 102: (574, 257, 24, 24), 81: (600, 256, 180, 26),
        95: (570, 286, 216, 26), 97: (574, 286, 100, 26), 98: (674, 286, 106, 26),
        96: (570, 316, 216, 26), 93: (574, 316, 60, 26), 94: (634, 316, 146, 26),
        92: (574, 348, 56, 26), 82: (630, 346, 48, 48), 85: (682, 346, 48, 48), 89: (734, 346, 48, 48),
        83: (630, 346, 48, 48), 86: (682, 346, 48, 48), 84: (646, 376, 34, 18), 88: (698, 376, 34, 18),
        52: (344, 404, 442, 2), 72: (460, 414, 130, 44), 127: (610, 414, 150, 44),
    },
    # its current farming (FishCultureGUI, drawn in FishpondGUI's space): the ten ponds (landRects,
    # FishpondGUI.cs:131-140) two rows of five right of the left panel, each number under its pond; the chosen
    # pond's data below (each value right of its caption, the ingot icon 153/80 right of 151), the buttons
    'FishCultureGUI': {
        127: (350, 90, 76, 76), 128: (438, 90, 76, 76), 133: (526, 90, 76, 76), 175: (614, 90, 76, 76),
        137: (702, 90, 76, 76), 134: (350, 186, 76, 76), 135: (438, 186, 76, 76), 136: (526, 186, 76, 76),
        165: (614, 186, 76, 76), 138: (702, 186, 76, 76), 158: (350, 166, 76, 18), 155: (438, 166, 76, 18),
        162: (526, 166, 76, 18), 174: (614, 166, 76, 18), 154: (702, 166, 76, 18), 157: (350, 262, 76, 18),
        160: (438, 262, 76, 18), 161: (526, 262, 76, 18), 173: (614, 262, 76, 18), 159: (702, 262, 76, 18),
        170: (344, 284, 442, 130), 122: (344, 284, 442, 24), 131: (344, 308, 442, 2), 132: (344, 412, 442, 2),
        169: (344, 312, 216, 24), 144: (348, 312, 100, 24), 145: (448, 312, 108, 24),
        167: (344, 338, 216, 24), 168: (348, 338, 100, 24), 146: (448, 338, 108, 24),
        104: (344, 364, 216, 24), 111: (348, 364, 100, 24), 139: (448, 364, 108, 24),
        4: (344, 390, 216, 24), 5: (348, 390, 100, 24), 6: (448, 390, 108, 24),
        156: (570, 312, 216, 24), 172: (574, 312, 100, 24), 171: (674, 312, 108, 24),
        147: (570, 338, 216, 24), 149: (574, 338, 100, 24), 148: (674, 338, 108, 24),
        150: (570, 364, 216, 24), 152: (574, 364, 100, 24), 151: (674, 364, 82, 24), 153: (758, 364, 24, 24),
        80: (758, 364, 24, 24), 1: (570, 390, 216, 24), 2: (574, 390, 100, 24), 3: (674, 390, 108, 24),
        123: (360, 422, 120, 44), 125: (500, 422, 120, 44), 10: (640, 422, 140, 44),
    },
    # the rules (FishCultureDesGUI, in the same space): a box with its lines, the close button 9 in its title
    # strip, where no control of the window lies beneath
    'FishCultureDesGUI': {
        **{k: (200, 50, 500, 330) for k in (17, 111, 112, 113, 114, 115, 39, 117, 118)}, 42: (200, 50, 500, 36),
        43: (200, 50, 440, 36), 9: (654, 52, 40, 32), 44: (210, 88, 480, 2), 45: (210, 372, 480, 2),
        4: (220, 96, 460, 36), 12: (220, 132, 460, 36), 5: (220, 168, 460, 36), 1: (220, 204, 460, 36),
        2: (220, 240, 460, 36), 3: (220, 276, 460, 36), 6: (220, 312, 460, 36),
    },
})

# -- items and companions
SIZES.update({
    'WeaponAttributesGUI': (440, 400), 'GeneralAttrFloatGUI': (240, 210),
    # gem composing stands left of the bag as the LEFT windows do
    'PropsComposeGUI': (425, 480),
    'AliPayGUI': (650, 408), 'UnionPayGUI': (650, 408), 'ShenzhouPayGUI': (650, 408),
})
SIZES.update((n, (610, 430)) for n in ['FirstPayGUI', 'SinglePayGUI', 'AccumulatedPayGUI', 'DailyFirstPayGUI',
    'DailyAccumulatedPayGUI', 'MultiDayPayGUI', 'ConsumedGiftGUI', 'ConsumedRankingGUI', 'RelicDiggerGUI',
    'RechargeRankingGUI', 'MysteryShopGUI', 'RelicDiggerDesGUI'])
PLACE.update({
    # the bag (PackageGUI.cs:103-112, HandlePackageDrag.Init): a 4x4 page of 72 px cells from rect 29,
    # stepping by rect 51's size (cell and gap), the count at rect 42 inside the first cell; the page
    # arrows and number below it, the buttons of each tab (27/32/34/55, 47/43/50) in the bottom row
    'PackageGUI': {3: (0, 0, 375, 50), 4: (10, 5, 215, 40), 8: (230, 5, 90, 40), 28: (15, 6, 200, 38),
                   54: (15, 6, 100, 38), 100: (15, 6, 100, 38), 7: (330, 5, 40, 40),
                   39: (24, 52, 326, 318), 40: (24, 52, 326, 2), 41: (24, 368, 326, 2), 45: (24, 52, 2, 318),
                   46: (348, 52, 2, 318), 29: (34, 60, 72, 72), 42: (70, 110, 34, 20), 51: (34, 60, 78, 78),
                   1: (120, 374, 36, 32), 35: (160, 374, 56, 32), 49: (220, 374, 36, 32), 30: (0, 412, 375, 68),
                   27: (12, 424, 80, 40), 32: (102, 424, 80, 40), 34: (192, 424, 80, 40), 55: (282, 424, 80, 40),
                   47: (102, 424, 80, 40), 43: (192, 424, 80, 40), 50: (282, 424, 80, 40)},
    # the item's name; the menu beside the panel starts at its y (PropsInfoGUI.cs:114-115) and holds
    # up to 10 entries of 42 px, which end above the bottom from y 42
    'PropsInfoGUI': {26: (10, 40, 320, 30)},
    # ten attribute rows, current and next, from rects 101-106 stepping by rect 1's height
    # (WeaponAttributesGUI.cs:139-150), in a window smaller than the screen: a click outside closes it
    'WeaponAttributesGUI': {2: (0, 0, 440, 400), 89: (0, 0, 440, 400), 55: (120, 6, 200, 34), 56: (120, 8, 200, 30),
                            107: (20, 48, 190, 24), 108: (230, 48, 190, 24), 52: (20, 74, 190, 2), 53: (230, 74, 190, 2),
                            54: (219, 48, 2, 336), 1: (0, 0, 440, 30), 101: (20, 80, 80, 28), 102: (100, 80, 110, 28),
                            103: (100, 80, 106, 28), 104: (230, 80, 80, 28), 105: (310, 80, 110, 28), 106: (310, 80, 106, 28)},
    # the materials, five a row stepping by rect 64's size inside the group rect 77, each with its
    # icon 63, count 78, name 4 on 126 and the buttons 喂养 50 and 全部喂养 5 inside its own cell
    # (WeaponStarGUI.cs:166-210); the stars centred on rect 81 (:146), the exp bar 1/2/19
    'WeaponStarGUI': {100: (300, 8, 200, 30), 42: (750, 5, 40, 40), 76: (0, 44, 30, 30), 81: (385, 44, 30, 30),
                      2: (200, 84, 400, 24), 1: (200, 84, 400, 24), 19: (200, 84, 400, 24), 77: (20, 120, 760, 350),
                      64: (0, 0, 152, 115), 63: (26, 125, 64, 64), 78: (56, 169, 34, 20), 126: (96, 125, 72, 24),
                      4: (96, 125, 72, 24), 50: (26, 195, 68, 34), 5: (98, 195, 68, 34)},
    # the mall: six goods, three a row from the first cell's rects stepping by rect 4's size
    # (StoreBusinessGUI.cs:241-259), right of the type toggles, which step down by rect 8's height
    # from rect 9 (:264-269); the area tabs along the top, 背包/充值 below the toggles, the pages under the goods
    'StoreBusinessGUI': {11: (10, 8, 110, 40), 2: (125, 8, 110, 40), 12: (240, 8, 110, 40), 13: (750, 5, 40, 40),
                         38: (500, 12, 26, 26), 37: (496, 10, 110, 30), 39: (526, 10, 76, 30), 5: (614, 12, 26, 26),
                         18: (610, 10, 110, 30), 6: (614, 12, 26, 26), 17: (640, 10, 76, 30),
                         8: (0, 0, 140, 48), 9: (10, 60, 140, 44), 28: (110, 66, 32, 32), 16: (10, 320, 140, 44),
                         19: (10, 320, 140, 44), 35: (10, 370, 140, 44), 7: (10, 370, 140, 44), 36: (10, 370, 140, 44),
                         4: (0, 0, 210, 190), 48: (162, 58, 206, 186), 44: (170, 66, 64, 64), 3: (170, 66, 24, 24),
                         42: (210, 106, 24, 24), 90: (240, 66, 120, 24), 92: (240, 90, 120, 22), 46: (240, 114, 20, 20),
                         102: (262, 114, 98, 20), 59: (240, 136, 20, 20), 103: (262, 136, 98, 20), 97: (170, 160, 95, 22),
                         98: (270, 160, 95, 22), 88: (170, 190, 92, 40), 27: (268, 190, 92, 40),
                         61: (420, 438, 160, 36), 55: (430, 440, 36, 32), 57: (470, 440, 60, 32), 56: (534, 440, 36, 32)},
    # the pay activities: the chosen activity's panel is drawn in the group rect 72 (PayActivityMainGUI.cs:524),
    # the activity list (buttons at rect 42's x, half of rect 105's height down, stepping by rect 26's
    # height inside the group rect 25, :350-357, :470) and 我要充值/VIP特权 beside it, so no control of the
    # window lies over the panel's; each hosted panel is the size of rect 72
    'PayActivityMainGUI': {72: (0, 50, 610, 430), 100: (300, 6, 200, 40), 28: (750, 5, 40, 40),
                           25: (620, 56, 170, 348), 26: (0, 0, 170, 66), 42: (625, 0, 160, 48),
                           105: (620, 80, 170, 64), 65: (765, 56, 22, 22),
                           24: (620, 412, 82, 56), 44: (622, 425, 30, 30), 41: (706, 412, 82, 56), 48: (708, 425, 30, 30)},
    # the mystery shop in that panel: the shown goods stepping by rect 18's width inside the group
    # rect 17, the goods for sale three a row stepping by rect 20's size inside the group rect 19, each
    # cell's rects at their offset from rect 19 (MysteryShopGUI.cs:67-109); 刷新 below them; the rules
    # (rects 120, 32-39) inside their panel rect 40
    'MysteryShopGUI': {126: (0, 0, 610, 430), 2: (0, 0, 610, 44), 95: (10, 4, 80, 36), 1: (96, 4, 80, 36),
                       5: (190, 10, 100, 24), 6: (300, 10, 100, 24), 7: (410, 10, 100, 24),
                       12: (10, 44, 590, 90), 13: (10, 44, 590, 90), 14: (10, 44, 590, 90), 36: (10, 44, 590, 22),
                       17: (10, 68, 590, 64), 18: (14, 70, 70, 60), 8: (0, 0, 60, 60),
                       19: (10, 140, 590, 240), 20: (0, 0, 196, 110), 48: (12, 142, 192, 106), 21: (20, 150, 56, 56),
                       28: (80, 150, 118, 22), 22: (80, 174, 40, 20), 24: (120, 174, 60, 20), 4: (80, 196, 118, 20),
                       27: (80, 216, 100, 30), 25: (10, 388, 300, 36), 108: (320, 388, 90, 36),
                       40: (100, 60, 410, 300), 29: (100, 60, 410, 300), 30: (100, 60, 410, 300), 111: (100, 60, 410, 300),
                       112: (100, 60, 410, 300), 113: (100, 60, 410, 300), 114: (100, 60, 410, 300), 115: (100, 60, 410, 300),
                       117: (100, 60, 410, 300), 118: (100, 60, 410, 300), 39: (110, 66, 390, 26), 120: (110, 96, 390, 26),
                       32: (110, 124, 390, 26), 33: (110, 152, 390, 26), 34: (110, 180, 390, 26), 38: (110, 208, 390, 26),
                       35: (110, 236, 390, 26), 37: (110, 264, 390, 26)},
    # the treasure dig in that panel: the prize pool eight a row inside the group rect 40, each cell's
    # rects (5, 64, 62) at their offset from rect 41 stepping by rect 43's width and rect 41's height
    # (RelicDiggerGUI.cs:646-690), the empty pool's frames, the counts and dig buttons below it, then
    # the two logs in their groups (32, 33)
    'RelicDiggerGUI': {126: (0, 0, 610, 430), 1: (0, 0, 610, 36), 40: (10, 10, 590, 180), 41: (10, 10, 72, 90),
                      43: (0, 0, 72, 90), 5: (16, 14, 60, 60), 64: (14, 76, 64, 18), 62: (16, 14, 24, 24),
                      52: (16, 14, 56, 56), 2: (88, 14, 56, 56), 3: (160, 14, 56, 56), 6: (304, 14, 56, 56),
                      7: (376, 14, 56, 56), 8: (448, 14, 56, 56), 10: (520, 14, 56, 56), 11: (16, 74, 56, 56),
                      12: (88, 74, 56, 56), 13: (160, 74, 56, 56), 15: (232, 74, 56, 56), 46: (304, 74, 56, 56),
                      47: (376, 74, 56, 56), 48: (448, 74, 56, 56), 49: (520, 74, 56, 56), 50: (16, 134, 56, 56),
                      51: (88, 134, 56, 56), 53: (160, 134, 56, 56), 54: (232, 134, 56, 56), 55: (304, 134, 56, 56),
                      56: (376, 134, 56, 56), 57: (448, 134, 56, 56), 58: (520, 134, 56, 56),
                      22: (10, 196, 90, 26), 9: (100, 196, 50, 26), 44: (160, 196, 110, 26), 45: (270, 196, 50, 26),
                      29: (330, 196, 80, 26), 42: (410, 196, 120, 26), 59: (540, 192, 60, 32), 16: (10, 228, 110, 40),
                      26: (124, 234, 40, 28), 23: (164, 236, 24, 24), 18: (200, 228, 110, 40), 25: (314, 234, 40, 28),
                      24: (354, 236, 24, 24), 4: (400, 232, 120, 32), 28: (400, 232, 120, 32), 20: (530, 228, 70, 40),
                      38: (10, 276, 290, 24), 39: (310, 276, 290, 24), 34: (10, 298, 290, 2), 35: (310, 298, 290, 2),
                      36: (10, 420, 290, 2), 37: (310, 420, 290, 2), 30: (10, 300, 290, 120), 31: (310, 300, 290, 120),
                      32: (10, 300, 290, 120), 33: (310, 300, 290, 120)},
    # the NPC shop: nine goods, three a row from the first cell's rects stepping by rect 72's size
    # (NPCBusinessGUI.cs:173-191), right of the money column and 背包/充值; tabs and the close button
    # along the top, the pages under the goods (rects by BusinessEnum)
    'NPCBusinessGUI': {129: (0, 0, 800, 52), 130: (10, 8, 300, 40), 104: (750, 5, 40, 40),
                       126: (10, 60, 170, 30), 127: (14, 62, 26, 26), 128: (44, 60, 130, 30),
                       108: (10, 96, 170, 30), 109: (14, 98, 26, 26), 110: (44, 96, 130, 30),
                       131: (10, 132, 170, 30), 132: (14, 134, 26, 26), 133: (44, 132, 130, 30),
                       105: (10, 168, 170, 30), 106: (14, 170, 26, 26), 107: (44, 168, 130, 30),
                       111: (10, 204, 170, 30), 112: (14, 206, 26, 26), 113: (44, 204, 130, 30),
                       124: (10, 240, 170, 30), 123: (14, 242, 26, 26), 125: (44, 240, 130, 30),
                       114: (10, 276, 170, 30), 116: (10, 320, 170, 44), 115: (10, 320, 170, 44),
                       122: (10, 372, 170, 44), 121: (10, 372, 170, 44),
                       117: (400, 440, 200, 36), 119: (420, 442, 36, 32), 118: (460, 442, 80, 32), 120: (544, 442, 36, 32),
                       72: (0, 0, 200, 128), 67: (192, 58, 196, 124), 69: (200, 64, 64, 64), 42: (200, 64, 24, 24),
                       90: (270, 64, 112, 24), 92: (270, 88, 112, 22), 70: (270, 112, 20, 20), 9: (270, 112, 20, 20),
                       102: (292, 112, 90, 20), 71: (270, 134, 20, 20), 103: (292, 134, 90, 20), 88: (200, 136, 66, 40)},
    # the auction: three tabs in the grid rect 84, the filters and the name search, then five rows from
    # the first row's rects stepping by rect 30's height (AuctionMainGUI.cs:253-267), the pages,
    # 背包 and the ingots below them
    'AuctionMainGUI': {84: (10, 8, 330, 40), 9: (750, 5, 40, 40),
                       8: (10, 56, 56, 30), 11: (66, 56, 100, 30), 5: (66, 56, 100, 30), 13: (172, 56, 56, 30),
                       10: (228, 56, 100, 30), 12: (228, 56, 100, 30), 21: (334, 56, 56, 30), 15: (390, 56, 90, 30),
                       17: (390, 56, 90, 30), 26: (486, 56, 56, 30), 22: (542, 56, 90, 30), 25: (542, 56, 90, 30),
                       29: (10, 92, 56, 30), 27: (66, 92, 200, 30), 28: (66, 92, 200, 30), 50: (280, 91, 80, 32),
                       82: (370, 91, 80, 32), 75: (10, 130, 300, 26), 54: (310, 130, 2, 26), 85: (312, 130, 80, 26),
                       55: (392, 130, 2, 26), 87: (394, 130, 140, 26), 56: (534, 130, 2, 26), 57: (536, 130, 130, 26),
                       30: (0, 0, 780, 56), 58: (14, 160, 50, 50), 66: (34, 190, 30, 20), 14: (70, 160, 240, 24),
                       19: (70, 186, 118, 22), 65: (190, 186, 120, 22), 23: (312, 160, 80, 50), 59: (400, 175, 20, 20),
                       60: (422, 160, 110, 50), 61: (536, 160, 130, 50), 18: (680, 166, 90, 38), 32: (10, 212, 780, 2),
                       97: (10, 440, 780, 2), 16: (10, 442, 120, 36), 46: (10, 442, 120, 36), 62: (300, 444, 36, 32),
                       64: (340, 444, 80, 32), 63: (424, 444, 36, 32), 48: (590, 444, 160, 32), 49: (590, 444, 160, 32),
                       52: (600, 447, 26, 26), 53: (630, 444, 110, 32)},
    # its 我要寄售 tab: the sale slot, buyer, price and 寄售 on the left, the bag's 4x4 page from rect 29
    # stepping by rect 51's size (AuctionMainGUI.cs:270-277, HandlePackageDrag.Init) on the right, 整理 below it
    'PutOnTheShelfGUI': {58: (20, 60, 72, 72), 66: (56, 110, 34, 20), 14: (100, 60, 280, 26), 19: (100, 88, 90, 24),
                         28: (190, 88, 80, 24), 67: (20, 144, 100, 36), 69: (130, 144, 250, 36), 70: (130, 144, 250, 36),
                         47: (20, 190, 100, 32), 48: (130, 190, 150, 32), 49: (130, 190, 150, 32), 59: (286, 193, 26, 26),
                         61: (20, 232, 100, 36), 46: (10, 274, 380, 2), 50: (10, 470, 380, 2), 52: (20, 280, 360, 24),
                         53: (20, 306, 360, 24), 54: (20, 332, 360, 24), 55: (20, 358, 360, 24), 56: (20, 384, 360, 24),
                         57: (20, 410, 360, 24), 60: (20, 436, 360, 24), 29: (414, 60, 72, 72), 27: (450, 110, 34, 20),
                         51: (414, 60, 78, 78), 62: (500, 374, 36, 32), 64: (540, 374, 56, 32), 63: (600, 374, 36, 32),
                         97: (400, 412, 390, 2), 32: (528, 424, 80, 40)},
    # the generals: the carried generals four a row from the first slot's rects stepping by rect 70's
    # size (GeneralSystemGUI.cs:168-192) on the left, the general bag's 3x4 page from rect 151 stepping
    # by rect 153's size with its level under each cell at rect 5 (:194-203) on the right
    'GeneralSystemGUI': {2: (280, 4, 240, 40), 100: (300, 6, 200, 36), 9: (750, 5, 40, 40), 22: (0, 46, 800, 2),
                         31: (8, 50, 384, 424), 13: (408, 50, 384, 424), 70: (0, 0, 92, 150),
                         71: (16, 56, 88, 120), 60: (16, 56, 88, 120), 72: (18, 58, 24, 24), 84: (44, 100, 32, 32),
                         82: (16, 152, 88, 24), 92: (18, 134, 12, 12), 94: (30, 134, 12, 12), 95: (42, 134, 12, 12),
                         96: (54, 134, 12, 12), 97: (66, 134, 12, 12), 98: (78, 134, 12, 12), 99: (90, 134, 12, 12),
                         45: (16, 372, 86, 36), 85: (108, 372, 86, 36), 87: (200, 372, 86, 36), 26: (292, 372, 86, 36),
                         151: (420, 56, 80, 80), 152: (466, 112, 32, 22), 5: (420, 136, 80, 20), 153: (420, 56, 92, 104),
                         59: (500, 360, 36, 32), 109: (540, 360, 70, 32), 58: (614, 360, 36, 32),
                         32: (470, 420, 90, 40), 28: (580, 420, 110, 40),
                         88: (100, 180, 600, 100), 89: (100, 190, 600, 36), 90: (100, 232, 600, 36)},
    # a general's card beside its slot or bag cell (GeneralSystemGUI.cs:836-852 place it by its size)
    'GeneralAttrFloatGUI': {31: (0, 0, 240, 210), 32: (0, 0, 240, 210), 33: (0, 0, 240, 210), 34: (0, 0, 240, 210),
                            35: (0, 0, 240, 210), 36: (0, 0, 240, 210), 37: (0, 0, 240, 210), 38: (0, 0, 240, 210),
                            39: (0, 0, 240, 210), 92: (10, 34, 16, 16), 94: (28, 34, 16, 16), 95: (46, 34, 16, 16),
                            96: (64, 34, 16, 16), 97: (82, 34, 16, 16), 98: (100, 34, 16, 16),
                            99: (118, 34, 16, 16), 1: (10, 6, 220, 26), 2: (10, 56, 100, 24),
                            5: (110, 56, 120, 24), 3: (10, 82, 100, 24), 6: (110, 82, 120, 24),
                            4: (10, 108, 220, 40), 8: (20, 160, 90, 36), 7: (130, 160, 90, 36)},
    # the skill window (技能装配, GeneralSkillGUI.cs:140-250): the main slot 36 (card picture 28) and the two
    # holes 6, 5 inside the frame 4 on the left, each with its caption (56, 57, 58) inside it, 装配 below;
    # on the right the 武将卡/技能书 tabs and 整理, the bag's 4x4 page from rect 75 stepping by rect 74's
    # size (HandlePackageDrag.Init), its count at 77, the page arrows, the gold and ingots
    'GeneralSkillGUI': {50: (0, 0, 800, 480), 2: (280, 4, 240, 40), 66: (300, 6, 200, 36), 7: (750, 5, 40, 40),
                        67: (10, 5, 40, 40), 54: (0, 46, 800, 2), 47: (8, 50, 384, 424), 48: (408, 50, 384, 424),
                        4: (20, 60, 360, 330), 36: (140, 76, 120, 120), 28: (150, 86, 100, 100),
                        56: (140, 168, 120, 26), 6: (60, 230, 100, 100), 57: (60, 302, 100, 26),
                        5: (240, 230, 100, 100), 58: (240, 302, 100, 26), 164: (120, 404, 160, 56),
                        165: (130, 410, 140, 44), 45: (408, 50, 384, 50), 43: (420, 56, 110, 40),
                        46: (420, 56, 110, 40), 44: (420, 56, 110, 40), 51: (540, 56, 110, 40), 53: (540, 56, 110, 40),
                        52: (540, 56, 110, 40), 8: (660, 54, 124, 44), 25: (667, 56, 110, 40),
                        75: (436, 104, 72, 72), 74: (436, 104, 84, 76), 77: (472, 154, 34, 20),
                        35: (520, 410, 36, 32), 39: (560, 410, 70, 32), 49: (634, 410, 36, 32),
                        27: (420, 446, 170, 28), 31: (422, 448, 24, 24), 18: (448, 446, 138, 28),
                        26: (604, 446, 170, 28), 32: (606, 448, 24, 24), 34: (632, 446, 138, 28)},
    # recommending generals: two rows of six NPCs from the first NPC's rects stepping by rect 70's size, the
    # second row's 召唤 at rect 108 (RecommendGUI.cs:151-195), the props nine a row from rects 30/50
    # stepping by rect 53's size (:210-220), the buttons with their icons (76-79, 93) in the bottom row
    'RecommendGUI': {2: (280, 4, 240, 40), 100: (300, 6, 200, 36), 186: (700, 5, 40, 40), 9: (750, 5, 40, 40),
                     59: (10, 8, 130, 30), 60: (12, 10, 26, 26), 66: (40, 8, 96, 30), 58: (150, 8, 130, 30),
                     63: (152, 10, 26, 26), 64: (180, 8, 96, 30), 88: (520, 8, 130, 30), 89: (522, 10, 26, 26),
                     90: (550, 8, 96, 30), 55: (20, 50, 760, 98), 80: (20, 150, 760, 98), 81: (20, 50, 760, 98),
                     82: (20, 150, 760, 98), 83: (20, 150, 760, 98), 70: (0, 0, 126, 100), 51: (40, 52, 72, 72),
                     54: (96, 52, 22, 22), 61: (40, 126, 18, 18), 62: (60, 124, 56, 22), 95: (26, 84, 10, 28),
                     108: (36, 84, 80, 28), 94: (116, 84, 10, 28), 4: (10, 252, 780, 168), 30: (26, 256, 60, 60),
                     50: (22, 316, 68, 18), 53: (0, 0, 84, 80), 67: (20, 428, 130, 44), 76: (22, 432, 36, 36),
                     69: (160, 428, 130, 44), 78: (162, 432, 36, 36), 72: (300, 428, 130, 44), 77: (302, 432, 36, 36),
                     91: (440, 428, 130, 44), 93: (442, 432, 36, 36), 46: (630, 424, 156, 52), 74: (640, 428, 140, 44),
                     79: (642, 432, 36, 36)},
    # the pet window's tabs and close button in a strip along the top, above the pet list and panels
    'PetTagGUI': {84: (400, 2, 340, 26), 9: (764, 2, 26, 26)},
    # below it: the pet list (rows from rect 1 stepping by its height inside the group rect 84,
    # PetGUI.cs:388-430), the shown pet, exp, stars (138 stepping by 139's x) and its buttons on the
    # left; the attribute tab's name, level and eight attribute rows with their + buttons on the right
    'PetAttributeGUI': {122: (10, 36, 90, 26), 123: (100, 36, 60, 26), 121: (10, 36, 240, 26),
                        84: (10, 64, 240, 200), 1: (10, 64, 240, 40), 82: (10, 64, 200, 38), 108: (10, 64, 240, 38),
                        114: (10, 64, 38, 38), 109: (50, 64, 150, 38), 78: (212, 66, 34, 34),
                        96: (10, 268, 240, 100), 99: (10, 268, 30, 30), 100: (40, 268, 30, 30),
                        138: (20, 372, 18, 18), 139: (40, 372, 18, 18), 146: (170, 370, 40, 22),
                        147: (210, 370, 40, 22), 55: (10, 396, 240, 18), 57: (10, 396, 240, 18),
                        58: (10, 396, 240, 18), 132: (10, 418, 76, 28), 134: (92, 418, 76, 28),
                        101: (174, 418, 76, 28), 127: (10, 450, 80, 26), 128: (90, 450, 26, 26),
                        129: (90, 450, 26, 26), 130: (130, 448, 120, 30), 59: (270, 40, 60, 30),
                        60: (330, 40, 150, 30), 45: (486, 40, 70, 30), 86: (562, 40, 70, 30), 14: (638, 40, 70, 30),
                        61: (270, 76, 60, 28), 20: (330, 76, 60, 28), 62: (400, 76, 60, 28), 73: (460, 76, 60, 28),
                        77: (522, 76, 28, 28), 11: (270, 110, 60, 30), 18: (330, 110, 70, 30),
                        19: (410, 110, 90, 30), 21: (500, 110, 60, 30), 79: (566, 111, 28, 28),
                        22: (270, 146, 60, 30), 25: (330, 146, 70, 30), 26: (410, 146, 90, 30),
                        27: (500, 146, 60, 30), 81: (566, 147, 28, 28), 23: (270, 182, 60, 30),
                        24: (330, 182, 70, 30), 28: (410, 182, 90, 30), 42: (500, 182, 60, 30),
                        83: (566, 183, 28, 28), 43: (270, 218, 60, 30), 44: (330, 218, 70, 30),
                        47: (410, 218, 90, 30), 52: (500, 218, 60, 30), 85: (566, 219, 28, 28),
                        53: (270, 254, 60, 30), 54: (330, 254, 70, 30), 56: (410, 254, 90, 30),
                        63: (500, 254, 60, 30), 87: (566, 255, 28, 28), 64: (270, 290, 60, 30),
                        65: (330, 290, 70, 30), 66: (410, 290, 90, 30), 67: (500, 290, 60, 30),
                        89: (566, 291, 28, 28), 68: (270, 326, 60, 30), 69: (330, 326, 70, 30),
                        70: (410, 326, 90, 30), 71: (500, 326, 60, 30), 91: (566, 327, 28, 28),
                        72: (270, 362, 60, 30), 74: (330, 362, 70, 30), 75: (410, 362, 90, 30),
                        76: (500, 362, 60, 30), 93: (566, 363, 28, 28), 117: (270, 404, 60, 30),
                        118: (330, 404, 60, 30), 119: (400, 402, 80, 34), 136: (490, 402, 80, 34),
                        145: (600, 110, 180, 120), 148: (600, 110, 180, 120)},
    # the skill tab (PetGUI.cs:842-1025) in the panel right of the pet list: 主动技能 over the two inborn slots
    # from rect 11 and the two universal ones from rect 59, each stepping by rect 2's/63's width with its name
    # 10/73 below (PetGUI.cs:169-175), each box's 洗炼 (45, 76) beside its stone and count (62/56, 81/79);
    # 被动技能 over the four passive slots from rect 13 (names 41); 技能库 69 at the bottom
    'PetSkillGUI': {3: (270, 36, 520, 28), 60: (270, 36, 520, 28), 4: (270, 64, 255, 2), 5: (535, 64, 255, 2),
                    55: (270, 70, 255, 200), 66: (270, 70, 255, 24), 65: (535, 70, 255, 200), 83: (535, 70, 255, 24),
                    11: (290, 98, 80, 80), 2: (0, 0, 110, 110), 10: (280, 180, 100, 24), 40: (280, 180, 100, 24),
                    59: (555, 98, 80, 80), 63: (0, 0, 110, 110), 73: (545, 180, 100, 24), 72: (545, 180, 100, 24),
                    24: (275, 210, 120, 52), 62: (275, 212, 120, 24), 56: (275, 236, 120, 24), 45: (410, 216, 100, 40),
                    82: (540, 210, 120, 52), 81: (540, 212, 120, 24), 79: (540, 236, 120, 24), 76: (675, 216, 100, 40),
                    6: (270, 276, 520, 28), 7: (270, 276, 520, 28), 8: (270, 304, 255, 2), 9: (535, 304, 255, 2),
                    78: (270, 308, 520, 120), 13: (300, 318, 80, 80), 41: (290, 400, 100, 24), 30: (290, 400, 100, 24),
                    80: (270, 432, 520, 44), 69: (645, 434, 130, 40)},
    # inheriting: the giving pet (slot 2, its arrow 82) on the left and the receiving one (slot 9, arrow
    # 83) on the right, each list dropping below its slot inside its group (rects 45/64), the rows at
    # rect 38/62 less the group's first row 43/63, stepping by its height (PetInheritGUI.cs:367-393,
    # :407-431); stars from 138/15 stepping by the next one's x (:89-95); the choice and 传承 below
    'PetInheritGUI': {46: (280, 4, 240, 40), 40: (300, 6, 200, 36), 71: (750, 5, 40, 40),
                      121: (40, 60, 200, 36), 2: (40, 60, 200, 36), 82: (244, 60, 36, 36), 146: (40, 100, 60, 24),
                      147: (100, 100, 60, 24), 138: (170, 102, 18, 18), 139: (190, 102, 18, 18), 140: (210, 102, 18, 18),
                      141: (230, 102, 18, 18), 142: (250, 102, 18, 18), 143: (270, 102, 18, 18), 144: (290, 102, 18, 18),
                      100: (40, 130, 30, 30), 3: (40, 130, 240, 200), 55: (40, 336, 240, 20), 58: (40, 336, 240, 20),
                      45: (40, 96, 240, 220), 43: (40, 96, 240, 36), 38: (40, 96, 240, 36),
                      9: (440, 60, 200, 36), 83: (644, 60, 36, 36), 13: (440, 100, 60, 24), 14: (500, 100, 60, 24),
                      41: (560, 100, 60, 24), 15: (620, 102, 18, 18), 16: (640, 102, 18, 18), 17: (660, 102, 18, 18),
                      18: (680, 102, 18, 18), 19: (700, 102, 18, 18), 20: (720, 102, 18, 18), 21: (740, 102, 18, 18),
                      12: (440, 130, 30, 30), 10: (440, 130, 240, 200), 5: (440, 336, 240, 20), 6: (440, 336, 240, 20),
                      7: (440, 336, 240, 20), 64: (440, 96, 240, 220), 63: (440, 96, 240, 36), 62: (440, 96, 240, 36),
                      22: (300, 180, 120, 60), 31: (40, 364, 60, 20), 60: (40, 384, 360, 20), 47: (40, 404, 360, 20),
                      32: (40, 424, 360, 20), 97: (440, 366, 30, 30), 98: (440, 366, 30, 30), 39: (470, 366, 90, 30),
                      35: (580, 366, 30, 30), 101: (580, 366, 30, 30), 103: (610, 366, 90, 30), 36: (440, 410, 160, 36),
                      37: (444, 414, 28, 28), 42: (476, 410, 120, 36), 56: (620, 410, 110, 44)},
    # paying: the title and 返回 along the top, the pay tabs (grid rect 10) down the left, and each tab's
    # layout (AliPayGUI, UnionPayGUI, ShenzhouPayGUI) the size of the panel right of them, which
    # PayGUI.cs:240-242 places at (150, 72)
    'PayGUI': {1: (0, 0, 800, 480), 28: (300, 10, 200, 50), 2: (10, 12, 100, 48), 4: (150, 72, 650, 408),
               5: (0, 72, 150, 408), 10: (0, 80, 150, 180)},
    'AliPayGUI': {5: (0, 0, 650, 408), 10: (0, 0, 650, 2), 77: (20, 230, 120, 50), 13: (20, 20, 150, 36),
                  14: (170, 20, 200, 36), 15: (370, 20, 40, 36), 16: (20, 70, 150, 36), 17: (170, 70, 300, 36),
                  18: (20, 120, 150, 36), 19: (170, 120, 300, 36), 20: (20, 180, 600, 30), 49: (200, 300, 250, 56)},
    'UnionPayGUI': {5: (0, 0, 650, 408), 10: (0, 0, 650, 2), 77: (480, 20, 120, 50), 13: (20, 20, 150, 36),
                    14: (170, 20, 200, 36), 15: (370, 20, 40, 36), 16: (20, 64, 150, 36), 17: (170, 64, 300, 36),
                    18: (20, 108, 150, 36), 19: (170, 108, 300, 36), 20: (20, 156, 610, 30),
                    21: (20, 196, 144, 44), 22: (24, 202, 32, 32), 23: (60, 196, 100, 44),
                    24: (170, 196, 144, 44), 25: (174, 202, 32, 32), 26: (210, 196, 100, 44),
                    27: (320, 196, 144, 44), 29: (324, 202, 32, 32), 30: (360, 196, 100, 44),
                    31: (470, 196, 144, 44), 32: (474, 202, 32, 32), 33: (510, 196, 100, 44),
                    34: (20, 246, 144, 44), 35: (24, 252, 32, 32), 36: (60, 246, 100, 44),
                    37: (170, 246, 144, 44), 38: (174, 252, 32, 32), 39: (210, 246, 100, 44),
                    40: (320, 246, 144, 44), 41: (324, 252, 32, 32), 42: (360, 246, 100, 44),
                    43: (470, 246, 144, 44), 44: (474, 252, 32, 32), 45: (510, 246, 100, 44),
                    46: (20, 300, 610, 30), 49: (200, 340, 250, 56)},
    'ShenzhouPayGUI': {5: (0, 0, 650, 408), 10: (0, 0, 650, 2), 16: (20, 20, 150, 36), 17: (170, 20, 300, 36),
                       18: (20, 64, 150, 36), 19: (170, 64, 300, 36), 20: (20, 108, 600, 30), 2: (20, 150, 150, 36),
                       1: (170, 150, 200, 36), 3: (170, 150, 200, 36), 4: (374, 150, 36, 36), 6: (20, 196, 150, 36),
                       7: (170, 196, 300, 36), 8: (170, 196, 300, 36), 9: (20, 242, 150, 36), 13: (170, 242, 300, 36),
                       14: (20, 288, 610, 30), 49: (200, 330, 250, 56)},
    # VIP rewards in the reward window's panel (RewardMainGUI's rects[12], below its tabs): the levels three a
    # row inside the scroll area rect 2, each cell's rects at their offset from rect 2 stepping by rect 153's
    # size (RewardVIPGUI.cs:60-72), the button beside the icon
    'RewardVIPGUI': {2: (10, 10, 780, 410), 153: (0, 0, 260, 140), 11: (14, 14, 252, 28), 18: (20, 14, 240, 28),
                     30: (14, 46, 252, 100), 151: (24, 54, 80, 80), 95: (130, 74, 110, 40)},
    # the wing handbook: 16 icons a page, four a row from rect 52 stepping by rect 51's size, each with its
    # frame (9 ... 50 in drawing order) and its name on 54/55 below it (WingIllustratedGUI.cs:159-181); the
    # page arrows below them; the chosen wing's model 48, speed, source and description on the right
    'WingIllustratedGUI': dict([(k, (30 + i % 4 * 90, 62 + i // 4 * 94, 72, 72)) for i, k in
                                enumerate([9, 10, 11, 12, 13, 7, 27, 28, 35, 36, 37, 38, 43, 44, 49, 50])] + [
        (15, (0, 0, 800, 480)), (14, (10, 50, 390, 420)), (24, (410, 50, 380, 420)), (62, (0, 0, 800, 46)),
        (133, (0, 46, 800, 2)), (3, (10, 50, 8, 8)), (4, (18, 50, 374, 8)), (8, (392, 50, 8, 8)), (39, (10, 58, 8, 404)),
        (40, (392, 58, 8, 404)), (41, (18, 462, 374, 8)), (45, (10, 462, 8, 8)), (46, (392, 462, 8, 8)),
        (16, (410, 50, 8, 8)), (17, (418, 50, 364, 8)), (18, (782, 50, 8, 8)), (19, (410, 58, 8, 404)),
        (20, (782, 58, 8, 404)), (21, (418, 462, 364, 8)), (22, (410, 462, 8, 8)), (23, (782, 462, 8, 8)),
        (42, (280, 4, 240, 40)), (47, (300, 6, 200, 36)), (29, (750, 5, 40, 40)),
        (52, (30, 62, 72, 72)), (51, (0, 0, 90, 94)), (54, (30, 134, 72, 20)), (55, (30, 134, 72, 20)),
        (56, (130, 424, 36, 32)), (57, (170, 424, 60, 32)), (58, (234, 424, 36, 32)),
        (32, (500, 56, 200, 30)), (33, (500, 56, 200, 30)), (48, (430, 90, 340, 180)),
        (5, (430, 276, 340, 28)), (2, (434, 276, 110, 28)), (1, (544, 276, 220, 28)),
        (6, (430, 308, 340, 28)), (31, (434, 308, 110, 28)), (30, (544, 308, 220, 28)),
        (59, (430, 340, 340, 60)), (61, (434, 340, 110, 28)), (60, (544, 340, 220, 60)), (34, (530, 410, 140, 44))]),
    # the spirits (SpiritGUI draws the three layouts in its one 800x480 window): its own rects the gold and
    # blessing (each caption left of its value), the 强化/修炼 tabs (toolbar 84) and close 9 along the top;
    # SpiritXiulianGUI's ring on the left: the eight slots clockwise from the top, centred on the x, y of 52,
    # 72, 92, 76, 56, 86, 89, 63 (SpiritGUI.cs:107-160), each a square of rect 51's width (frame), 69's (spirit
    # and its button) or 101's (lock and its button), its name (16, 30, 41, 75, 84, 83, 40, 17) below it;
    # 加成倍率 and 战力 under the ring
    'SpiritGUI': {3: (20, 8, 190, 36), 79: (28, 11, 70, 30), 11: (98, 11, 104, 30), 2: (220, 8, 190, 36),
                  10: (228, 11, 70, 30), 6: (298, 11, 104, 30), 84: (440, 8, 240, 40), 9: (750, 5, 40, 40)},
    'SpiritXiulianGUI': dict([e for i, (k, n) in enumerate(zip([52, 72, 92, 76, 56, 86, 89, 63],
                                                                [16, 30, 41, 75, 84, 83, 40, 17]))
        for x, y in [(210 + round(135 * math.sin(i * math.pi / 4)), 235 - round(135 * math.cos(i * math.pi / 4)))]
        for e in [(k, (x, y, 72, 72)), (n, (x - 45, y + 37, 90, 22))]] + [
        (20, (60, 85, 300, 300)), (51, (0, 0, 72, 72)), (69, (0, 0, 64, 64)), (101, (0, 0, 48, 48)),
        (18, (20, 432, 190, 36)), (2, (28, 435, 90, 30)), (3, (118, 435, 84, 30)),
        (24, (220, 432, 190, 36)), (25, (228, 435, 60, 30)), (26, (288, 435, 114, 30)),
        # the 修炼 tab's panel on the right: the spirit (centred on 93's x, y) in its frame, its tier, the total
        # tiers and the 将魂 left (each caption left of its value), the bar (57 cut to the share trained) with
        # its count, 修炼 (held) and its note, the line on the tiers, 获取将魂 and 元神说明 in the bottom row
        (64, (425, 56, 365, 414)), (28, (440, 62, 335, 28)), (27, (570, 94, 80, 80)), (93, (610, 134, 64, 64)),
        (109, (440, 178, 335, 30)), (59, (445, 212, 80, 26)), (60, (525, 212, 60, 26)), (65, (600, 212, 96, 26)),
        (66, (696, 212, 80, 26)), (110, (440, 246, 335, 2)), (55, (450, 256, 315, 26)), (57, (452, 258, 311, 22)),
        (58, (450, 256, 315, 26)), (45, (530, 292, 150, 48)), (23, (440, 344, 335, 24)), (116, (440, 376, 335, 2)),
        (79, (445, 382, 330, 30)), (21, (445, 420, 140, 44)), (81, (625, 420, 150, 44)),
        # 元神说明's box (15 the area whose clicks keep it open, SpiritGUI.cs:311-318) over the ring and the
        # panel above the bottom row: its frame pieces, 说明 and the lines on the left, the tiers and their
        # rates in two columns (119, 6) on the right, a row every 119.height down (:494-499)
        (15, (20, 56, 760, 358)), (5, (20, 56, 760, 358)), (111, (20, 56, 760, 358)), (112, (20, 56, 760, 358)),
        (113, (20, 56, 760, 358)), (114, (20, 56, 760, 358)), (115, (20, 56, 760, 358)), (117, (20, 56, 760, 358)),
        (118, (20, 56, 760, 358)), (13, (36, 60, 200, 30)), (14, (30, 94, 550, 2)), (4, (588, 92, 2, 316)),
        (120, (36, 100, 550, 26)), (7, (36, 128, 550, 26)), (8, (56, 156, 530, 26)), (9, (36, 184, 550, 26)),
        (12, (56, 212, 530, 26)), (10, (36, 240, 550, 26)), (11, (36, 268, 550, 26)), (19, (56, 296, 530, 26)),
        (119, (600, 92, 80, 20)), (6, (690, 92, 80, 20))]),
    # the 强化 tab's panel in the same place: the spirit in its frame, its level and the total (two digit images
    # each, 105 between), its bonus; the gold (40, its mark 46) and blessing (57, its mark 108) choices, each
    # caption left of it, 获取祝福; the costs (2/3 with gold, 79/80 and 111/112 with blessing, its - and +),
    # the chance 115; the cool-down and 强化 (or 重置) 81 at the bottom
    'SpiritQianghuaGUI': {64: (425, 56, 365, 414), 28: (440, 62, 335, 28), 27: (570, 94, 80, 80),
                          93: (610, 134, 64, 64), 103: (566, 180, 16, 24), 104: (582, 180, 16, 24),
                          105: (600, 180, 20, 24), 106: (622, 180, 16, 24), 107: (638, 180, 16, 24),
                          59: (445, 210, 130, 26), 60: (575, 210, 100, 26), 110: (440, 242, 335, 2),
                          55: (440, 252, 50, 36), 40: (494, 252, 36, 36), 46: (500, 258, 24, 24),
                          109: (540, 252, 50, 36), 57: (594, 252, 36, 36), 108: (600, 258, 24, 24),
                          6: (660, 250, 115, 40), 2: (445, 298, 100, 28), 3: (545, 298, 90, 28),
                          79: (445, 298, 100, 28), 80: (545, 298, 90, 28), 111: (445, 330, 100, 28),
                          112: (545, 330, 60, 28), 113: (610, 328, 32, 32), 114: (650, 328, 32, 32),
                          115: (690, 314, 85, 30), 116: (440, 368, 335, 2), 58: (445, 376, 100, 28),
                          67: (545, 376, 100, 28), 81: (535, 416, 150, 48)},
    # the warehouse, left of the bag: its 4x4 page of 72 px cells from rect 29 stepping by rect 51's size
    # (cell and gap), the count at rect 42 inside the first cell (WareHouseGUI.cs:67-76, HandlePackageDrag.Init);
    # the page arrows and number below it, 整理 in the bottom strip, the title and close button along the top
    'WareHouseGUI': {3: (0, 0, 425, 50), 4: (10, 5, 215, 40), 8: (230, 5, 130, 40), 5: (10, 5, 215, 40),
                     6: (15, 6, 200, 38), 7: (375, 5, 40, 40), 39: (49, 52, 326, 318), 40: (49, 52, 326, 2),
                     41: (49, 368, 326, 2), 45: (49, 52, 2, 318), 46: (373, 52, 2, 318), 29: (59, 60, 72, 72),
                     51: (59, 60, 78, 78), 42: (95, 110, 34, 20), 1: (145, 374, 36, 32), 35: (185, 374, 56, 32),
                     49: (245, 374, 36, 32), 30: (0, 412, 425, 68), 32: (172, 424, 80, 40)},
    # gem composing, left of the bag in the full-screen window (PackageManager's GEM_COMPOSE opens it at
    # (0, 0) beside PackageGUI(true)): the currencies along the top, the gem to make 20, the three slots from
    # rect 15 stepping by rect 25's width (PropsComposeGUI.cs:82-97), the rule, the cost, 自动查找 and 合成
    'PropsComposeGUI': {3: (0, 0, 425, 50), 4: (10, 5, 80, 40), 8: (335, 5, 80, 40), 14: (100, 4, 225, 40),
                        102: (112, 6, 200, 36), 54: (375, 4, 44, 44), 55: (377, 6, 40, 40), 39: (5, 52, 415, 424),
                        40: (5, 52, 415, 2), 41: (5, 474, 415, 2), 45: (5, 52, 2, 424), 46: (418, 52, 2, 424),
                        5: (10, 56, 130, 28), 6: (12, 58, 24, 24), 11: (38, 56, 98, 28), 1: (148, 56, 130, 28),
                        10: (150, 58, 24, 24), 7: (176, 56, 98, 28), 9: (286, 56, 130, 28), 12: (288, 58, 24, 24),
                        13: (314, 56, 98, 28), 20: (172, 94, 80, 80), 28: (172, 94, 80, 80), 75: (112, 176, 200, 24),
                        15: (62, 208, 80, 80), 25: (62, 208, 110, 80), 33: (10, 298, 405, 82), 26: (16, 302, 60, 24),
                        27: (76, 302, 335, 74), 34: (10, 386, 200, 30), 35: (12, 389, 24, 24), 37: (40, 386, 100, 30),
                        36: (140, 386, 66, 30), 18: (60, 426, 130, 44), 56: (235, 426, 130, 44)},
    # the pet skill library (技能库 on the pet window's skill tab): the pets or skill kinds listed in the
    # group 45, a row at rects 108/109/114 less rect 51's origin, stepping by its height (PetSkillDataGUI.cs:
    # 530-558); the three tabs (grid 84) along the top; the 6x2 skills from rects 11/10/40 stepping by rect
    # 2's size (:102-117), the page arrows under them, the chosen skill's description below
    'PetSkillDataGUI': {31: (10, 50, 220, 420), 106: (15, 60, 210, 400), 45: (15, 60, 210, 400),
                        51: (15, 60, 210, 50), 108: (15, 60, 210, 48), 109: (30, 60, 170, 48),
                        114: (200, 72, 20, 24), 84: (250, 8, 390, 40), 58: (750, 5, 40, 40),
                        9: (250, 56, 530, 248), 11: (262, 66, 64, 64), 10: (252, 132, 84, 22),
                        40: (252, 132, 84, 22), 2: (0, 0, 88, 100), 32: (420, 268, 36, 32),
                        35: (460, 268, 60, 32), 33: (524, 268, 36, 32), 6: (250, 308, 530, 30),
                        7: (250, 308, 530, 30), 8: (250, 340, 530, 130), 20: (260, 340, 510, 130)},
    # the weapon forge (WeaponForgeGUI.cs:216-660): the currencies along the top with the title and close 61;
    # on the left the model 47, the two lucky bags (button 120/121 with their name, free or cost rows) beside
    # it, the total power and the ten total attributes in two columns (a caption, icon and value each); on the
    # right the weapons' strip (group 77, slot 63 stepping by rect 64's width, lock 112), the chosen one's name
    # 109 and time 110, its stars centred in 81, the text 113/111/119 with 直接解锁 117 and its price, the
    # materials a rects[150].width apart centred on rect 150, the tip 48, and the buttons (打造/强化 148, 属性
    # 152, 升星 122, 属性 154, 装备神兵 136) in a row below them
    'WeaponForgeGUI': dict([
        (5, (10, 8, 130, 30)), (6, (12, 10, 26, 26)), (11, (40, 8, 96, 30)), (1, (150, 8, 130, 30)),
        (10, (152, 10, 26, 26)), (7, (180, 8, 96, 30)), (9, (290, 8, 130, 30)), (12, (292, 10, 26, 26)),
        (13, (320, 8, 96, 30)), (66, (480, 4, 240, 40)), (100, (500, 6, 200, 36)), (61, (750, 5, 40, 40)),
        (2, (10, 50, 390, 420)), (3, (10, 50, 8, 8)), (4, (18, 50, 374, 8)), (8, (392, 50, 8, 8)),
        (39, (10, 58, 8, 404)), (41, (392, 58, 8, 404)), (45, (10, 462, 8, 8)), (46, (392, 462, 8, 8)),
        (14, (18, 462, 374, 8)), (60, (410, 50, 380, 420)), (68, (410, 50, 8, 8)), (69, (418, 50, 364, 8)),
        (70, (782, 50, 8, 8)), (71, (410, 58, 8, 404)), (72, (782, 58, 8, 404)), (73, (418, 462, 364, 8)),
        (74, (410, 462, 8, 8)), (75, (782, 462, 8, 8)), (47, (20, 60, 240, 216)),
        (57, (20, 280, 370, 28)), (58, (20, 280, 190, 28)), (59, (210, 280, 170, 28)), (55, (20, 310, 370, 2)),
        (56, (20, 312, 370, 24)), (54, (20, 336, 370, 2)), (52, (20, 340, 183, 120)), (53, (207, 340, 183, 120)),
        (40, (204, 340, 2, 120)),
        (77, (420, 60, 360, 80)), (63, (424, 64, 72, 72)), (64, (0, 0, 80, 80)), (112, (428, 68, 24, 24)),
        (62, (420, 142, 360, 2)), (109, (420, 146, 230, 26)), (110, (650, 146, 130, 26)), (81, (420, 174, 360, 22)),
        (76, (420, 174, 22, 22)), (85, (420, 198, 360, 2)), (113, (420, 202, 360, 50)), (111, (420, 202, 360, 50)),
        (119, (420, 202, 360, 50)), (117, (420, 254, 110, 36)), (114, (540, 257, 130, 30)),
        (115, (542, 259, 26, 26)), (116, (570, 257, 96, 30)), (86, (420, 294, 360, 2)), (90, (420, 298, 360, 70)),
        (91, (420, 298, 360, 70)), (150, (570, 303, 60, 60)), (87, (420, 372, 360, 2)), (48, (420, 374, 360, 20)),
        (148, (420, 398, 90, 36)), (152, (512, 398, 36, 36)), (122, (552, 398, 90, 36)), (154, (644, 398, 36, 36)),
        (136, (684, 398, 96, 36)), (88, (420, 440, 360, 2))] + [
        (k, (270, y + dy, 120, h)) for y, keys in [(60, (138, 120, 124, 125, 146, 134, 128, 130)),
                                                    (170, (139, 121, 126, 127, 147, 135, 131, 133))]
        for k, (dy, h) in zip(keys, [(0, 60), (0, 60), (62, 22), (62, 22), (84, 22), (84, 22), (84, 22), (84, 22)])] + [
        (129, (272, 144, 20, 20)), (132, (272, 254, 20, 20))] + [
        (k, (20 + c * 187 + x, 342 + r * 23, w, 22)) for c in range(2) for r in range(5)
        for k, (x, w) in zip([(15, 16, 17), (18, 19, 20), (21, 22, 23), (24, 25, 26), (27, 28, 29), (30, 31, 32),
                              (33, 34, 35), (36, 37, 38), (42, 43, 44), (49, 50, 51)][c * 5 + r],
                             [(0, 80), (82, 20), (104, 76)])]),
    # the VIP privileges (VIP特权 beside the pay activities): the role's level, progress bar (57 cut to the
    # share recharged), what is left and 我要充值 along the top; the shown level between its page arrows
    # 11/12; its privilege rows in the scroll group 27, a row at rects 25/16/17 less rect 27's origin,
    # stepping by rect 41's height (VIPDesGUI.cs:220-248); the level's reward box 151 and its button 30
    # beside them; the tip along the bottom
    'VIPDesGUI': {31: (0, 0, 40, 40), 32: (40, 0, 720, 40), 33: (760, 0, 40, 40), 34: (0, 40, 40, 400),
                  35: (40, 40, 720, 400), 36: (760, 40, 40, 400), 37: (0, 440, 40, 40), 38: (40, 440, 720, 40),
                  39: (760, 440, 40, 40), 9: (750, 5, 40, 40), 1: (10, 10, 730, 86), 19: (10, 10, 730, 86),
                  5: (20, 14, 140, 30), 2: (160, 12, 60, 34), 7: (222, 16, 24, 24), 55: (250, 16, 300, 22),
                  57: (250, 16, 300, 22), 58: (250, 16, 300, 22), 3: (20, 54, 70, 28), 63: (90, 56, 24, 24),
                  4: (116, 54, 140, 28), 6: (256, 54, 200, 28), 95: (580, 40, 150, 44),
                  46: (10, 102, 780, 368), 10: (20, 108, 120, 36), 49: (250, 108, 40, 40), 11: (250, 108, 40, 40),
                  47: (300, 108, 200, 40), 51: (300, 108, 200, 40), 13: (300, 108, 200, 40), 52: (330, 112, 60, 32),
                  53: (395, 112, 60, 32), 14: (395, 112, 60, 32), 54: (510, 108, 40, 40), 12: (510, 108, 40, 40),
                  8: (20, 152, 540, 270), 15: (24, 152, 80, 28), 27: (24, 182, 532, 236), 41: (24, 182, 532, 30),
                  25: (24, 182, 532, 28), 16: (24, 182, 532, 28), 17: (30, 182, 520, 28), 18: (580, 152, 200, 270),
                  20: (630, 180, 100, 100), 151: (630, 180, 100, 100), 30: (610, 300, 140, 44),
                  28: (20, 428, 760, 36), 29: (30, 428, 740, 36)},
})

SIZES.update({
    # the recharge tiers and the card's face values: boxes in the middle of the screen (each Init centres its window)
    'RechargeSelectGUI': (640, 400), 'PayAmountGUI': (360, 400),
})
# A pay page's row inside its scroll group 1, in the group's space, one a rects[3].height down: the prize strip
# 14 (a scroll view rects[54].height high), its cells rects[49]'s size a rects[54].width apart, each prize's
# name 16 and count 56 at their offset from 14 (SinglePayGUI.cs:121-125, :217-285, and the same in the others).
PAY_ROW = {3: (0, 0, 610, 100), 14: (10, 30, 360, 68), 54: (0, 0, 76, 68), 49: (10, 30, 64, 64), 16: (10, 30, 64, 22),
           56: (20, 74, 54, 20)}
PLACE.update({
    # the eight tiers four a row (RechargeSelectGUI.cs:57-71, one index a tier): the ingots 32/20-26 above the
    # tier's button 110/28-48, its money icon 27/30-50 and price 111/29-49 drawn on the button; title 44, close 19
    'RechargeSelectGUI': dict([(7, (0, 0, 640, 400)), (44, (220, 10, 200, 36)), (19, (590, 6, 44, 44))] + [
        (k, (20 + i % 4 * 152 + dx, 60 + i // 4 * 166 + dy, w, h)) for i, keys in enumerate(zip(
            [32, 20, 21, 22, 23, 24, 25, 26], [110, 28, 31, 35, 38, 41, 45, 48], [27, 30, 34, 37, 40, 43, 47, 50],
            [111, 29, 33, 36, 39, 42, 46, 49]))
        for k, (dx, dy, w, h) in zip(keys, [(0, 0, 144, 28), (0, 30, 144, 120), (16, 108, 32, 32), (52, 108, 80, 32)])]),
    # the seven face values a row each: the box (2 5 9 12 15 18 24), the tick box (4 8 11 14 17 23 26) and its
    # amount (3 7 10 13 16 22 25) beside it (PayAmountGUI.cs:116-159); 确定 6 below them, the title 20 above
    'PayAmountGUI': dict([(1, (0, 0, 360, 400)), (20, (20, 10, 320, 30)), (27, (20, 330, 320, 2)), (6, (120, 340, 120, 44))] + [
        (k, (x, 48 + i * 40 + dy, w, h)) for i, keys in enumerate(zip([2, 5, 9, 12, 15, 18, 24], [4, 8, 11, 14, 17, 23, 26],
                                                                      [3, 7, 10, 13, 16, 22, 25]))
        for k, (x, dy, w, h) in zip(keys, [(20, 0, 320, 36), (32, 4, 28, 28), (70, 0, 200, 36)])]),
    # the open mail in SocialGUI's mail tab, right of its toggles (SocialGUI.cs:1121-1225): each caption with its
    # value on its strip (发件人 44/71 on 70, 剩余时间 14/23 on 1, 发件时间 5/13 on 4, 主题 54/73 on 72), the text 91
    # in 11; below, the money and ingot rows (62/65 and icon 37 on 9, 67/68 and icon 69 on 17) and the three
    # attachment slots from 6 (picture 8, count 10) a rects[12].width apart; 收件 53, 回复 93, 删除 84 at the bottom
    'MailContentGUI': {92: (160, 60, 630, 410), 70: (170, 70, 300, 30), 44: (175, 70, 90, 30), 71: (265, 70, 200, 30),
                       1: (480, 70, 300, 30), 14: (485, 70, 100, 30), 23: (585, 70, 190, 30), 4: (170, 106, 610, 30),
                       5: (175, 106, 100, 30), 13: (275, 106, 300, 30), 72: (170, 142, 610, 30), 54: (175, 142, 90, 30),
                       73: (265, 142, 510, 30), 11: (170, 178, 610, 140), 91: (178, 182, 594, 132), 7: (170, 324, 610, 92),
                       9: (180, 332, 250, 30), 62: (185, 332, 100, 30), 65: (285, 332, 100, 30), 37: (390, 335, 24, 24),
                       17: (180, 372, 250, 30), 67: (185, 372, 100, 30), 68: (285, 372, 100, 30), 69: (390, 375, 24, 24),
                       6: (460, 334, 72, 72), 8: (464, 338, 64, 64), 10: (494, 384, 34, 20), 12: (460, 334, 80, 72),
                       53: (420, 424, 110, 40), 93: (540, 424, 110, 40), 84: (660, 424, 110, 40)},
    # the officer panel right of the equipment (its rects move with it, GUIResource isNeedSet): each caption with
    # its value (当前官职 19/22, 官职战力 6/23, 声望 13 with the bar 11/33 and 16 on it, 升官需求 20/21), "?" 94 and
    # 升官 34 beside; the current and next rank's attribute rows side by side, a caption, box and value each
    # (PlayerOfficerGUI.cs:186-254); the four links 80 82 84 86 below their line 79; title 100, close 7
    'PlayerOfficerGUI': dict([(5, (90, 4, 195, 40)), (100, (90, 6, 195, 36)), (7, (330, 5, 40, 40)),
        (19, (10, 50, 90, 26)), (22, (100, 50, 80, 26)), (6, (185, 50, 90, 26)), (23, (275, 50, 90, 26)),
        (13, (10, 78, 90, 26)), (11, (100, 81, 220, 20)), (33, (100, 81, 220, 20)), (16, (100, 78, 220, 26)),
        (94, (330, 76, 36, 30)), (20, (10, 108, 90, 26)), (21, (100, 108, 150, 26)), (34, (270, 104, 96, 34)),
        (43, (5, 142, 365, 2)), (1, (10, 146, 175, 22)), (9, (190, 146, 175, 22)), (17, (5, 394, 365, 2)),
        (79, (5, 398, 365, 24)), (80, (8, 428, 84, 40)), (82, (100, 428, 84, 40)), (84, (192, 428, 84, 40)),
        (86, (284, 428, 84, 40))] + [
        (k, (x + dx, 170 + i * 22, w, 22)) for x, rows in [(0, [(88, 89, 90), (91, 92, 93), (44, 48, 47), (49, 50, 51),
            (52, 53, 54), (55, 56, 57), (58, 59, 60), (61, 62, 63), (64, 65, 66), (67, 68, 69)]),
            (182, [(119, 120, 121), (122, 123, 124), (10, 12, 14), (15, 18, 24), (27, 28, 29), (31, 32, 35), (36, 37, 42),
                   (70, 71, 72), (73, 74, 75), (76, 77, 78)])]
        for i, keys in enumerate(rows) for k, (dx, w) in zip(keys, [(10, 72), (82, 100), (82, 100)])]),
    # 连续充值: the featured pack 0 on top (MultiDayPayGUI.cs:327-420): its box 4 with lines 20/15, name 12, the strip
    # 8 (cells rects[5]'s size, counts 7 and prize names 9 at their y less 8's) and its 领取 10; the other packs' rows
    # in the group 1 below
    'MultiDayPayGUI': {**PAY_ROW, 126: (0, 0, 610, 430), 4: (10, 6, 590, 120), 20: (10, 6, 590, 2), 15: (10, 124, 590, 2),
                       12: (20, 10, 200, 26), 13: (226, 11, 24, 24), 8: (20, 40, 360, 80), 5: (0, 0, 64, 64),
                       7: (20, 84, 64, 20), 9: (20, 40, 64, 22), 10: (480, 60, 110, 40), 1: (0, 132, 610, 208),
                       2: (10, 2, 440, 26), 95: (480, 36, 110, 40), 29: (10, 346, 590, 78)},
})
# 单笔充值 and 每日累充 in PayActivityMainGUI's panel: the rows (PAY_ROW) with their pack name 2 and 领取 95 fill
# the scroll group 1; the activity's text 29 below
PLACE.update((n, {**PAY_ROW, 126: (0, 0, 610, 430), 1: (0, 0, 610, 340), 2: (10, 2, 440, 26), 95: (480, 36, 110, 40),
                  29: (10, 346, 590, 78)}) for n in ['SinglePayGUI', 'DailyAccumulatedPayGUI'])
# the rankings (ConsumedRankingGUI, and RechargeRankingGUI on the same keys, EnumRect.cs): the own ingots and
# place 2 on top; the prize rows in the group 1 at the left (row back 20, pack name 18, its line 4); the board at
# the right: ranks 7, "-" 12 and ingots 13 each a row of its own height down (RechargeRankingGUI.cs:341-347)
# between the lines 10 and 11, the own prize's 领取 95 below it
PLACE.update((n, {**PAY_ROW, 126: (0, 0, 610, 430), 2: (10, 4, 590, 30), 1: (0, 40, 380, 300), 20: (0, 0, 380, 98),
                  18: (10, 2, 300, 26), 4: (10, 28, 360, 2), 29: (10, 346, 370, 78), 6: (390, 40, 210, 300),
                  5: (390, 40, 210, 36), 9: (400, 44, 190, 28), 10: (395, 78, 200, 2), 11: (395, 300, 200, 2),
                  7: (395, 84, 50, 26), 12: (445, 84, 30, 26), 13: (475, 84, 120, 26), 95: (430, 350, 130, 44)})
             for n in ['ConsumedRankingGUI', 'RechargeRankingGUI'])

# -- activities, rewards and instances
SIZES.update({
    # An NPC's talk stands at the left as a full-height panel (GUIResource reads NPCTaskGUI as one
    # narrower than 600), the scene beside it.
    'NPCTaskGUI': (400, 480),
})
# The reward window's pages fill its panel below the tabs.
SIZES.update((n, (800, 430)) for n in ['RewardOnLineGUI', 'RewardDailyGUI', 'RewardVIPGUI', 'RewardRankGUI',
                                       'RewardInviteGUI', 'RewardActivityGUI'])
PLACE.update({
    # Five defender cards side by side: card i is the first card's rects (31-39, 78-87) moved right by
    # rects[40/63/96/118].x - rects[31].x; report row i is row 0 (152, 145) moved down by
    # rects[169/177/185].y - rects[152].y.
    'ChallengeGUI': {
        100: (300, 8, 200, 30), 9: (750, 4, 46, 46), 193: (12, 48, 80, 80),
        139: (100, 48, 260, 24), 141: (100, 76, 260, 24), 143: (100, 104, 260, 24), 58: (610, 64, 170, 44),
        **{k: (10, 140, 150, 196) for k in (31, 32, 33, 34, 35, 36, 37, 38, 39)},
        85: (45, 146, 80, 80), 86: (10, 230, 150, 22), 79: (14, 254, 142, 2), 81: (14, 278, 142, 2), 84: (14, 302, 142, 2),
        78: (16, 256, 60, 22), 80: (76, 256, 80, 22), 82: (16, 280, 60, 22), 83: (76, 280, 80, 22), 87: (35, 304, 100, 30),
        40: (166, 140, 150, 196), 63: (322, 140, 150, 196), 96: (478, 140, 150, 196), 118: (634, 140, 150, 196),
        152: (10, 342, 780, 26), 145: (16, 342, 770, 26), 169: (10, 370, 780, 26), 177: (10, 398, 780, 26),
        185: (10, 426, 780, 26), 186: (10, 454, 780, 24), 187: (16, 454, 770, 24),
    },
    # The seven days' rows inside the scroll area 94, one a rects[1].height, all seven on the page;
    # row 0 in window space: the nine pieces of its frame, day picture 14, text 7, first prop 9/2
    # (the next ones step by rects[51].width) and the claim button 136.
    'SevenDayRewardGUI': {
        24: (0, 0, 800, 480), 47: (300, 6, 200, 30), 29: (750, 4, 46, 46), 22: (20, 42, 760, 26),
        94: (20, 72, 760, 400), 1: (20, 72, 760, 56),
        6: (20, 72, 8, 8), 119: (28, 72, 744, 8), 120: (772, 72, 8, 8), 121: (772, 80, 8, 38), 122: (772, 118, 8, 8),
        123: (28, 118, 744, 8), 124: (20, 118, 8, 8), 125: (20, 80, 8, 38), 126: (28, 80, 744, 38), 13: (20, 127, 760, 1),
        14: (30, 78, 80, 42), 7: (120, 78, 200, 42), 9: (330, 77, 44, 44), 2: (330, 77, 44, 44), 51: (330, 77, 50, 44),
        136: (660, 82, 100, 36),
    },
    # The festivals (FestivalActivityGUI.cs:152-283): the left panel's frame (6-14) round the list group 25,
    # whose buttons (rect 42's size) step down by rects[26].height, the chosen one's mark 45 centred on its
    # row (45.y less half its height); the right panel's frame (15-23) round the title 40, the text lines
    # (rects[74] each, at 74.x less 72.x) in the group 72 and the prize band 97: 有几率获得： 38 beside the
    # strip group 41 of six cells stepping by rects[54].width, each cell's count 56 and name 35 at their
    # offset from the first cell 32, the frame 33/34 of a longer strip; 参与活动 95 below it, the title 100
    # and the close button 28 along the top.
    'FestivalActivityGUI': {
        1: (0, 0, 800, 480), 100: (300, 6, 200, 40), 28: (750, 5, 40, 40),
        6: (10, 50, 12, 12), 7: (22, 50, 156, 12), 8: (178, 50, 12, 12), 9: (10, 62, 12, 396), 10: (22, 62, 156, 396),
        11: (178, 62, 12, 396), 12: (10, 458, 12, 12), 13: (22, 458, 156, 12), 14: (178, 458, 12, 12),
        15: (200, 50, 12, 12), 16: (212, 50, 566, 12), 17: (778, 50, 12, 12), 18: (200, 62, 12, 396),
        19: (212, 62, 566, 396), 20: (778, 62, 12, 396), 21: (200, 458, 12, 12), 22: (212, 458, 566, 12),
        23: (778, 458, 12, 12),
        25: (20, 60, 160, 400), 26: (20, 60, 160, 60), 42: (20, 60, 160, 56), 45: (20, 88, 160, 56),
        40: (212, 62, 566, 60), 72: (212, 128, 566, 170), 74: (222, 128, 546, 28),
        97: (212, 306, 566, 96), 38: (222, 341, 110, 26), 41: (334, 319, 420, 70), 54: (334, 319, 70, 70),
        32: (334, 319, 70, 70), 56: (368, 369, 34, 18), 35: (334, 343, 70, 22), 33: (330, 315, 428, 78),
        34: (758, 340, 16, 28), 95: (620, 410, 140, 44),
    },
    # The helper window: its four tabs (grid 5, one column) and the close button in the top left 320x160,
    # which its pages leave free; each page drawn in the panel 10, the whole window.
    'HelperMainGUI': {
        11: (0, 0, 800, 480), 31: (0, 0, 40, 40), 32: (40, 0, 720, 40), 33: (760, 0, 40, 40), 34: (0, 40, 40, 400),
        35: (40, 40, 720, 400), 36: (760, 40, 40, 400), 37: (0, 440, 40, 40), 38: (40, 440, 720, 40),
        39: (760, 440, 40, 40), 5: (10, 10, 150, 152), 9: (270, 10, 40, 40), 10: (0, 0, 800, 480),
    },
    # The helper's notices, beside its tabs: the lines (rects[74] each) in the group 1.
    'HelperPostGUI': {
        12: (330, 4, 466, 472), 10: (330, 4, 466, 30), 56: (335, 4, 455, 30), 1: (335, 40, 455, 430), 74: (0, 0, 455, 30),
    },
    # The daily sign-in page, drawn inside HelperMainGUI's panel (rects[10], the whole window, whose
    # tab grid and close button hold the top left corner): the 7x6 day cells from rects[18], one a
    # cell; four month rewards 27 and buttons 23 stepping by rects[28]/rects[2].width; five
    # consecutive-login rows (50, 64, 67, 63) a rects[51].height apart; the description 31-39 in 26.
    'HelperDailySignGUI': {
        15: (5, 166, 322, 310), 12: (10, 170, 308, 28), 18: (10, 200, 44, 44),
        16: (330, 4, 466, 472), 10: (335, 8, 455, 28), 20: (335, 8, 455, 28),
        27: (345, 42, 60, 60), 28: (345, 42, 110, 60), 23: (340, 106, 70, 32), 2: (340, 106, 110, 32),
        69: (345, 148, 100, 36), 22: (465, 148, 80, 36),
        41: (335, 190, 455, 24), 14: (335, 190, 455, 24),
        50: (345, 220, 44, 44), 51: (345, 220, 44, 50), 64: (395, 220, 60, 44), 67: (470, 226, 80, 32), 63: (345, 266, 440, 2),
        26: (330, 190, 466, 286), **{k: (330, 190, 466, 286) for k in (31, 32, 33, 34, 35, 36, 37, 38, 39)},
        25: (340, 196, 440, 26), 6: (340, 226, 440, 26), 7: (340, 256, 440, 26), 8: (340, 286, 440, 26),
        9: (340, 316, 440, 26), 11: (340, 346, 440, 26), 21: (340, 376, 440, 26),
    },
    # The visit rewards: four cells a row in the scroll area 27, a rects[153] each, two rows on the
    # page; cell 0 (30, 151, 14, 15, 95) in window space.
    'RewardSignInGUI': {
        18: (300, 6, 200, 30), 19: (750, 4, 46, 46), 27: (40, 60, 720, 400), 153: (40, 60, 180, 200),
        30: (44, 64, 172, 192), 151: (90, 74, 80, 80), 14: (54, 160, 100, 24), 15: (154, 160, 50, 24), 95: (80, 200, 100, 40),
    },
    # The stage story's dialog (GameStroyGUI.DrawDialogs): the black cover 7 over the whole screen, and the
    # continue button drawn over it as large; the left speaker's portrait 1, name 5 and words 3 at the bottom
    # left, the right one's (2, 6, 8) mirrored at the bottom right; 点击继续 9 and its blinking arrow 4 below
    # the words in the middle, clear of both portraits.
    'GameStoryGUI_Dialog': {
        7: (0, 0, 800, 480), 1: (20, 180, 220, 300), 5: (250, 310, 300, 30), 3: (250, 345, 520, 90),
        2: (560, 180, 220, 300), 6: (30, 310, 300, 30), 8: (30, 345, 520, 90), 9: (320, 446, 150, 26), 4: (470, 446, 24, 24),
    },
    # The stage result: currency rows (name 14, count 16) a rects[18].y - rects[14].y apart, their lines
    # a rects[12].y - rects[11].y; six prop slots from 151/34 a rects[153].width apart; five stars.
    'CompleteFubenGUI': {
        46: (300, 20, 200, 30), 38: (200, 68, 110, 30), 42: (310, 64, 40, 40), 41: (360, 64, 40, 40), 40: (410, 64, 40, 40),
        6: (460, 64, 40, 40), 39: (510, 64, 40, 40),
        14: (200, 120, 200, 28), 16: (400, 120, 200, 28), 18: (200, 152, 200, 28), 11: (200, 149, 400, 2), 12: (200, 181, 400, 2),
        151: (200, 260, 60, 60), 153: (200, 260, 68, 60), 34: (200, 300, 60, 20), 25: (300, 400, 100, 26), 26: (400, 400, 60, 26),
    },
    # The daily answer: its rules page, and the question page with four answer rows (icon 64, text 70,
    # the row's button 10) a rects[3].height apart.
    'DailyAnswerGUI': {
        100: (300, 8, 200, 30), 9: (750, 4, 46, 46),
        44: (40, 60, 200, 26), 47: (40, 90, 720, 26), 52: (40, 130, 200, 26), 41: (40, 160, 720, 50),
        27: (40, 230, 160, 26), 28: (200, 230, 100, 26), 29: (40, 260, 160, 26), 32: (200, 260, 100, 26),
        42: (40, 290, 200, 26), 49: (240, 290, 100, 26), 45: (340, 360, 120, 44),
        48: (40, 60, 80, 26), 59: (120, 60, 640, 60), 3: (60, 140, 680, 40),
        64: (62, 145, 30, 30), 70: (100, 140, 600, 40), 10: (60, 140, 680, 38),
        60: (240, 360, 120, 44), 62: (440, 360, 120, 44), 101: (40, 420, 200, 26), 118: (240, 420, 60, 26),
    },
    # An NPC's talk: the list (rows of rects[8] a rects[11].height apart) or a task's goals and rewards
    # drawn inside the group 12, which also gives their width; the task's answer button 24 above it.
    'NPCTaskGUI': {
        1: (0, 0, 400, 480), 47: (352, 4, 44, 44), 6: (12, 12, 78, 78), 14: (11, 11, 80, 80), 45: (100, 20, 240, 30),
        2: (10, 96, 380, 60), 24: (120, 162, 160, 40), 12: (10, 210, 380, 262), 8: (40, 210, 320, 44), 11: (10, 210, 380, 50),
    },
    # The cross-server config: the two modes or the teams at the left (a side's slots a rects[46] /
    # rects[10] width apart around the single slot), the tabs 5 at the right: report rows (44, as wide
    # as their height is measured) in the group 53, rank rows (75, 21, 23, 22 less rects[73].y) in 49,
    # reward rows (80, 67, 68-71 less rects[66].y, a rects[63].height apart) in 66, the rule 81.
    'CSBattleConfigGUI': {
        83: (300, 6, 200, 30), 30: (750, 4, 46, 46), 149: (4, 4, 40, 40),
        8: (30, 80, 170, 200), 7: (30, 80, 170, 200), 9: (210, 80, 170, 200), 6: (210, 80, 170, 200),
        46: (150, 50, 110, 140), 17: (155, 50, 100, 100), 19: (155, 50, 100, 100), 18: (160, 55, 90, 90), 15: (155, 50, 24, 24),
        20: (150, 152, 110, 20), 84: (150, 172, 110, 20), 26: (130, 192, 150, 20), 28: (130, 192, 150, 20),
        2: (20, 214, 370, 30),
        10: (150, 250, 110, 140), 11: (155, 250, 100, 100), 13: (155, 250, 100, 100), 12: (160, 255, 90, 90), 16: (155, 250, 24, 24),
        14: (150, 352, 110, 20), 85: (150, 372, 110, 20), 25: (130, 392, 150, 20), 27: (130, 392, 150, 20),
        136: (40, 425, 140, 44), 3: (220, 425, 140, 44),
        5: (410, 50, 380, 40),
        53: (410, 95, 380, 375), 44: (415, 95, 370, 30), 74: (415, 95, 370, 2),
        24: (410, 95, 380, 330), 40: (410, 95, 380, 30), 73: (410, 95, 380, 30),
        75: (410, 95, 60, 30), 42: (410, 95, 60, 30), 21: (470, 95, 110, 30), 45: (470, 95, 110, 30),
        23: (580, 95, 130, 30), 47: (580, 95, 130, 30), 22: (710, 95, 80, 30), 48: (710, 95, 80, 30),
        49: (410, 125, 380, 295), 54: (420, 428, 150, 40), 55: (580, 425, 210, 45),
        64: (410, 95, 380, 330), 65: (410, 95, 380, 30), 60: (410, 95, 80, 30), 56: (410, 95, 80, 30),
        61: (490, 95, 190, 30), 58: (490, 95, 190, 30), 62: (680, 95, 110, 30), 59: (680, 95, 110, 30),
        66: (410, 125, 380, 250), 63: (410, 125, 380, 70), 80: (410, 125, 380, 68), 67: (410, 125, 80, 68),
        68: (495, 130, 58, 58), 69: (558, 130, 58, 58), 70: (621, 130, 58, 58), 71: (680, 125, 110, 68),
        72: (410, 380, 380, 90), 81: (415, 95, 370, 375),
    },
    # The arena contest: the arenas side by side in the group 147 (a column of 2-9, 112, 187 less
    # rects[146]'s origin, a rects[146].width apart), the waiting players' rows (200, 59, 151, 28 less
    # rects[200]'s origin, a rects[200].height apart) in 145, the battle logs from rects[48] (less
    # rects[148]'s origin, its size each log's) in 144, the top three a rects[199].height apart.
    'ArenacontestGUI': {
        13: (750, 4, 46, 46), 149: (700, 4, 46, 46),
        180: (10, 8, 200, 26), 147: (10, 36, 620, 170), 146: (10, 36, 155, 170),
        2: (10, 38, 155, 24), 3: (14, 64, 50, 24), 4: (64, 64, 100, 24), 5: (14, 90, 50, 24), 7: (64, 90, 100, 24),
        187: (64, 88, 90, 28), 8: (14, 118, 50, 24), 9: (64, 118, 100, 24), 112: (37, 150, 100, 36),
        26: (640, 56, 150, 24), 27: (640, 80, 150, 24), 110: (650, 120, 130, 44),
        67: (10, 212, 180, 24), 35: (10, 240, 70, 70), 36: (13, 243, 64, 64),
        89: (90, 240, 90, 22), 91: (180, 240, 40, 22), 38: (90, 264, 90, 22), 39: (180, 264, 40, 22),
        65: (10, 318, 60, 22), 66: (70, 318, 50, 22), 62: (120, 318, 60, 22), 63: (180, 318, 40, 22),
        40: (10, 342, 60, 22), 41: (70, 342, 150, 22), 42: (10, 366, 60, 22), 43: (70, 366, 150, 22),
        44: (10, 394, 210, 22), 199: (10, 418, 210, 20), 32: (14, 418, 130, 20), 77: (150, 418, 70, 20),
        25: (230, 212, 240, 24), 145: (230, 240, 240, 236), 200: (230, 240, 240, 40),
        59: (232, 242, 36, 36), 151: (232, 242, 36, 36), 28: (274, 240, 190, 40),
        124: (480, 212, 100, 24), 75: (480, 212, 100, 24), 123: (480, 212, 100, 24),
        126: (590, 212, 100, 24), 88: (590, 212, 100, 24), 125: (590, 212, 100, 24),
        144: (480, 240, 310, 236), 148: (480, 240, 310, 236), 48: (484, 240, 300, 44), 50: (600, 240, 10, 10), 150: (500, 240, 10, 10),
    },
    # The bait choice: a press outside the panel 146 closes it, so the three bait slots (9-11, their
    # names and counts at rects[113]/rects[1] less rects[9].x from each) and 开始 75 lie inside it.
    'ChooseBaitGUI': {
        146: (200, 140, 400, 200), 9: (220, 160, 100, 100), 10: (350, 160, 100, 100), 11: (480, 160, 100, 100),
        1: (220, 238, 100, 20), 113: (220, 262, 100, 22), 75: (340, 290, 120, 40),
    },
    # The sweep: the monsters in the group 68, the finished rounds (25, 3-6 less rects[66]'s origin, a
    # rects[66].height apart) in the group 65 at the left; the choices, 扫荡 and the timer at the right.
    'OnHookGUI': {
        23: (10, 8, 380, 26), 68: (10, 36, 380, 100), 8: (10, 140, 380, 26), 1: (10, 140, 380, 26),
        65: (10, 170, 380, 300), 66: (10, 170, 380, 70), 25: (10, 170, 380, 68),
        3: (16, 172, 360, 22), 4: (16, 196, 50, 22), 5: (66, 196, 316, 22), 6: (66, 218, 316, 22),
        26: (410, 56, 380, 26), 70: (420, 92, 30, 30), 27: (456, 92, 200, 30), 10: (420, 92, 240, 30),
        71: (420, 132, 30, 30), 67: (420, 132, 30, 30), 28: (460, 132, 80, 30), 29: (460, 132, 80, 30), 40: (550, 132, 200, 30),
        55: (420, 180, 30, 30), 56: (420, 180, 30, 30), 57: (456, 180, 300, 30), 69: (420, 180, 330, 30),
        58: (420, 220, 30, 30), 64: (420, 220, 30, 30), 59: (456, 220, 300, 30), 72: (420, 220, 330, 30),
        60: (420, 260, 100, 26), 61: (520, 260, 150, 26), 73: (420, 300, 100, 44), 74: (420, 300, 100, 44),
        62: (540, 300, 120, 44), 149: (704, 4, 40, 40), 9: (750, 4, 46, 46),
    },
    # The limit tower: the floors in the group 55 (icon 38, name 52/53, 战力推荐 54 less rects[56]'s
    # origin, a rects[56].height apart), the entries, best record and buttons beside.
    'ChooseLimitTowerGUI': {
        28: (300, 8, 200, 28), 9: (750, 4, 46, 46), 55: (20, 44, 360, 426), 56: (20, 44, 360, 70),
        38: (30, 48, 80, 62), 52: (120, 50, 250, 28), 53: (120, 50, 250, 28), 54: (120, 80, 250, 26),
        5: (420, 60, 200, 26), 26: (420, 60, 110, 26), 25: (530, 60, 80, 26),
        27: (420, 92, 200, 26), 29: (420, 92, 110, 26), 10: (530, 92, 80, 26),
        19: (420, 140, 320, 26), 21: (420, 140, 110, 26), 20: (530, 140, 200, 26),
        159: (520, 300, 150, 44), 30: (430, 380, 120, 40), 33: (600, 380, 120, 40),
    },
    # The reward window: its six tabs (grid 84) along the top beside the close button, the chosen tab's
    # page drawn in the panel 12 below them (each page's layout the panel's size, in its space).
    'RewardMainGUI': {
        31: (0, 0, 40, 40), 32: (40, 0, 720, 40), 33: (760, 0, 40, 40), 34: (0, 40, 40, 400), 35: (40, 40, 720, 400),
        36: (760, 40, 40, 400), 37: (0, 440, 40, 40), 38: (40, 440, 720, 40), 39: (760, 440, 40, 40),
        84: (10, 6, 720, 40), 9: (750, 5, 40, 40), 12: (0, 50, 800, 430),
    },
    # The online rewards in that panel: one chest a round from cell 0 (30, 151, its timer 13 and button 95)
    # stepping by rects[153].width (RewardOnLineGUI.cs:52-61).
    'RewardOnLineGUI': {
        2: (0, 0, 800, 430), 3: (10, 8, 780, 36), 11: (16, 12, 28, 28), 18: (50, 8, 300, 36), 10: (10, 280, 780, 2),
        153: (20, 60, 130, 200), 30: (20, 60, 124, 200), 151: (42, 76, 80, 80), 13: (32, 160, 100, 26), 95: (32, 200, 100, 40),
    },
    # The invite rewards in that panel: the role's data and buttons on top, the rows in the group 19, whose
    # inner group keeps the window's y and the list's x; row i is row 0 (15, 2, 18, 16 and the item
    # slots 30, 29, 5 a rects[151].width apart) moved down by i * rects[153].height.
    'RewardInviteGUI': {
        3: (90, 4, 300, 26), 6: (90, 4, 300, 26), 7: (90, 34, 300, 26), 8: (90, 34, 300, 26),
        9: (90, 64, 300, 26), 10: (90, 64, 300, 26), 11: (400, 4, 40, 30), 95: (450, 4, 120, 36), 12: (580, 4, 120, 36),
        14: (90, 96, 620, 2), 19: (90, 104, 620, 322), 153: (90, 104, 620, 120),
        15: (0, 106, 620, 28), 2: (0, 106, 620, 28), 18: (8, 106, 400, 28), 16: (480, 144, 120, 40),
        30: (8, 140, 60, 60), 151: (8, 140, 70, 60), 29: (8, 180, 60, 20), 5: (8, 140, 60, 60),
    },
    # The daily and the rank rewards in that panel: three cells a row in the group 1 (rects[153] each);
    # cell 0 (11, 18, 30, 151, 95) in window space.
    'RewardDailyGUI': {
        1: (10, 10, 780, 410), 153: (10, 10, 260, 205), 11: (14, 14, 252, 28), 18: (20, 14, 240, 28),
        30: (14, 46, 252, 164), 151: (40, 70, 80, 80), 95: (140, 90, 110, 40),
    },
    'RewardRankGUI': {
        1: (10, 10, 780, 410), 153: (10, 10, 260, 205), 11: (14, 14, 252, 28), 18: (20, 14, 240, 28),
        30: (14, 46, 252, 164), 151: (40, 70, 80, 80), 95: (140, 90, 110, 40),
    },
    # The activity code in that panel: its title, field and 兑换 in a box in the middle.
    'RewardActivityGUI': {
        11: (170, 120, 460, 36), 18: (180, 120, 440, 36), 21: (170, 170, 460, 44), 16: (180, 174, 440, 36),
        95: (330, 240, 140, 44),
    },
})


# Left panels beside the bag (FullScreenGUI), pop-ups and the windows with rows, links and panels
# computed from their rects.
SIZES.update({
    # fashion and crystal composing stand left of the bag as gem composing does (PackageManager.cs:1460-1484,
    # SetLeftIGUI); another player's equipment is the left panel of his view, his attributes the right one
    # (PlayerManager.cs:5190-5193, OtherPlayerAttributeGUI(425, 0), whose rects GUIResource moves by x 425)
    'FashionComposeGUI': (425, 480), 'CrystalComposeGUI': (425, 480),
    'OtherPlayerEquipGUI': (425, 480), 'OtherPlayerAttributeGUI': (375, 480),
    # pop-ups: the fight's result grows by a row for each reward past the first (FightOverGUI.cs:34);
    # the feedback window takes its size from its background rect 31 (FeedbackGUI.cs:35-36); the
    # raise-power links
    'FightOverGUI': (320, 190), 'FeedbackGUI': (600, 400), 'RaiseZhanLiGUI': (600, 360),
})
# the top bar, frame, currencies, the item to make and its name of gem composing, which the other
# left panels of the bag share
LEFT_PARTS = {k: PLACE['PropsComposeGUI'][k] for k in (3, 4, 8, 14, 102, 54, 55, 39, 40, 41, 45, 46, 5, 6, 11, 1,
                                                       10, 7, 9, 12, 13, 20, 28, 75)}
PLACE.update({
    # the role rows inside group 7 (window space less 7's origin): box 5 with portrait 4, level 1 and
    # name 19 on it, the empty row's + 6 beside it, each row a rects[20].height down (SelectRoleGUI.cs:152-162);
    # 返回 15, the title 17, 删除 53 and 开始 2; the model turns by a drag in 10
    'SelectRoleGUI': {15: (10, 5, 60, 50), 17: (200, 8, 390, 34), 10: (0, 50, 500, 420),
                      7: (520, 50, 260, 330), 20: (520, 50, 260, 110), 5: (520, 50, 190, 104), 4: (528, 62, 80, 80),
                      1: (614, 62, 92, 36), 19: (614, 102, 92, 36), 6: (716, 72, 60, 60),
                      53: (420, 400, 150, 50), 2: (590, 400, 150, 50)},
    # the role's skills (PlayerSkillDataGUI.cs:108-205, :279-340): the tabs 115/117/152 along the top with
    # the level-up counts 108/128, 109/129 on their corners, close 105; in the left panel the active
    # skills three a row from icon 20 stepping by 25.x - 21.x and 30.y - 21.y, the arrows between them
    # from 22 stepping by 26.x - 22.x and 31.y - 22.y, the level-up mark at 110's offset from 72; below
    # them 已分配技能 48 between the lines 49/50 and the five slots from 51 stepping by 54.x - 51.x; the
    # passive tab's two columns of five, icon 72 and name 112 stepping by 70.x - 72.x / 119.x - 112.x and
    # 102.y - 72.y / 120.y - 112.y, the lines from 114 a 113.y - 114.y apart; in the right panel the
    # chosen skill: title 100, name 47, each caption with its value beside it (描述 44/12, 下级效果 15/17,
    # 升级需求 19/111, 等级 4/5, 金币 59/2, 阅历 14/3, the role's 金币 62/65 and 阅历 66/67 on their boxes
    # 63/64), the lines 11/16/18, 升级 60 and 装备/卸下/升阶 45 apart below; the backgrounds (1, 33, 74,
    # 84, 86, 87, 95, 106, 107) and the two panels' frame pieces (8-83, 85-94)
    'PlayerSkillDataGUI': {1: (0, 0, 800, 480), 33: (0, 50, 800, 2), 106: (14, 58, 402, 412), 107: (432, 58, 354, 412),
                           74: (20, 64, 390, 230), 84: (20, 300, 390, 166), 86: (436, 64, 346, 220),
                           87: (436, 288, 346, 44), 95: (436, 340, 346, 126),
                           8: (10, 54, 20, 20), 9: (30, 54, 370, 4), 13: (400, 54, 20, 20), 24: (10, 74, 4, 380),
                           80: (416, 74, 4, 380), 81: (30, 470, 370, 4), 82: (10, 454, 20, 20), 83: (400, 454, 20, 20),
                           85: (428, 54, 20, 20), 88: (448, 54, 322, 4), 89: (770, 54, 20, 20), 90: (428, 74, 4, 380),
                           91: (786, 74, 4, 380), 92: (448, 470, 322, 4), 93: (428, 454, 20, 20), 94: (770, 454, 20, 20),
                           115: (20, 6, 120, 40), 117: (150, 6, 120, 40), 152: (280, 6, 120, 40), 105: (750, 5, 40, 40),
                           108: (120, 2, 22, 22), 128: (120, 2, 22, 22), 109: (250, 2, 22, 22), 129: (250, 2, 22, 22),
                           20: (60, 70, 64, 64), 21: (60, 70, 64, 64), 25: (180, 70, 64, 64), 30: (60, 148, 64, 64),
                           22: (136, 90, 32, 24), 26: (256, 90, 32, 24), 31: (136, 168, 32, 24),
                           130: (20, 300, 390, 2), 48: (140, 306, 150, 26), 49: (20, 319, 115, 2), 50: (295, 319, 115, 2),
                           51: (39, 342, 64, 64), 54: (115, 342, 64, 64),
                           72: (30, 66, 56, 56), 70: (230, 66, 56, 56), 102: (30, 136, 56, 56), 110: (70, 62, 20, 20),
                           112: (92, 78, 120, 32), 119: (292, 78, 120, 32), 120: (92, 148, 120, 32),
                           114: (20, 129, 390, 2), 113: (20, 199, 390, 2),
                           100: (436, 60, 346, 26), 47: (436, 88, 346, 30), 44: (440, 124, 90, 26), 12: (530, 124, 250, 26),
                           15: (440, 152, 90, 26), 17: (530, 152, 250, 26), 11: (440, 184, 340, 2),
                           19: (440, 192, 90, 26), 111: (530, 192, 250, 26), 4: (440, 222, 54, 26), 5: (494, 222, 90, 26),
                           59: (440, 250, 54, 26), 2: (494, 250, 90, 26), 14: (600, 250, 54, 26), 3: (654, 250, 90, 26),
                           16: (440, 284, 340, 2), 62: (440, 294, 54, 26), 63: (494, 294, 100, 26), 65: (494, 294, 100, 26),
                           66: (610, 294, 54, 26), 64: (664, 294, 100, 26), 67: (664, 294, 100, 26), 18: (440, 330, 340, 2),
                           60: (470, 360, 120, 44), 45: (630, 360, 120, 44)},
    # the stones: the equipment 20 (its score 28 when inlaying), the five holes from rect 15 stepping by
    # rect 25's width (EquipRemoveStonesGUI.cs:63, EquipInsertStonesGUI.cs:94) below it, the stone's name
    # 26 and text 27, the gold cost (removing), the buttons
    'EquipRemoveStonesGUI': {**LEFT_PARTS, 15: (22, 214, 64, 64), 25: (22, 214, 78, 64), 33: (10, 298, 405, 82),
                             26: (16, 302, 395, 24), 27: (16, 328, 395, 48), 34: (10, 386, 200, 30),
                             35: (12, 389, 24, 24), 37: (40, 386, 100, 30), 36: (140, 386, 66, 30),
                             28: (60, 426, 130, 44), 56: (235, 426, 130, 44)},
    'EquipInsertStonesGUI': {**LEFT_PARTS, 28: (112, 200, 200, 22), 15: (22, 230, 64, 64), 25: (22, 230, 78, 64),
                             33: (10, 306, 405, 110), 26: (16, 310, 395, 24), 27: (16, 336, 395, 76),
                             56: (147, 426, 130, 44)},
    # fashion composing: three slots from rect 15 stepping by rect 25's width (FashionComposeGUI.cs:60-69);
    # crystal composing: its two slots 15 and 17 (CrystalComposeGUI.cs:65-68); the rule, 自动查找 and 合成
    'FashionComposeGUI': {**LEFT_PARTS, 15: (62, 208, 80, 80), 25: (62, 208, 110, 80), 33: (10, 298, 405, 120),
                          26: (16, 302, 60, 24), 27: (76, 302, 335, 112), 18: (60, 426, 130, 44), 56: (235, 426, 130, 44)},
    'CrystalComposeGUI': {**LEFT_PARTS, 15: (102, 208, 80, 80), 17: (242, 208, 80, 80), 33: (10, 298, 405, 120),
                          26: (16, 302, 60, 24), 27: (76, 302, 335, 112), 18: (60, 426, 130, 44), 56: (235, 426, 130, 44)},
    # the bags, one a rects[4].height down from row 0 (4, icon 5, name 6, text 7, rewards 8, time 9 and
    # its button 10: LotteryGUI.cs:96-134), under the title, close and the takes left
    'LotteryGUI': {0: (0, 0, 800, 480), 1: (250, 8, 300, 36), 2: (750, 4, 46, 46), 3: (20, 52, 500, 30),
                   4: (20, 88, 760, 92), 5: (30, 94, 80, 80), 6: (120, 94, 220, 28), 7: (120, 124, 380, 24),
                   8: (120, 150, 380, 24), 9: (510, 112, 120, 40), 10: (640, 110, 120, 44)},
    # the result's badge (16/15/21) on top, the rewards from 13/14 (line 10) each a rects[20].height down;
    # the lower line 8, the background 5 and 确定 17 move down (or grow) by the rows past the first
    # (FightOverGUI.cs:81-109)
    'FightOverGUI': {5: (0, 0, 320, 190), 7: (60, 6, 200, 56), 16: (110, 4, 100, 60), 15: (110, 4, 100, 60),
                     21: (110, 4, 100, 60), 6: (10, 68, 300, 2), 9: (10, 72, 300, 2), 12: (10, 80, 80, 30),
                     20: (0, 80, 320, 34), 13: (90, 80, 130, 30), 14: (220, 80, 90, 30), 10: (90, 110, 220, 2),
                     8: (10, 124, 300, 2), 17: (100, 134, 120, 44)},
    # 消费有礼 in the pay activities' panel: the rows in group 1, each a rects[3].height down, their parts
    # placed from row 3 at the group's origin (ConsumedGiftGUI.cs:93-101): the pack's name 18, its items
    # and prizes in the strip 14 (cells 49 stepping by rect 54's width, prize names 16, counts 56), 领取 95
    'ConsumedGiftGUI': {126: (0, 0, 610, 430), 2: (0, 0, 610, 40), 1: (5, 44, 600, 300), 3: (5, 44, 600, 100),
                        20: (5, 44, 600, 98), 18: (15, 48, 440, 26), 14: (15, 76, 440, 62), 54: (0, 0, 66, 62),
                        49: (15, 76, 60, 60), 16: (15, 76, 60, 22), 56: (41, 116, 34, 20), 95: (470, 70, 120, 40),
                        4: (5, 142, 600, 2), 29: (5, 350, 600, 76)},
    # feedback: the background 31 is the window; title and close along the top, the five types in a row
    # (frame, tick and caption inside each one's button), 内容： beside the text area 20, 取消 and 发送
    'FeedbackGUI': {31: (0, 0, 600, 400), 46: (5, 94, 590, 240), 32: (0, 0, 600, 50), 33: (10, 4, 42, 42),
                    34: (14, 8, 34, 34), 35: (200, 8, 200, 34), 97: (200, 8, 200, 34), 98: (550, 4, 46, 46),
                    96: (10, 60, 26, 26), 117: (10, 58, 66, 30), **{k: (76, 56, 514, 34) for k in (36, 37, 38, 39)},
                    1: (80, 58, 100, 30), 11: (84, 60, 26, 26), 24: (84, 60, 26, 26), 3: (112, 58, 68, 30),
                    16: (180, 58, 100, 30), 14: (184, 60, 26, 26), 10: (184, 60, 26, 26), 5: (212, 58, 68, 30),
                    18: (280, 58, 100, 30), 17: (284, 60, 26, 26), 13: (284, 60, 26, 26), 4: (312, 58, 68, 30),
                    19: (380, 58, 100, 30), 25: (384, 60, 26, 26), 15: (384, 60, 26, 26), 6: (412, 58, 68, 30),
                    30: (480, 58, 100, 30), 29: (484, 60, 26, 26), 27: (484, 60, 26, 26), 28: (512, 58, 68, 30),
                    2: (10, 100, 66, 30), 21: (80, 100, 500, 196), 20: (86, 104, 488, 188),
                    26: (10, 302, 66, 26), 49: (80, 304, 24, 24), 51: (108, 302, 472, 26),
                    54: (0, 336, 600, 64), 55: (0, 336, 600, 4), 23: (290, 346, 130, 44), 8: (290, 346, 130, 44),
                    22: (450, 346, 130, 44), 57: (450, 346, 130, 44), 9: (450, 346, 130, 44)},
    # another player's equipment: his eight slots (OtherPlayerEquipGUI.cs:51-59) in two columns, his name,
    # picture, guild and two fashions between them (时装 on each), his generals four a row from rect 1
    # stepping by rect 12's size with the level 36 in the cell (:69-78); 天机 50, 灵刃 51, 武器 54
    'OtherPlayerEquipGUI': {**{k: LEFT_PARTS[k] for k in (3, 4, 8, 14, 39, 40, 41, 45, 46)},
                            16: (16, 56, 64, 64), 22: (16, 124, 64, 64), 15: (16, 192, 64, 64), 20: (16, 260, 64, 64),
                            17: (345, 56, 64, 64), 21: (345, 124, 64, 64), 18: (345, 192, 64, 64), 19: (345, 260, 64, 64),
                            48: (90, 56, 245, 270), 25: (100, 58, 225, 28), 27: (100, 58, 225, 28), 47: (100, 88, 225, 136),
                            44: (100, 226, 225, 28), 49: (100, 226, 225, 28), 37: (130, 258, 64, 64), 42: (130, 258, 64, 64),
                            38: (230, 258, 64, 64), 43: (230, 258, 64, 64),
                            1: (16, 334, 64, 64), 12: (0, 0, 70, 70), 36: (16, 376, 62, 20),
                            50: (300, 334, 56, 56), 51: (360, 334, 56, 56), 54: (300, 400, 56, 56)},
    # his attributes beside it (window space; GUIResource adds x 425): his column and the role's, each a
    # header (type icon, name, 等级：) and twelve rows of caption, value box and value
    'OtherPlayerAttributeGUI': {3: (0, 0, 375, 50), 8: (0, 0, 375, 50), 4: (10, 5, 40, 40), 5: (90, 6, 195, 38),
                                100: (90, 6, 195, 38), 7: (320, 4, 50, 44), 39: (5, 52, 365, 424), 40: (5, 52, 365, 2),
                                41: (5, 474, 365, 2), 45: (5, 52, 2, 424), 46: (368, 52, 2, 424), 30: (8, 54, 359, 60),
                                18: (12, 58, 26, 26), 11: (42, 58, 140, 26), 102: (42, 86, 56, 26), 1: (98, 86, 80, 26),
                                29: (190, 58, 26, 26), 88: (220, 58, 140, 26), 19: (220, 86, 56, 26), 20: (276, 86, 80, 26),
                                43: (188, 439, 178, 27),
                                **{k: r for i, (a, b, v, sa, sb, sv) in enumerate([
                                    (9, 16, 14, 21, 22, 23), (12, 17, 15, 24, 27, 28), (44, 48, 47, 31, 32, 33),
                                    (49, 50, 51, 34, 35, 36), (52, 53, 54, 37, 38, 42), (55, 56, 57, 70, 71, 72),
                                    (58, 59, 60, 73, 74, 75), (61, 62, 63, 76, 77, 78), (64, 65, 66, 79, 80, 81),
                                    (67, 68, 69, 82, 83, 84), (6, 13, 10, 85, 86, 87), (25, 26, 89, 90, 91, 92)])
                                   for k, r in ((a, (10, 120 + 29 * i, 76, 27)), (b, (88, 121 + 29 * i, 92, 25)),
                                                (v, (88, 120 + 29 * i, 88, 27)), (sa, (190, 120 + 29 * i, 76, 27)),
                                                (sb, (268, 121 + 29 * i, 92, 25)), (sv, (268, 120 + 29 * i, 88, 27)))}},
    # the register: the master rows in group 10 and the apprentice rows in group 11, each from its row
    # template (5, 8) at the group's origin, a row's height down (MentorshipRegisterGUI.cs:366-441), with
    # their column headers above; the chosen row's details below them, the buttons along the bottom
    'MentorshipRegisterGUI': {**{k: (0, 0, 800, 480) for k in range(31, 40)}, 4: (250, 4, 300, 42),
                              100: (300, 8, 200, 36), 9: (750, 4, 46, 46),
                              3: (20, 52, 370, 28), 1: (410, 52, 370, 28),
                              **{k: (20, 82, 370, 210) for k in (12, 111, 112, 113, 114, 115, 62, 117, 118)},
                              **{k: (20, 82, 370, 30) for k in (41, 43, 58)},
                              61: (20, 82, 110, 30), 13: (130, 82, 2, 30), 63: (132, 82, 70, 30), 64: (202, 82, 2, 30),
                              79: (204, 82, 90, 30), 80: (294, 82, 2, 30), 81: (296, 82, 94, 30),
                              10: (20, 114, 370, 176), 5: (20, 114, 370, 44), 17: (20, 114, 110, 44),
                              18: (132, 114, 70, 44), 19: (204, 114, 90, 44), 20: (296, 114, 94, 44),
                              **{k: (410, 82, 370, 210) for k in (16, 21, 22, 23, 24, 26, 27, 28, 29)},
                              30: (410, 82, 370, 30), 42: (410, 82, 150, 30), 44: (560, 82, 2, 30),
                              45: (562, 82, 100, 30), 46: (662, 82, 2, 30), 54: (664, 82, 116, 30),
                              11: (410, 114, 370, 176), 8: (410, 114, 370, 44), 55: (410, 114, 150, 44),
                              56: (562, 114, 100, 44), 59: (664, 114, 116, 44),
                              **{k: (20, 296, 760, 126) for k in (60, 65, 66, 67, 68, 72, 74, 75, 77)},
                              78: (20, 300, 760, 28), 82: (20, 332, 760, 28), 83: (20, 364, 760, 28),
                              84: (30, 300, 70, 28), 85: (100, 300, 150, 28), 86: (260, 300, 80, 28),
                              87: (340, 300, 80, 28), 88: (430, 300, 60, 28), 89: (490, 300, 130, 28),
                              90: (30, 332, 100, 28), 91: (130, 332, 640, 86), 92: (20, 424, 760, 2),
                              6: (20, 430, 130, 44), 93: (160, 430, 130, 44), 97: (500, 430, 130, 44),
                              95: (640, 430, 130, 44)},
    # the raise-power links: slot i's icon 2 and button 13 (placed from slot 14 at the strip group 15's
    # origin) i * rects[14].width along the strip (RaiseZhanLiGUI.cs:393-406); the title, text and buttons
    'RaiseZhanLiGUI': {24: (0, 0, 600, 360), 129: (10, 50, 580, 300), 3: (0, 0, 600, 50), 4: (10, 5, 40, 40),
                       8: (150, 4, 300, 42), 42: (150, 4, 300, 42), 47: (200, 8, 200, 34), 29: (550, 4, 46, 46),
                       39: (5, 52, 590, 304), 40: (5, 52, 590, 2), 41: (5, 354, 590, 2), 45: (5, 52, 2, 304),
                       46: (593, 52, 2, 304), 22: (20, 58, 560, 30), 131: (20, 96, 560, 2), 132: (20, 262, 560, 2),
                       15: (30, 104, 540, 154), 14: (30, 104, 135, 154), 2: (52, 110, 90, 90), 13: (47, 206, 100, 44),
                       77: (10, 280, 580, 70), 35: (130, 292, 150, 44), 56: (320, 292, 150, 44)},
})

def strip(text):
    """Comments and (for `code`) string contents blanked, offsets kept: returns (with_strings, code)."""
    keep, code = list(text), list(text)
    pat = re.compile(r'//[^\n]*|/\*.*?\*/|@"(?:[^"]|"")*"|"(?:\\.|[^"\\\n])*"|\'(?:\\.|[^\'\\\n])*\'', re.S)
    for m in pat.finditer(text):
        a, b = m.span()
        blank = [c if c == '\n' else ' ' for c in text[a:b]]
        if m.group().startswith(('//', '/*')):
            keep[a:b] = blank
            code[a:b] = blank
        else:
            q = a + (text[a] == '@')
            code[q + 1:b - 1] = blank[q + 1 - a:b - 1 - a]
    return ''.join(keep), ''.join(code)

def close(code, i, o='(', c=')'):
    """Index after the bracket matching the one opened just before i."""
    d = 1
    while d:
        d += (code[i] == o) - (code[i] == c)
        i += 1
    return i

files = {}
for path in sorted(glob.glob(os.path.join(SRC, '*.cs'))):
    if os.path.basename(path) != 'GUIResource.cs':
        files[os.path.basename(path)] = strip(open(path, encoding='utf-8-sig', errors='replace').read())

# ---- named constants: const int fields and enum members, under every dotted suffix of their type path
consts = {}  # name -> list of (file, value)
def types_at(code):
    spans = []
    for m in re.finditer(r'\b(class|struct|enum|interface)\s+(\w+)[^{;]*\{', code):
        spans.append((m.end(), close(code, m.end(), '{', '}'), m.group(2), m.group(1)))
    return spans
def register(fname, path, value):
    for k in range(len(path)):
        consts.setdefault('.'.join(path[k:]), []).append((fname, value))
def const_value(expr, fname, local):
    expr = re.sub(r'\(\s*(int|short|byte|long)\s*\)', '', expr.strip())
    expr = re.sub(r'(?<!\w)[A-Za-z_][\w.]*', lambda m: str(local[m.group()] if m.group() in local else lookup(m.group(), fname)), expr)
    return int(eval(expr.replace('/', '//')))
def lookup(name, fname):
    name = re.sub(r'\s+', '', name)
    c = consts.get(name, [])
    same = [v for f, v in c if f == fname]
    vals = set(same) if same or '.' not in name else set(v for f, v in c)
    if len(vals) != 1:
        raise KeyError(name)
    return vals.pop()
for _ in range(3):  # repeated, so constants defined from later ones resolve (a repeat adds equal values)
    for fname, (_, code) in files.items():
        spans = types_at(code)
        def path_of(pos):
            return [s[2] for s in spans if s[0] <= pos < s[1]]
        for a, b, _, kind in spans:
            if kind != 'enum':
                continue
            val, local = -1, {}
            for item in code[a:b - 1].split(','):
                m = re.match(r'\s*(\w+)\s*(?:=\s*(.+))?$', item.strip(), re.S)
                if not m:
                    continue
                try:
                    val = const_value(m.group(2), fname, local) if m.group(2) else val + 1
                except Exception:
                    break
                local[m.group(1)] = val
                register(fname, path_of(a) + [m.group(1)], val)
        for m in re.finditer(r'\bconst\s+(?:int|short|byte)\s+([^;]+);', code):
            for decl in m.group(1).split(','):
                name, _, expr = decl.partition('=')
                try:
                    register(fname, path_of(m.start()) + [name.strip()], const_value(expr, fname, {}))
                except Exception:
                    pass

# ---- key expressions
class Unresolved(Exception):
    pass

def find_loop(code, var, pos):
    """The header match (start, op, bound, step) of the innermost for loop on var whose body holds pos."""
    pat = re.compile(r'\bfor\s*\(\s*(?:int\s+|var\s+)?%s\s*=\s*([^;]+);\s*%s\s*(<=|<|>=|>)\s*([^;]+);([^)]*)\)'
                     % (var, var))
    found = None
    for m in pat.finditer(code, 0, pos):
        j = m.end()
        while code[j].isspace():
            j += 1
        end = close(code, j + 1, '{', '}') if code[j] == '{' else code.index(';', j)
        if pos < end:
            found = m
    return found

def values(expr, fname, pos, depth=0):
    """Every value expr may take at pos, as a set."""
    code = files[fname][1]
    expr = re.sub(r'\(\s*(int|short|byte|long)\s*\)', '', expr)
    expr = re.sub(r'\bthis\s*\.\s*', '', expr)
    expr = re.sub(r'(?<![\w.])0+(?=\d)', '', expr)
    ranges = []
    def sub(m):
        name = re.sub(r'\s+', '', m.group(1))
        is_array = m.group(2)
        key = 'v%d' % len(ranges)
        if is_array:
            arr = re.search(r'\b%s\s*=\s*(?:new\s+int\s*\[\s*\]\s*)?\{([^}]*)\}' % re.escape(name.split('.')[-1]), code)
            if not arr:
                raise Unresolved(name + '[]')
            ranges.append((key, set().union(*[values(x, fname, arr.start(), depth + 1)
                                               for x in arr.group(1).split(',') if x.strip()])))
        else:
            try:
                ranges.append((key, {lookup(name, fname)}))
            except KeyError:
                ranges.append((key, variable(name, fname, pos, depth)))
        return key
    expr = re.sub(r'(?<!\w)([A-Za-z_]\w*(?:\s*\.\s*[A-Za-z_]\w*)*)(\s*\[[^\]]*\])?', sub, expr)
    if depth > 5 or not re.fullmatch(r'[\w\s+\-*/%()]*', expr):
        raise Unresolved(expr)
    out = set()
    for combo in product(*[sorted(r) for _, r in ranges]):
        env = dict(zip([k for k, _ in ranges], combo))
        try:
            out.add(int(eval('(%s)' % expr.replace('/', '//'), {}, env)))
        except Exception:
            raise Unresolved(expr)
    return out

def variable(name, fname, pos, depth):
    code = files[fname][1]
    if not re.fullmatch(r'\w+', name):
        raise Unresolved(name)
    loop = find_loop(code, name, pos)
    assigns = [m for m in re.compile(r'(?<![\w.])%s\s*=(?!=)\s*([^;]+);' % name).finditer(code, 0, pos)
               if not re.search(r'\bfor\s*\(\s*(int\s+|var\s+)?$', code[max(0, m.start() - 20):m.start()])]
    if assigns and (not loop or assigns[-1].start() > loop.start()):
        return values(assigns[-1].group(1), fname, assigns[-1].start(), depth + 1)
    if not loop:
        raise Unresolved(name)
    start = values(loop.group(1), fname, loop.start(), depth + 1)
    op, step = loop.group(2), loop.group(4)
    try:
        bound = values(loop.group(3), fname, loop.start(), depth + 1)
    except Unresolved:
        guard = re.search(r'\bif\s*\(\s*%s\s*(<=|<)\s*(\d+)\s*\)' % name, code[loop.end():pos])
        if guard:
            op, bound = guard.group(1), {int(guard.group(2))}
        else:
            warn.add('%s: loop %s bound "%s" unknown, %d iterations assumed'
                     % (fname, name, loop.group(3).strip(), LOOP_GUESS))
            op, bound = '<', {min(start) + LOOP_GUESS}
    a, b = min(start), max(bound)
    if '--' in step or op.startswith('>'):
        return set(range(b + (op == '>'), a + 1))
    return set(range(a, b + (op == '<=')))

# ---- windows: GUIResource variables, the names they load, the keys read through them
warn = set()
layouts = {}  # name -> {'rects': {key: const}, 'images': {key: const}, 'frames': set()}
def res_var(v):
    return re.sub(r'\s+', '', re.sub(r'\[[^\]]*\]$', '', re.sub(r'^this\s*\.\s*', '', v)))

for fname, (text, code) in files.items():
    owners = {}
    for m in re.finditer(r'([\w.\[\]]+)\s*=\s*new\s+GUIResource\s*\(\s*', code):
        arg = text[m.end():close(code, m.end()) - 1].split(',')[0].strip()
        if arg.lstrip('@').startswith('"'):
            names = {arg.lstrip('@').strip('"')}
        else:
            names = set(re.findall(r'\b%s\s*=\s*"([^"]*)"' % re.escape(arg), text[:m.start()]))
            if not names:
                warn.add('%s: layout name %s unresolved' % (fname, arg))
        owners.setdefault(res_var(m.group(1)), set()).update(names)
        for n in names:
            layouts.setdefault(n, {'rects': {}, 'images': {}, 'frames': set()})
    if not owners:
        continue
    frames = set()
    for m in re.finditer(r'\b(BeginGroup|BeginScrollView|BeginArea)\s*\(', code):
        end = m.end()
        depth, j = 0, end
        while depth or code[j] not in ',)':
            depth += (code[j] in '([{') - (code[j] in ')]}')
            j += 1
        frames.update(range(end, j))
    for m in re.finditer(r'([\w.]+(?:\s*\[[^\]]*\])?)\s*\.\s*(rects|images)\s*\[', code):
        var = res_var(m.group(1))
        if var not in owners:
            warn.add('%s: %s.%s read from an unknown GUIResource' % (fname, var, m.group(2)))
            continue
        expr = code[m.end():close(code, m.end(), '[', ']') - 1]
        try:
            keys = values(expr, fname, m.start())
        except Unresolved as e:
            warn.add('%s: key %s.%s[%s] unresolved (%s)' % (fname, var, m.group(2), ' '.join(expr.split()), e))
            continue
        named = None
        ident = re.fullmatch(r'\s*(?:\(\s*int\s*\)\s*)?([A-Za-z_]\w*(?:\s*\.\s*\w+)*)\s*', expr)
        if ident and len(keys) == 1:
            try:
                lookup(ident.group(1), fname)
                named = re.sub(r'\s+', '', ident.group(1)).split('.')[-1]
            except KeyError:
                pass
        for n in owners[var]:
            got = layouts[n][m.group(2)]
            for k in keys:
                if named or k not in got:
                    got[k] = named or got.get(k)
            if m.group(2) == 'rects' and m.start() in frames:
                layouts[n]['frames'].update(keys)

# ---- files
def write(name, d):
    w, h = SIZES.get(name, (W, H))
    frames = d['frames']
    placed = PLACE.get(name, {})
    cells = sorted(k for k in d['rects'] if k not in frames and k not in placed)
    cols = max(1, math.ceil(math.sqrt(len(cells) * w / h)))
    rows = max(1, math.ceil(len(cells) / cols))
    cw, ch = w // cols, h // rows
    rects = [(k, 0, 0, w, h) for k in sorted(frames & set(d['rects']))]
    rects += [(k, (i % cols) * cw + 1, (i // cols) * ch + 1, cw - 2, ch - 2) for i, k in enumerate(cells)]
    rects = [r for r in rects if r[0] not in placed] + [(k,) + tuple(v) for k, v in placed.items()]
    out = struct.pack('<iih', w, h, len(rects))
    for r in sorted(rects):
        out += struct.pack('<iiiii', *r)
    out += struct.pack('<h', len(d['images']))
    for k in sorted(d['images']):
        b = (d['images'][k] or '%s_%d' % (name, k)).encode('utf-8')
        out += struct.pack('<ih', k, len(b)) + b
    with open(os.path.join(HERE, 'Layout', name + '.bytes'), 'wb') as f:
        f.write(out)

os.makedirs(os.path.join(HERE, 'Layout'), exist_ok=True)
for old in glob.glob(os.path.join(HERE, 'Layout', '*.bytes')):
    os.remove(old)
for name in sorted(layouts):
    write(name, layouts[name])
with open(os.path.join(HERE, 'layout'), 'w') as f:
    f.write('\n'.join(sorted(layouts)))
for w in sorted(warn):
    print(w)
print('%d layouts written' % len(layouts))
