/*
 * Builds the whole drawing state of the fight screen in one pass. Init loads textures from
 * Resources, wraps some of them in Button objects, sets up GUIStyles and computes every layout
 * Rect by multiplying fixed design coordinates by Utils.scaleX, Utils.scaleY or
 * Utils.imageScaleX/Y. Each result is stored in a field of the partial class, so every value is
 * captured once; if the scale factors or the Screen size change after Init, nothing here updates.
 * Init must therefore run after those factors and the screen size are set. Some steps depend on
 * earlier ones in the same method: menuStyle needs twinklyTexture, and the guide-arrow sizes read
 * the widths of textures loaded just before them.
 */
using UnityEngine;
using System.Collections;

public partial class FightGUI : MonoBehaviour
{

	/// <summary>
	/// Init assigns fresh objects instead of editing old ones, so calling it again resets the
	/// screen. The notification lists start empty again, rotateAngle returns to 0,
	/// isNeedDrawMenuTwinkle returns to false, and gdata becomes a new hidden GuiData at the
	/// origin.
	/// </summary>
	void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.x = 0;
		gdata.y = 0;
		gdata.id = GUIDef.GUI_FightGUI;

		Texture2D hData;
		Texture2D pData;

		// Resources.Load returns null when no asset exists at the path or the asset is not a
		// Texture2D. The as cast then yields null instead of throwing, so a missing image shows up
		// later as a null field rather than as an exception inside Init.
		hData = Resources.Load("UI3/sys1_zjm_gongjikuang", typeof(Texture2D)) as Texture2D;
		pData = Resources.Load("UI3/sys1_zjm_gongjikuang_down", typeof(Texture2D)) as Texture2D;
		// hData and pData are reused locals. They are reassigned to the skill-button images next,
		// and that does not change the button already created, because the variables only hold
		// references.
		normalAttackBtn = new Button(0, hData, pData);

		texSkillUnLock = Resources.Load("UI3/sys1_jinengsuoding", typeof(Texture2D)) as Texture2D;
		hData = Resources.Load("UI3/sys1_zhujiemian_jineng_up", typeof(Texture2D)) as Texture2D;
		pData = Resources.Load("UI3/sys1_zhujiemian_jineng_down", typeof(Texture2D)) as Texture2D;
		// All four skill buttons are built with the same two texture objects, so they share their
		// images; only texSkillUnLock is loaded separately.
		skillButton_1 = new Button(0, hData, pData);
		skillButton_2 = new Button(0, hData, pData);
		skillButton_3 = new Button(0, hData, pData);
		skillButton_4 = new Button(0, hData, pData);
		// There are five rects, the same count as the buttons created above; the first is a
		// 107-unit square and the rest are 73-unit squares. Heights use scaleX like the widths, so
		// each stays square under uneven scaling: with scaleX 2 and scaleY 1.5, entry 0 becomes x
		// 1330, y 519, with width and height 214.
		buttonRects = new Rect[5];
		buttonRects[0] = new Rect(665 * Utils.scaleX, 346 * Utils.scaleY, 107 * Utils.scaleX, 107 * Utils.scaleX);
		buttonRects[1] = new Rect(717 * Utils.scaleX, 253 * Utils.scaleY, 73 * Utils.scaleX, 73 * Utils.scaleX);
		buttonRects[2] = new Rect(639 * Utils.scaleX, 266 * Utils.scaleY, 73 * Utils.scaleX, 73 * Utils.scaleX);
		buttonRects[3] = new Rect(582 * Utils.scaleX, 321 * Utils.scaleY, 73 * Utils.scaleX, 73 * Utils.scaleX);
		buttonRects[4] = new Rect(573 * Utils.scaleX, 397 * Utils.scaleY, 73 * Utils.scaleX, 73 * Utils.scaleX);

		texLevelBG = Resources.Load("UI3/sys1_zhujiemian_dengjibeijing", typeof(Texture2D)) as Texture2D;
		texExpBar = Resources.Load("UI3/sys1_zjm_jingyan", typeof(Texture2D)) as Texture2D;

		texHP = Resources.Load("UI3/sys1_zjm_xuetiao", typeof(Texture2D)) as Texture2D;
		texMP = Resources.Load("UI3/sys1_zjm_mofa", typeof(Texture2D)) as Texture2D;

		texPlayerBG = Resources.Load("UI3/sys1_zjm_zhujue_di", typeof(Texture2D)) as Texture2D;
		sinewBar = Resources.Load("UI3/sys1_zjm_tili", typeof(Texture2D)) as Texture2D;
		texHPGrey = Resources.Load("UI3/sys1_zjm_xuetiaohuise", typeof(Texture2D)) as Texture2D;
		// Every value in this panel, including the vertical ones, is multiplied by scaleX. The
		// player panel therefore keeps its proportions and grows uniformly from the top-left
		// corner whatever scaleY is. Entries 5 and 6 start at a negative x, just left of the
		// screen edge.
		playerHPMPRects = new Rect[9];
		playerHPMPRects[0] = new Rect(3 * Utils.scaleX, 7 * Utils.scaleX, 195 * Utils.scaleX, 61 * Utils.scaleX);
		playerHPMPRects[1] = new Rect(8 * Utils.scaleX, 7 * Utils.scaleX, 66 * Utils.scaleX, 66 * Utils.scaleX);
		playerHPMPRects[2] = new Rect(76 * Utils.scaleX, 29 * Utils.scaleX, 108 * Utils.scaleX, 10 * Utils.scaleX);
		playerHPMPRects[3] = new Rect(76 * Utils.scaleX, 41 * Utils.scaleX, 108 * Utils.scaleX, 10 * Utils.scaleX);
		playerHPMPRects[4] = new Rect(76 * Utils.scaleX, 53 * Utils.scaleX, 108 * Utils.scaleX, 10 * Utils.scaleX);
		playerHPMPRects[5] = new Rect(-1 * Utils.scaleX, 38 * Utils.scaleX, 33 * Utils.scaleX, 35 * Utils.scaleX);
		playerHPMPRects[6] = new Rect(-3 * Utils.scaleX, 47 * Utils.scaleX, 36 * Utils.scaleX, 19 * Utils.scaleX);
		playerHPMPRects[7] = new Rect(76 * Utils.scaleX, 30 * Utils.scaleX, 108 * Utils.scaleX, 19 * Utils.scaleX);
		playerHPMPRects[8] = new Rect(79 * Utils.scaleX, 32 * Utils.scaleX, 103 * Utils.scaleX, 18 * Utils.scaleX);

