/*
 * A singleton window for an arena NPC, shown in a 1V1 or 3V3 mode that Instance re-reads from the
 * current NPC on every call. Init must run before Open or Draw do anything: it builds the window
 * data, loads the layout resource and the NPC photo, and requests clan info. Draw renders the
 * window each GUI frame through ShowWindow, whose buttons send event IDs to GUIEvent, which calls
 * the GUI, clan and player managers. Close frees the resources and clears gdata, so Draw stops
 * showing the window.
 */
using UnityEngine;

/// <summary>
/// NPC竞技场ui--1V1, 3V3
/// </summary>
public class NPCMaidanGUI : IGUI {
	private GuiData gdata;
	private GUIResource guiRes;
	GUIStyle textInfoStyle;
	private Texture2D texPhoto;
	private string photoName;

	/// <summary>
	/// Holds 1 or 3 and picks the title, the level rule and the value passed when applying; it
	/// keeps its last value if the NPC's indicator matches neither type.
	/// </summary>
	private byte mode = 1;
	/// <summary>
	/// Sixteen units scaled by the horizontal screen factor, used as the text padding on all four
	/// sides.
	/// </summary>
	private float X_16 = 16 * Utils.scaleX;
	private static NPCMaidanGUI npcMaidanGUI = null;

	private NPCMaidanGUI() {

	}

	/// <summary>
	/// The mode is re-checked on every call, so it follows whichever NPC is current at that moment.
	/// </summary>
	public static NPCMaidanGUI Instance() {
		if (npcMaidanGUI == null) {
			npcMaidanGUI = new NPCMaidanGUI();
		}

		npcMaidanGUI.CheckType();

		return npcMaidanGUI;
	}

	/// <summary>
	/// 初始化
	/// </summary>
	public void Init() {
		gdata = new GuiData();
		gdata.id = GUIDef.GUI_NPCMaidanGUI;
		
		// ShowWindow draws this resource's rects and images by index, and the window takes its
		// size from it.
		guiRes = new GUIResource ("NPCTaskGUI", true);

		gdata.width = guiRes.width;
		gdata.height = guiRes.height;


		textInfoStyle = new GUIStyle ();
		textInfoStyle.normal.textColor = CommonText.textColors [14];
		textInfoStyle.alignment = TextAnchor.UpperLeft;
		textInfoStyle.font = CommonFont.commonFont;
		textInfoStyle.fontSize = CommonFont.normalSize;
		textInfoStyle.wordWrap = true;
		textInfoStyle.padding = new RectOffset ((int)X_16, (int)X_16, (int)X_16, (int)X_16);

		// Without a current NPC, texPhoto stays null and ShowWindow skips drawing the photo.
		if(Control.npcManager.currentNPC != null) {
			photoName = Control.npcManager.currentNPC.strPhoto;
			texPhoto = Resource.GetIcon (photoName, 78, 78);
		}

		// ShowWindow reads ClanManager.isInAClan and ClanLevel to decide which buttons are active.
		Control.clanManager.ReqClanInfo ();
	}

	private void Free() {
		textInfoStyle = null;

		// Checking gdata means guiRes is freed only after Init has run.
		if (gdata != null) {
			gdata = null;
			guiRes.Free ();
		}
		// The photo is released by the name Init loaded it with.
		if (texPhoto) {
			Resource.FreeIcon (photoName);
			texPhoto = null;
			photoName = null;
		}
	}

	public void Open() {
		// Does nothing until Init has created gdata.
		if(gdata != null) {
			gdata.isShow = true;
		}
	}
	
	public void Close() {
		Free ();
	}
	
	public void Action() {
		
	}
	
	public void Draw() {
		// GUI.Window runs ShowWindow with an empty title and no style, so all visible chrome comes
		// from the textures.
		if (gdata != null && gdata.isShow) {
			GUI.Window (gdata.id, new Rect (gdata.x, gdata.y,
			                                gdata.width, gdata.height),
			            ShowWindow, "", GUIStyle.none);
		}
	}