		// mountRect and wingRect are the same 60-unit square at the same height, 63 units apart
		// horizontally.
		mountRect = new Rect(5 * Utils.scaleX, 64 * Utils.scaleX, 60 * Utils.scaleX, 60 * Utils.scaleX);
		mountUpTex = Resources.Load("UI3/sys1_zjm_shangqi_up", typeof(Texture2D)) as Texture2D;
		mountDownTex = Resources.Load("UI3/sys1_zjm_shangqi_down", typeof(Texture2D)) as Texture2D;

		wingRect = new Rect(68 * Utils.scaleX, 64 * Utils.scaleX, 60 * Utils.scaleX, 60 * Utils.scaleX);
		wingUpTex = Resources.Load("UI3/sys1_zjm_chibang_up", typeof(Texture2D)) as Texture2D;
		wingDownTex = Resources.Load("UI3/sys1_zjm_chibang_down", typeof(Texture2D)) as Texture2D;

		// Ten buff slots of the same size sit in one row at y 4, mostly 22 units apart, from x 91
		// to 290.
		buffRects = new Rect[10];

		buffRects[0] = new Rect(91 * Utils.scaleX, 4 * Utils.scaleX, 18 * Utils.scaleX, 18 * Utils.scaleX);
		buffRects[1] = new Rect(113 * Utils.scaleX, 4 * Utils.scaleX, 18 * Utils.scaleX, 18 * Utils.scaleX);
		buffRects[2] = new Rect(135 * Utils.scaleX, 4 * Utils.scaleX, 18 * Utils.scaleX, 18 * Utils.scaleX);
		buffRects[3] = new Rect(157 * Utils.scaleX, 4 * Utils.scaleX, 18 * Utils.scaleX, 18 * Utils.scaleX);
		buffRects[4] = new Rect(179 * Utils.scaleX, 4 * Utils.scaleX, 18 * Utils.scaleX, 18 * Utils.scaleX);
		buffRects[5] = new Rect(202 * Utils.scaleX, 4 * Utils.scaleX, 18 * Utils.scaleX, 18 * Utils.scaleX);
		buffRects[6] = new Rect(224 * Utils.scaleX, 4 * Utils.scaleX, 18 * Utils.scaleX, 18 * Utils.scaleX);
		buffRects[7] = new Rect(246 * Utils.scaleX, 4 * Utils.scaleX, 18 * Utils.scaleX, 18 * Utils.scaleX);
		buffRects[8] = new Rect(268 * Utils.scaleX, 4 * Utils.scaleX, 18 * Utils.scaleX, 18 * Utils.scaleX);
		buffRects[9] = new Rect(290 * Utils.scaleX, 4 * Utils.scaleX, 18 * Utils.scaleX, 18 * Utils.scaleX);

		// The two buff-number styles differ only in text colour, entry 2 versus entry 11 of
		// CommonText.textColors. Both anchor text lower-right and turn wrapping off, so long
		// numbers never break onto a second line.
		propsBuffnumStyle = new GUIStyle();
		propsBuffnumStyle.normal.textColor = CommonText.textColors[2];
		propsBuffnumStyle.alignment = TextAnchor.LowerRight;
		propsBuffnumStyle.font = CommonFont.commonFont;
		propsBuffnumStyle.fontSize = CommonFont.miniSize;
		propsBuffnumStyle.wordWrap = false;

		propsBuffnumStyle2 = new GUIStyle();
		propsBuffnumStyle2.normal.textColor = CommonText.textColors[11];
		propsBuffnumStyle2.alignment = TextAnchor.LowerRight;
		propsBuffnumStyle2.font = CommonFont.commonFont;
		propsBuffnumStyle2.fontSize = CommonFont.miniSize;
		propsBuffnumStyle2.wordWrap = false;

		// These follow the same pairing as the buff styles: two centred styles that differ only in
		// colour index, 2 versus 11.
		playerHpMpNumStyle = new GUIStyle();
		playerHpMpNumStyle.normal.textColor = CommonText.textColors[2];
		playerHpMpNumStyle.alignment = TextAnchor.MiddleCenter;
		playerHpMpNumStyle.font = CommonFont.commonFont;
		playerHpMpNumStyle.fontSize = CommonFont.miniSize;
		playerHpMpNumStyle.wordWrap = false;

		playerHpMpNumStyle2 = new GUIStyle();
		playerHpMpNumStyle2.normal.textColor = CommonText.textColors[11];
		playerHpMpNumStyle2.alignment = TextAnchor.MiddleCenter;
		playerHpMpNumStyle2.font = CommonFont.commonFont;
		playerHpMpNumStyle2.fontSize = CommonFont.miniSize;
		playerHpMpNumStyle2.wordWrap = false;

		// The member arrays are parallel: index n in every member*Rects array places part of the
		// same slot. For example, background 0 is at 8,129 and head 0 is at 12,130. Indices 0 and
		// 1 form a left column near x 8, and indices 2 to 4 form a right column near x 652.
		memberBgRects = new Rect[5];
		memberBgRects[0] = new Rect(8 * Utils.scaleX, 129 * Utils.scaleX, 137 * Utils.scaleX, 43 * Utils.scaleX);
		memberBgRects[1] = new Rect(8 * Utils.scaleX, 180 * Utils.scaleX, 137 * Utils.scaleX, 43 * Utils.scaleX);
		memberBgRects[2] = new Rect(652 * Utils.scaleX, 36 * Utils.scaleX, 137 * Utils.scaleX, 43 * Utils.scaleX);
		memberBgRects[3] = new Rect(652 * Utils.scaleX, 106 * Utils.scaleX, 137 * Utils.scaleX, 43 * Utils.scaleX);
		memberBgRects[4] = new Rect(652 * Utils.scaleX, 173 * Utils.scaleX, 137 * Utils.scaleX, 43 * Utils.scaleX);

		memberHeadRects = new Rect[5];
		memberHeadRects[0] = new Rect(12 * Utils.scaleX, 130 * Utils.scaleX, 45 * Utils.scaleX, 45 * Utils.scaleX);
		memberHeadRects[1] = new Rect(12 * Utils.scaleX, 181 * Utils.scaleX, 45 * Utils.scaleX, 45 * Utils.scaleX);
		memberHeadRects[2] = new Rect(657 * Utils.scaleX, 36 * Utils.scaleX, 45 * Utils.scaleX, 45 * Utils.scaleX);
		memberHeadRects[3] = new Rect(657 * Utils.scaleX, 107 * Utils.scaleX, 45 * Utils.scaleX, 45 * Utils.scaleX);
		memberHeadRects[4] = new Rect(656 * Utils.scaleX, 174 * Utils.scaleX, 45 * Utils.scaleX, 45 * Utils.scaleX);

		memberHpRects = new Rect[5];
		memberHpRects[0] = new Rect(61 * Utils.scaleX, 146 * Utils.scaleX, 72 * Utils.scaleX, 10 * Utils.scaleX);
		memberHpRects[1] = new Rect(61 * Utils.scaleX, 197 * Utils.scaleX, 72 * Utils.scaleX, 10 * Utils.scaleX);
		memberHpRects[2] = new Rect(705 * Utils.scaleX, 53 * Utils.scaleX, 72 * Utils.scaleX, 10 * Utils.scaleX);
		memberHpRects[3] = new Rect(705 * Utils.scaleX, 123 * Utils.scaleX, 72 * Utils.scaleX, 10 * Utils.scaleX);
		memberHpRects[4] = new Rect(705 * Utils.scaleX, 189 * Utils.scaleX, 72 * Utils.scaleX, 10 * Utils.scaleX);

		memberMpRects = new Rect[5];
		memberMpRects[0] = new Rect(61 * Utils.scaleX, 157 * Utils.scaleX, 72 * Utils.scaleX, 10 * Utils.scaleX);
		memberMpRects[1] = new Rect(61 * Utils.scaleX, 208 * Utils.scaleX, 72 * Utils.scaleX, 10 * Utils.scaleX);
		memberMpRects[2] = new Rect(705 * Utils.scaleX, 64 * Utils.scaleX, 72 * Utils.scaleX, 10 * Utils.scaleX);
		memberMpRects[3] = new Rect(705 * Utils.scaleX, 134 * Utils.scaleX, 72 * Utils.scaleX, 10 * Utils.scaleX);
		memberMpRects[4] = new Rect(705 * Utils.scaleX, 200 * Utils.scaleX, 72 * Utils.scaleX, 10 * Utils.scaleX);

		memberLevelBgRects = new Rect[5];
		memberLevelBgRects[0] = new Rect(1 * Utils.scaleX, 148 * Utils.scaleX, 26 * Utils.scaleX, 27 * Utils.scaleX);
		memberLevelBgRects[1] = new Rect(1 * Utils.scaleX, 199 * Utils.scaleX, 26 * Utils.scaleX, 27 * Utils.scaleX);
		memberLevelBgRects[2] = new Rect(647 * Utils.scaleX, 56 * Utils.scaleX, 26 * Utils.scaleX, 26 * Utils.scaleX);
		memberLevelBgRects[3] = new Rect(647 * Utils.scaleX, 126 * Utils.scaleX, 26 * Utils.scaleX, 26 * Utils.scaleX);
		memberLevelBgRects[4] = new Rect(647 * Utils.scaleX, 193 * Utils.scaleX, 26 * Utils.scaleX, 26 * Utils.scaleX);

		memberNameRects = new Rect[5];
		memberNameRects[0] = new Rect(57 * Utils.scaleX, 125 * Utils.scaleX, 83 * Utils.scaleX, 16 * Utils.scaleX);
		memberNameRects[1] = new Rect(57 * Utils.scaleX, 177 * Utils.scaleX, 83 * Utils.scaleX, 16 * Utils.scaleX);
		memberNameRects[2] = new Rect(701 * Utils.scaleX, 34 * Utils.scaleX, 83 * Utils.scaleX, 16 * Utils.scaleX);
		memberNameRects[3] = new Rect(701 * Utils.scaleX, 104 * Utils.scaleX, 83 * Utils.scaleX, 15 * Utils.scaleX);
		memberNameRects[4] = new Rect(701 * Utils.scaleX, 171 * Utils.scaleX, 83 * Utils.scaleX, 15 * Utils.scaleX);