	private void ShowWindow(int windowID) {
		
		// Textures draw in this order, so later ones cover earlier ones where they overlap.
		GUI.DrawTexture (guiRes.rects [1], guiRes.images [1]);
		GUI.DrawTexture (guiRes.rects [41], guiRes.images [41]);
		GUI.DrawTexture (guiRes.rects [43], guiRes.images [43]);
		GUI.DrawTexture (guiRes.rects [32], guiRes.images [32]);
		GUI.DrawTexture (guiRes.rects [33], guiRes.images [33]);
		GUI.DrawTexture (guiRes.rects [3], guiRes.images [3]);
		GUI.DrawTexture (guiRes.rects [4], guiRes.images [4]);
		GUI.DrawTexture (guiRes.rects [36], guiRes.images [36]);
		GUI.DrawTexture (guiRes.rects [37], guiRes.images [37]);
		GUI.DrawTexture (guiRes.rects [38], guiRes.images [38]);
		GUI.DrawTexture (guiRes.rects [39], guiRes.images [39]);
		GUI.DrawTexture (guiRes.rects [46], guiRes.images [46]);
		GUI.DrawTexture (guiRes.rects [5], guiRes.images [5]);
		GUI.DrawTexture (guiRes.rects [49], guiRes.images [49]);
		GUI.DrawTexture (guiRes.rects [51], guiRes.images [51]);
		GUI.DrawTexture (guiRes.rects [52], guiRes.images [52]);
		GUI.DrawTexture (guiRes.rects [53], guiRes.images [53]);
		GUI.DrawTexture (guiRes.rects [54], guiRes.images [54]);
		GUI.DrawTexture (guiRes.rects [55], guiRes.images [55]);
		GUI.DrawTexture (guiRes.rects [57], guiRes.images [57]);
		GUI.DrawTexture (guiRes.rects [10], guiRes.images [10]);
		GUI.DrawTexture (guiRes.rects [6], guiRes.images [6]);

		if (texPhoto) {
			GUI.DrawTexture (guiRes.rects [14], texPhoto);
		}

		if (mode == 1) {
			GUI.Label(guiRes.rects[45], "1V1竞技场", CommonText.str22middleStyles[2]);
		} else if(mode == 3){
			GUI.Label(guiRes.rects[45], "3V3竞技场", CommonText.str22middleStyles[2]);
		}
		// Rect 7 reuses image 10, the same texture drawn at rect 10.
		GUI.DrawTexture (guiRes.rects [7], guiRes.images [10]);
		// The NPC's talk text is wrapped in a rich-text colour tag.
		GUI.Label (guiRes.rects [2], "<color=#9fa5c7>" + Control.npcManager.currentNPC.talk + "</Color>", textInfoStyle);
		
		// Outside a clan the gray button is still drawn, but its click is ignored.
		if (ClanManager.isInAClan) {
			if (GUI.Button (guiRes.rects [24], "进入战场", CommonStyle.buttonStyle2)) {
				GUIEvent((int)MsgBoxEventID.NPCMAIDAN_ENTER_BATTLE);
			}
		} else {
			GUI.Button (guiRes.rects [24], "进入战场", CommonStyle.buttonGrayStyle2);
		}
		// Returning after an apply click skips drawing the close button for the rest of this
		// frame.
		if(ClanManager.ClanLevel == (int)ClanLevel.MENG) {
			if (GUI.Button (guiRes.rects [95], "报名", CommonStyle.buttonStyle2)) {
				GUIEvent((int)MsgBoxEventID.NPCMAIDAN_APPLY);
				return;
			}
		} else {
			GUI.Button (guiRes.rects [95], "报名", CommonStyle.buttonGrayStyle2);
		}

		if (GUI.Button (guiRes.rects [47], "", CommonStyle.closeButtonStyle2)) {
			GUIEvent((int)MsgBoxEventID.MSGBOX_CLOSE);
		}

	}
	
	public int CurrentClickButton() {
		return 0;
	}
	
	public void DrawHintBox (Rect targetposition, bool showme, HintType type)
	{
	}

	public GuiData GetGUIData() {
		return gdata;
	}

	public void GUIEvent (int eventType) {
		// The status type is stored before the focus check, so it is recorded even when an
		// unfocused event is dropped.
		Control.guiManager.currentGUIStatusType = eventType;
		if (!gdata.isFocus)
						return;

		switch (eventType) {
		case (int)MsgBoxEventID.MSGBOX_CLOSE:
			Control.guiManager.CloseGUI ();
			break;
		case (int)MsgBoxEventID.NPCMAIDAN_APPLY:
			// For example, a leader in mode 3 whose level is below iThiJoinLevelNeed gets a tip
			// and no application is sent.
			if(Control.clanManager.IsLocalPlayerLeader()) {
				if(mode == 1) {
					if(PlayerManager.player.iLevel< ClanManager.iFirJoinLevelNeed) {
						Control.guiManager.OpenGUI (new TipsInfoGUI (1, 2, "需求等级为" + ClanManager.iFirJoinLevelNeed, false));
						return;
					}
				} else if(mode == 3) {
					if(PlayerManager.player.iLevel< ClanManager.iThiJoinLevelNeed) {
						Control.guiManager.OpenGUI (new TipsInfoGUI (1, 2, "需求等级为" + ClanManager.iThiJoinLevelNeed, false));
						return;
					}
				}
				Control.playerManager.HandleApplyAthletics (true, mode);
			} else {
				ShowInfoGUI gui = new ShowInfoGUI(false, "只有队长才可以报名噢!", "", null);
				Control.guiManager.OpenGUI(gui);
			}
			break;
		case (int)MsgBoxEventID.NPCMAIDAN_ENTER_BATTLE:
			Control.playerManager.HandleLoginBattlefield(true, null, false);
			break;
		}
	}

	/// <summary>
	/// 检查类型
	/// </summary>
	void CheckType() {
		if (Control.npcManager.currentNPC.indecator == (int)NPCIndicatorType.MAIDAN) {
			mode = 1;
		} else if (Control.npcManager.currentNPC.indecator == (int)NPCIndicatorType.MAIDAN_THREE) {
			mode = 3;
		}
	}
	/// <summary>
	/// While focus is false, GUIEvent ignores every event after storing its type.
	/// </summary>
	public void SetFoucs (bool ok) {
		gdata.isFocus = ok;
	}
}