		memberLevelRects = new Rect[5];
		memberLevelRects[0] = new Rect(-3 * Utils.scaleX, 154 * Utils.scaleX, 31 * Utils.scaleX, 17 * Utils.scaleX);
		memberLevelRects[1] = new Rect(-3 * Utils.scaleX, 206 * Utils.scaleX, 31 * Utils.scaleX, 17 * Utils.scaleX);
		memberLevelRects[2] = new Rect(644 * Utils.scaleX, 62 * Utils.scaleX, 31 * Utils.scaleX, 17 * Utils.scaleX);
		memberLevelRects[3] = new Rect(644 * Utils.scaleX, 132 * Utils.scaleX, 31 * Utils.scaleX, 16 * Utils.scaleX);
		memberLevelRects[4] = new Rect(644 * Utils.scaleX, 200 * Utils.scaleX, 31 * Utils.scaleX, 16 * Utils.scaleX);

		// memberClickRects repeats memberBgRects value for value, so the clickable area matches
		// the drawn background. Because they are separate arrays of structs, either one can be
		// changed without moving the other.
		memberClickRects = new Rect[5];
		memberClickRects[0] = new Rect(8 * Utils.scaleX, 129 * Utils.scaleX, 137 * Utils.scaleX, 43 * Utils.scaleX);
		memberClickRects[1] = new Rect(8 * Utils.scaleX, 180 * Utils.scaleX, 137 * Utils.scaleX, 43 * Utils.scaleX);
		memberClickRects[2] = new Rect(652 * Utils.scaleX, 36 * Utils.scaleX, 137 * Utils.scaleX, 43 * Utils.scaleX);
		memberClickRects[3] = new Rect(652 * Utils.scaleX, 106 * Utils.scaleX, 137 * Utils.scaleX, 43 * Utils.scaleX);
		memberClickRects[4] = new Rect(652 * Utils.scaleX, 173 * Utils.scaleX, 137 * Utils.scaleX, 43 * Utils.scaleX);

		memberAiFlagRects = new Rect[5];
		memberAiFlagRects[0] = new Rect(140 * Utils.scaleX, 125 * Utils.scaleX, 21 * Utils.scaleX, 21 * Utils.scaleX);
		memberAiFlagRects[1] = new Rect(140 * Utils.scaleX, 177 * Utils.scaleX, 21 * Utils.scaleX, 21 * Utils.scaleX);
		memberAiFlagRects[2] = new Rect(784 * Utils.scaleX, 34 * Utils.scaleX, 21 * Utils.scaleX, 43 * Utils.scaleX);
		memberAiFlagRects[3] = new Rect(784 * Utils.scaleX, 104 * Utils.scaleX, 21 * Utils.scaleX, 21 * Utils.scaleX);
		memberAiFlagRects[4] = new Rect(784 * Utils.scaleX, 171 * Utils.scaleX, 21 * Utils.scaleX, 21 * Utils.scaleX);
		memberAiFlatTex = Resources.Load("UI3/sys1_zhudui_jiqiren", typeof(Texture2D)) as Texture2D;

		// The second boss rect lies inside the first: x 297 to 550 within 244 to 557, and y 77 to
		// 87 within 48 to 107.
		bossHPRects = new Rect[2];
		bossHPRects[0] = new Rect(244 * Utils.scaleX, 48 * Utils.scaleX, 313 * Utils.scaleX, 59 * Utils.scaleX);
		bossHPRects[1] = new Rect(297 * Utils.scaleX, 77 * Utils.scaleX, 253 * Utils.scaleX, 10 * Utils.scaleX);

		bossBG = Resources.Load("UI3/sys1_zjm_boss_di", typeof(Texture2D)) as Texture2D;
		bossHP = Resources.Load("UI3/sys1_zjm_boss_xue", typeof(Texture2D)) as Texture2D;

		notifications = new ArrayList();
		notificationsToRemove = new ArrayList();

		deathWarning = Resources.Load("UI3/sys1_fuben_jingbao", typeof(Texture2D)) as Texture2D;
		countDownStyle = new GUIStyle();
		// The f suffix forces float division. 101 / 255 in integers would be 0, while 101 / 255f
		// is about 0.396, inside the 0 to 1 range that Color expects.
		countDownStyle.normal.textColor = new Color(101 / 255f, 252 / 255f, 1 / 255f);
		countDownStyle.alignment = TextAnchor.MiddleCenter;
		countDownStyle.font = CommonFont.commonFont;
		countDownStyle.fontSize = CommonFont.normalSize;

		countDownRect1 = new Rect(415 * Utils.scaleX, 127 * Utils.scaleY, 115 * Utils.scaleX, 28 * Utils.scaleY);
		// Shifts the countdown box by 10 units for each unit of scale above 1. scaleX 1 adds
		// nothing, scaleX 2 turns x 830 into 840, and scaleX 0.5 subtracts 5.
		countDownRect1.x += 10 * (Utils.scaleX - 1);

		countDownBgRect = new Rect(176 * Utils.scaleX, 119 * Utils.scaleY, 448 * Utils.scaleX, 44 * Utils.scaleY);
		countDownBg = Resources.Load("UI3/sys1_fuben_daojishi", typeof(Texture2D)) as Texture2D;
		// spectatorModeTipsRect is countDownBgRect moved up 44 design units, exactly its own
		// height, so the two stack without overlapping.
		spectatorModeTipsRect = new Rect(176 * Utils.scaleX, 75 * Utils.scaleY, 448 * Utils.scaleX, 44 * Utils.scaleY);

		limitLogo = Resources.Load("UI3/sys1_fuben_duiwu", typeof(Texture2D)) as Texture2D;
		limitBg = Resources.Load("UI3/sys1_fuben_duiyuan", typeof(Texture2D)) as Texture2D;

		// The limit rects scale y by scaleY, unlike the player and member panels, which use scaleX
		// for y.
		limitBgRect = new Rect(6 * Utils.scaleX, 108 * Utils.scaleY, 151 * Utils.scaleX, 84 * Utils.scaleY);
		limitLogoRect = new Rect(2 * Utils.scaleX, 103 * Utils.scaleY, 44 * Utils.scaleX, 39 * Utils.scaleY);
		limitNameRect = new Rect(20 * Utils.scaleX, 132 * Utils.scaleY, 134 * Utils.scaleX, 32 * Utils.scaleY);
		limitTimeRect = new Rect(20 * Utils.scaleX, 161 * Utils.scaleY, 134 * Utils.scaleX, 32 * Utils.scaleY);
		limitStyle = new GUIStyle();
		limitStyle.normal.textColor = new Color(223 / 255f, 189 / 255f, 91 / 255f);
		limitStyle.alignment = TextAnchor.MiddleLeft;
		limitStyle.font = CommonFont.commonFont;
		limitStyle.fontSize = CommonFont.normalSize;

		CommonTexture2.LoadGeneralTypeIcon(true);
		CommonTexture2.LoadNotificationMark(true);

		// Centres an 80 by 40 box on the screen as it is when Init runs; both offsets subtract
		// sizes scaled by scaleX. On an 800 by 480 screen with scaleX 1, the box starts at 360,
		// 220.
		exitShiftPersRect = new Rect((Screen.width - 80 * Utils.scaleX) / 2, (Screen.height - 40 * Utils.scaleX) / 2, 80 * Utils.scaleX, 40 * Utils.scaleX);

		fubenTextureWithNoName = Resources.Load("UI3/sys1_zjm_fuben", typeof(Texture2D)) as Texture2D;

		zhuchengTexture = Resources.Load("UI3/sys1_npc_zhucheng", typeof(Texture2D)) as Texture2D;
		twinklyTexture = Resources.Load("UI3/sys1_zjm_guangxiao", typeof(Texture2D)) as Texture2D;
		findMonster = Resources.Load("UI3/sys1_zhujiemian_guai", typeof(Texture2D)) as Texture2D;
		rotateAngle = 0;
		// The right-side start rect is raised by one fifth of its own width: at scale 1, y is 395
		// minus 12.2, which is 382.8.
		initRectRight = new Rect(724 * Utils.scaleX, 395 * Utils.scaleY - 61 * Utils.scaleX / 5, 61 * Utils.scaleX, 61 * Utils.scaleX);
		
		// Both bottom rects are shifted left by that same fifth, giving x 711.8 at scale 1. The
		// second rect sits one full button height, 61 units, above the first.
		initRectBottom_1 = new Rect(724 * Utils.scaleX - 61 * Utils.scaleX / 5, 395 * Utils.scaleY, 61 * Utils.scaleX, 61 * Utils.scaleX);
		initRectBottom_2 = new Rect(724 * Utils.scaleX - 61 * Utils.scaleX / 5, 395 * Utils.scaleY - 61 * Utils.scaleX, 61 * Utils.scaleX, 61 * Utils.scaleX);

		// Each sliding button below has a start rect, an end rect and a Dis rect. Rect is a
		// struct, so assigning the start rect to the Dis field copies it, and later changes to the
		// Dis rect leave the start rect intact. For this button, the end rect differs only in x,
		// 724 versus 800.
		shejiaoBtnRect = new Rect(724 * Utils.scaleX, 316 * Utils.scaleY, 61 * Utils.scaleX, 61 * Utils.scaleX);
		shejiaoBtnEndRect = new Rect(800 * Utils.scaleX, 316 * Utils.scaleY, 61 * Utils.scaleX, 61 * Utils.scaleX);
		shejiaoBtnDisRect = shejiaoBtnRect;
		
		shejiaoBtnTex = Resources.Load("UI3/sys1_zjm_haoyou", typeof(Texture2D)) as Texture2D;
		
		shejiaoBtn = new BtnItem();
		
		// The channel button image depends on the login channel. One listed channel has an empty
		// branch, and a channel not listed matches no branch. In both cases Init does not assign
		// channelBtnTex, so it keeps whatever it held before.
		if (Config.CHANNEL_LOGIN == Config.CHANNEL_PP)
		{
			channelBtnTex = Resources.Load("UI3/sys1_zjm_PPshequ", typeof(Texture2D)) as Texture2D;
		}
		else if (Config.CHANNEL_LOGIN == Config.CHANNEL_UC)
		{
			channelBtnTex = Resources.Load("UI3/sys1_zjm_jiuyoushequ", typeof(Texture2D)) as Texture2D;
		}
		else if (Config.CHANNEL_LOGIN == Config.CHANNEL_DOWNJOY)
		{
			channelBtnTex = Resources.Load("UI3/sys1_zjm_dlsq", typeof(Texture2D)) as Texture2D;
		}
		else if (Config.CHANNEL_LOGIN == Config.CHANNEL_XIAOMI)
		{
		}
		else if (Config.CHANNEL_LOGIN == Config.CHANNEL_360)
		{
			channelBtnTex = Resources.Load("UI3/sys1_zjm_360shequ", typeof(Texture2D)) as Texture2D;
		}
		else if(Config.CHANNEL_LOGIN == Config.CHANNEL_SAMSUNG)
		{
			channelBtnTex = Resources.Load("UI3/sys1_zjm_sanxingshequ", typeof(Texture2D)) as Texture2D;
		}
        else if (Config.CHANNEL_LOGIN == Config.CHANNEL_KUAIYONG)
        {
            channelBtnTex = Resources.Load("UI3/sys1_zjm_kuaiyong", typeof(Texture2D)) as Texture2D;
        }

		// The npc, word and photo buttons share one row at y 395, at x 650, 589 and 528, 61 units
		// apart. Each end rect keeps its x and only moves y to 480.
		npcBtnRect = new Rect(650 * Utils.scaleX, 395 * Utils.scaleY, 61 * Utils.scaleX, 61 * Utils.scaleX);
		npcBtnEndRect = new Rect(650 * Utils.scaleX, 480 * Utils.scaleY, 61 * Utils.scaleX, 61 * Utils.scaleX);
		npcBtnDisRect = npcBtnRect;
		
		npcBtnTex = Resources.Load("UI3/sys1_zjm_qiandao", typeof(Texture2D)) as Texture2D;

		wordBtnRect = new Rect(589 * Utils.scaleX, 395 * Utils.scaleY, 61 * Utils.scaleX, 61 * Utils.scaleX);
		wordBtnEndRect = new Rect(589 * Utils.scaleX, 480 * Utils.scaleY, 61 * Utils.scaleX, 61 * Utils.scaleX);
		wordBtnDisRect = wordBtnRect;

		wordBtnTex = Resources.Load("UI3/sys1_zjm_shijie", typeof(Texture2D)) as Texture2D;
		
		photoBtnRect = new Rect(528 * Utils.scaleX, 395 * Utils.scaleY, 61 * Utils.scaleX, 61 * Utils.scaleX);
		photoBtnEndRect = new Rect(528 * Utils.scaleX, 480 * Utils.scaleY, 61 * Utils.scaleX, 61 * Utils.scaleX);
		photoBtnDisRect = photoBtnRect;
		
		photoBtnTex = Resources.Load("UI3/sys1_zjm_jiepin", typeof(Texture2D)) as Texture2D;
		
		menuStyle = new GUIStyle();
		menuStyle.stretchHeight = true;
		menuStyle.stretchWidth = true;
		menuStyle.alignment = TextAnchor.MiddleCenter;
		// twinklyTexture is loaded above this line. Moving this assignment earlier would store
		// whatever twinklyTexture held before loading as the pressed background.
		menuStyle.active.background = twinklyTexture;

		//任务追踪相关
		taskTrackBG = Resources.Load("UI3/sys1_zjm_zhuxianfuben_di", typeof(Texture2D)) as Texture2D;
		// taskNameRect is wider than taskTrackRect and overlaps its lower edge: x 702 to 802
		// against 716 to 792, and y 60 to 78 against 3 to 79.
		taskTrackRect = new Rect(716 * Utils.scaleX, 3 * Utils.scaleX, 76 * Utils.scaleX, 76 * Utils.scaleX);
		taskNameRect = new Rect(702 * Utils.scaleX, 60 * Utils.scaleX, 100 * Utils.scaleX, 18 * Utils.scaleX);

		//按钮扩展相关
		menuBtnBG = Resources.Load("UI3/sys1_zjm_kuozhan_di", typeof(Texture2D)) as Texture2D;
		menuBtnTwinkle = Resources.Load("UI3/sys1_zjm_kuozhan_guang", typeof(Texture2D)) as Texture2D;
		menuBtnRect = new Rect(710 * Utils.scaleX, 381 * Utils.scaleY, 88 * Utils.scaleX, 88 * Utils.scaleX);
		crossBtn = Resources.Load("UI3/sys1_zjm_kuozhan_jiahao", typeof(Texture2D)) as Texture2D;
		isNeedDrawMenuTwinkle = false;

		//副本退出按钮相关
		fubenExitBtn = Resources.Load("UI3/sys1_zjm_xiaozhushou", typeof(Texture2D)) as Texture2D;
		autoAttackBtn = Resources.Load("UI3/sys1_zhujiemian_zdzd_down", typeof(Texture2D)) as Texture2D;
		autoAttackBtn2 = Resources.Load("UI3/sys1_zhujiemian_zdzd_up", typeof(Texture2D)) as Texture2D;
		fubenExitRect = new Rect(594 * Utils.scaleX, 4 * Utils.scaleX, 61 * Utils.scaleX, 61 * Utils.scaleX);
		autoAttackBtnRect = new Rect(195 * Utils.scaleX, 12 * Utils.scaleX, 60 * Utils.scaleX, 60 * Utils.scaleX);

		leitaiTex = Resources.Load("UI3/sys1_zjm_leitai", typeof(Texture2D)) as Texture2D;
		leitaiRect = new Rect(473 * Utils.scaleX, 8 * Utils.scaleX, 56 * Utils.scaleX, 56 * Utils.scaleX);

		//体力补充相关
		zengjiaTiliBtnRect = new Rect(200 * Utils.scaleX, 26 * Utils.scaleX, 38 * Utils.scaleX, 38 * Utils.scaleX);
		
		//按钮
		anxinwanBtnRect = new Rect(195 * Utils.scaleX, 78 * Utils.scaleX, 32*Utils.scaleX, 32*Utils.scaleX);
		// addBtnStyle sets only backgrounds, so its text colour and font stay at GUIStyle
		// defaults.
		addBtnStyle = new GUIStyle();
		addBtnStyle.normal.background = Resources.Load("UI3/sys1_yuan+_up", typeof(Texture2D)) as Texture2D;
		addBtnStyle.active.background = Resources.Load("UI3/sys1_yuan+_down", typeof(Texture2D)) as Texture2D;

		// The minimap rect is anchored to the right edge: x is Screen.width minus the display
		// width. With an 800-wide screen and a display width of, say, 200, it starts at 600.
		miniMapRect = new Rect(Screen.width - MiniMap.DISPLAY_WIDTH, 0, MiniMap.DISPLAY_WIDTH, MiniMap.DISPLAY_HEIGHT);
		// 创建文本风格.
		tipsRect = new Rect(0, 0, Screen.width, 185 * Utils.scaleY);
		// richText lets strings drawn with this style carry Unity markup tags such as color.
		// wordWrap breaks the text within the full-width tipsRect.
		tipsStyle = new GUIStyle();
		tipsStyle.richText = true;
		tipsStyle.wordWrap = true;
		tipsStyle.alignment = TextAnchor.MiddleCenter;
		tipsStyle.normal.textColor = Color.white;
		tipsStyle.font = CommonFont.commonFont;
		tipsStyle.fontSize = CommonFont.bigSize;

		// 创建技能标记
		skillMarks = new SkillMark[5];

		texMedicineNum = Resources.Load("UI3/sys1_shejiao_xuanze_up", typeof(Texture2D)) as Texture2D;

		// These two textures are used in the same order for both medicine buttons and as the
		// normal and pressed backgrounds of findMonsterButton, so replacing either image changes
		// all three.
		Texture2D medicineHp = Resources.Load("UI3/sys1_zhujiemian_yao_up", typeof(Texture2D)) as Texture2D;
		Texture2D medicineMp = Resources.Load("UI3/sys1_zhujiemian_yao_down", typeof(Texture2D)) as Texture2D;
		medicineButton_1 = new Button(0, medicineHp, medicineMp);
		medicineButton_2 = new Button(0, medicineHp, medicineMp);
		findMonsterButton = new GUIStyle();
		findMonsterButton.normal.background = medicineHp;
		findMonsterButton.active.background = medicineMp;

		medicineBtnRects = new Rect[3];
		medicineBtnRects[0] = new Rect(618 * Utils.scaleX, 170 * Utils.scaleX, 60 * Utils.scaleX, 60 * Utils.scaleX);
		medicineBtnRects[1] = new Rect(680 * Utils.scaleX, 170 * Utils.scaleX, 60 * Utils.scaleX, 60 * Utils.scaleX);
		medicineBtnRects[2] = new Rect(742 * Utils.scaleX, 170 * Utils.scaleX, 60 * Utils.scaleX, 60 * Utils.scaleX);
		// There are three button rects but only two number rects. Each number rect sits 35 units
		// right of and 30 units below its button's origin, so it covers x 653 to 683 for a button
		// spanning 618 to 678.
		medicineNumRects = new Rect[2];
		medicineNumRects[0] = new Rect(653 * Utils.scaleX, 200 * Utils.scaleX, 30 * Utils.scaleX, 30 * Utils.scaleX);
		medicineNumRects[1] = new Rect(715 * Utils.scaleX, 200 * Utils.scaleX, 30 * Utils.scaleX, 30 * Utils.scaleX);

		// The two auto-run rects are identical except for a fixed, unscaled offset of 1 in both x
		// and y.
		rectAutoRun1 = new Rect(1, 1, Screen.width, 185 * Utils.scaleY);
		rectAutoRun2 = new Rect(0, 0, Screen.width, 185 * Utils.scaleY);

		texDiKuang = Resources.Load("UI3/sys1_yindao_dikuang", typeof(Texture2D)) as Texture2D;
		texJianTouRight = Resources.Load("UI3/sys1_yindao_jiantou_4", typeof(Texture2D)) as Texture2D;

		// These sizes come from the texture's own pixel size times imageScaleX/Y, not from design
		// coordinates. Both guide textures must exist, because reading width on a null texture
		// throws a NullReferenceException and stops Init here.
		zhishiW = texDiKuang.width * Utils.imageScaleX;
		zhishiH = texDiKuang.height * Utils.imageScaleY;

		zhishiW1 = texJianTouRight.width * Utils.imageScaleX;
		zhishiH1 = texJianTouRight.height * Utils.imageScaleY;

		zhishiX = 545 * Utils.scaleX;
		zhishiY = 19 * Utils.scaleY;

		texJianTouUp = Resources.Load("UI3/sys1_yindao_jiantou_8", typeof(Texture2D)) as Texture2D;

		autoFightX = 148 * Utils.scaleX;
		autoFightY = 60 * Utils.scaleY;
		autoFightW1 = texJianTouUp.width * Utils.imageScaleX;
		autoFightH1 = texJianTouUp.height * Utils.imageScaleY;

		petIconRect = new Rect(130 * Utils.scaleX, 64 * Utils.scaleX, 60 * Utils.scaleX, 60 * Utils.scaleX);
		petLevel = new Rect(146 * Utils.scaleX, 98 * Utils.scaleX, 28 * Utils.scaleX, 28 * Utils.scaleX);
		petBGTex = Resources.Load("UI3/sys1_zjm_chongwu_di", typeof(Texture2D)) as Texture2D;
		petHP = Resources.Load("UI3/sys1_zjm_chongwu_xue", typeof(Texture2D)) as Texture2D;
		petEXP = Resources.Load("UI3/sys1_zjm_chongwu_exp", typeof(Texture2D)) as Texture2D;
		petIcon = Resources.Load("UI3/sys1_zjm_chongwu_touxiang", typeof(Texture2D)) as Texture2D;
		petLevelTex = Resources.Load("UI3/sys1_zhujiemian_dengjibeijing", typeof(Texture2D)) as Texture2D;
		texZhanLiIcon = Resources.Load("UI3/sys1_zhanlitishengrukou", typeof(Texture2D)) as Texture2D;
		// The five rects form a column at x 195 with y equal to (78 + i * 40) * scaleX, so at
		// scale 1 the tops are 78, 118, 158, 198 and 238. Entry 0 equals anxinwanBtnRect.
		petAiRect = new Rect[5];
		for (int i = 0; i < petAiRect.Length; i++)
		{
			petAiRect[i] = new Rect(195 * Utils.scaleX, (78 + i * 40) * Utils.scaleX, 32 * Utils.scaleX, 32 * Utils.scaleX);
		}
		
		
		petAiStyle = new GUIStyle();
		petAiStyle.normal.background = Resources.Load("UI3/sys1_qirang_01btn_up", typeof(Texture2D)) as Texture2D;
		petAiStyle.normal.textColor = Color.white;
		
		petAiStyle.active.background = Resources.Load("UI3/sys1_qirang_01btn_down", typeof(Texture2D)) as Texture2D;
		petAiStyle.active.textColor = Color.white;
		
		petAiStyle.fontSize = CommonFont.miniSize;
		petAiStyle.font = CommonFont.commonFont;
		petAiStyle.alignment = TextAnchor.MiddleCenter;
		
		reliveBtn = Resources.Load("UI3/sys1_zjm_fuhuo", typeof(Texture2D)) as Texture2D;
		// Unlike most square buttons here, reliveRect scales its height by scaleY, so it becomes a
		// rectangle when the two factors differ.
		reliveRect = new Rect(401 * Utils.scaleX, 8 * Utils.scaleY, 61 * Utils.scaleX, 61 * Utils.scaleY);
		
		rectMyGuildTeam = new Rect[4];
		rectMyGuildTeam[0] = new Rect(0, 128 * Utils.scaleX, 150 * Utils.scaleX, 160 * Utils.scaleX);
		rectMyGuildTeam[1] = new Rect(26 * Utils.scaleX, 128 * Utils.scaleX, 99 * Utils.scaleX, 20 * Utils.scaleX);
		rectMyGuildTeam[2] = new Rect(4 * Utils.scaleX, 150 * Utils.scaleX, 70 * Utils.scaleX, 17 * Utils.scaleX);
		rectMyGuildTeam[3] = new Rect(5 * Utils.scaleX, 151 * Utils.scaleX, 68 * Utils.scaleX, 15 * Utils.scaleX);

		// The other team's rects are the own-team rects shifted 152 units to the right, with
		// identical sizes and heights.
		rectOtherGuildTeam = new Rect[4];
		rectOtherGuildTeam[0] = new Rect(152 * Utils.scaleX, 128 * Utils.scaleX, 150 * Utils.scaleX, 160 * Utils.scaleX);
		rectOtherGuildTeam[1] = new Rect(178 * Utils.scaleX, 128 * Utils.scaleX, 99 * Utils.scaleX, 20 * Utils.scaleX);
		rectOtherGuildTeam[2] = new Rect(156 * Utils.scaleX, 150 * Utils.scaleX, 70 * Utils.scaleX, 17 * Utils.scaleX);
		rectOtherGuildTeam[3] = new Rect(157 * Utils.scaleX, 151 * Utils.scaleX, 68 * Utils.scaleX, 15 * Utils.scaleX);

		// These three loads pass no type, so Resources.Load returns whatever object is at the
		// path, and the as cast gives null if it is not a Texture2D. texGuildTeamHpBar uses the
		// same path as texHP.
		texGuildTeamHpDiTu = Resources.Load("UI3/sys1_biankuang_5") as Texture2D;
		texGuildTeamHpBG = Resources.Load("UI3/sys1_juese_xuetiaowaikuang") as Texture2D;
		texGuildTeamHpBar = Resources.Load("UI3/sys1_zjm_xuetiao") as Texture2D;

		rectZhanLiChangeBG = new Rect(7 * Utils.scaleX, 59 * Utils.scaleX, 205 * Utils.scaleX, 59 * Utils.scaleX);
		rectZhanLiChange = new Rect(59 * Utils.scaleX, 88 * Utils.scaleX, 120 * Utils.scaleX, 22 * Utils.scaleX);
		texZhanLiUpBG = Resources.Load("UI3/sys1_zlts", typeof(Texture2D)) as Texture2D;
		texZhanLiDownBG = Resources.Load("UI3/sys1_zlxj", typeof(Texture2D)) as Texture2D;

		rectZhanLi = new Rect(89 * Utils.scaleX, 5 * Utils.scaleX, 34 * Utils.scaleX, 19 * Utils.scaleX);
		rectZhanLiBG = new Rect(89 * Utils.scaleX, 4 * Utils.scaleX, 112 * Utils.scaleX, 20 * Utils.scaleX);
		rectZhanLiValue = new Rect(124 * Utils.scaleX, 9 * Utils.scaleX, 10 * Utils.scaleX, 14 * Utils.scaleX);
		texZhanLi = Resources.Load("UI3/sys1_zhujiemian_zhanli", typeof(Texture2D)) as Texture2D;
		texZhanLiBG = Resources.Load("UI3/sys1_fuhuo_di", typeof(Texture2D)) as Texture2D;

		InitMultiTwinkler();
		InitSingleTwinkler();

        //节日按钮
        festBtnRect = new Rect(656 * Utils.scaleX, 83 * Utils.scaleX, 61 * Utils.scaleX, 61 * Utils.scaleX);

	}
}
