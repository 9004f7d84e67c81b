/*
 * Shows another player's eight spirit slots in a Unity IMGUI window: unlocked slots get a
 * quality-tinted, pulsing icon and lockeded slots get a lock icon, with a force total at the
 * bottom. Init must run first. It loads the quality textures, reads the layout from the
 * GUIResource and fills per-slot textures and colours from Control.spiritManager.otherSpirits.
 * Action recomputes a pulse alpha per slot each frame, and ShowWindow feeds it into that slot's
 * material tint. The close button goes through GUIEvent to the GUI manager, and Close unloads the
 * textures and resets the manager's other-player spirit data.
 */
using UnityEngine;

public class OtherPlayerSpiritGUI : IGUI {

	private GUIResource guiRes = null;
	private GuiData gdata = null;
	private Texture2D lockTexture = null;
	private Texture2D huiTexture = null;
	private Texture2D baiTexture = null;
	private Texture2D lvTexture = null;
	private Texture2D lanTexture = null;
	private Texture2D ziTexture = null;
	private Texture2D chengTexture = null;
	private Texture2D jinTexture = null;
	/// <summary>
	/// Icon per spirit, chosen by quality in GetTexturesNeedToPaint; it stays null for spirits
	/// whose state isn't 1, and ShowWindow skips null entries.
	/// </summary>
	private Texture2D[] currentTexture = null;
	/// <summary>
	/// Square edge lengths of the slot background, spirit icon and lock icon, all read from layout
	/// rects in Init.
	/// </summary>
	private float spiritBG_width = 0f;
	private float spirit_width = 0f;
	private float lock_width = 0f;
	/// <summary>
	/// Top-left corners per slot, computed so that every square of a slot is centred on the same
	/// layout point.
	/// </summary>
	private Vector2 [] spiritBG_vectors = null;
	private Vector2 [] spirit_vectors = null;
	private Vector2 [] lock_vectors = null;
	private Rect [] spiritNameRect = null;
	/// <summary>
	/// Tint per spirit, filled alongside currentTexture and only for state-1 spirits.
	/// </summary>
	private Color[] qualityColors = null;
	/// <summary>
	/// One colour per quality level, indexed by quality minus one, so qualities 1 to 7 map to
	/// entries 0 to 6.
	/// </summary>
	private Color [] sampleColors = {
		new Color (100 / 255f, 100 / 255f, 100 / 255f),
		new Color (1, 1, 1),
		new Color (160 / 255f, 1f, 0),
		new Color (40 / 255f, 156 / 255f, 1f),
		new Color (230 / 255f, 70 / 255f, 1f),
		new Color (1f, 100 / 255f, 0),
		new Color (1, 1, 0)
	};
	/// <summary>
	/// Pulse alpha per slot, rewritten on every Action call and used as the tint alpha in
	/// ShowWindow.
	/// </summary>
	private float[] effectAlpha = {
		1, 1, 1, 1, 1, 1, 1, 1
	};
	/// <summary>
	/// One material per slot, so each slot can carry its own tint colour and alpha within the same
	/// frame.
	/// </summary>
	private Material[] effectMaterials = {
		new Material (Shader.Find("TalraLia/UI Effect/Alpha Blended")),
		new Material (Shader.Find("TalraLia/UI Effect/Alpha Blended")),
		new Material (Shader.Find("TalraLia/UI Effect/Alpha Blended")),
		new Material (Shader.Find("TalraLia/UI Effect/Alpha Blended")),
		new Material (Shader.Find("TalraLia/UI Effect/Alpha Blended")),
		new Material (Shader.Find("TalraLia/UI Effect/Alpha Blended")),
		new Material (Shader.Find("TalraLia/UI Effect/Alpha Blended")),
		new Material(Shader.Find("TalraLia/UI Effect/Alpha Blended"))
	};

	/// <summary>
	/// Only flips visibility; Init must already have created gdata.
	/// </summary>
	public void Open(){
		gdata.isShow = true;
	}

	public void Close(){
		// Free nulls gdata, which is what stops Draw; isShow is left as it was.
		Free ();
	}

	public void Init(){
		// Both arrays are sized by the manager's current spirit count, so Init has to run after
		// otherSpirits is filled.
		currentTexture = new Texture2D[Control.spiritManager.otherSpirits.Length];
		qualityColors = new Color[Control.spiritManager.otherSpirits.Length];
		huiTexture =  Resources.Load ("UI3/sys1_yuanshen_hui",typeof(Texture2D)) as Texture2D;
		baiTexture =  Resources.Load ("UI3/sys1_yuanshen_bai",typeof(Texture2D)) as Texture2D;
		lvTexture =  Resources.Load ("UI3/sys1_yuanshen_lv",typeof(Texture2D)) as Texture2D;
		lanTexture =  Resources.Load ("UI3/sys1_yuanshen_lan",typeof(Texture2D)) as Texture2D;
		ziTexture =  Resources.Load ("UI3/sys1_yuanshen_zi",typeof(Texture2D)) as Texture2D;
		chengTexture =  Resources.Load ("UI3/sys1_yuanshen_cheng",typeof(Texture2D)) as Texture2D;
		jinTexture =  Resources.Load ("UI3/sys1_yuanshen_jin",typeof(Texture2D)) as Texture2D;
		lockTexture = Resources.Load ("UI3/sys1_zhuangbei_suo", typeof(Texture2D)) as Texture2D;
		gdata = new GuiData ();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_OtherPlayerSpiritGUI;
		guiRes = new GUIResource ("OtherPlayerSpiritGUI", true, -1, -1);
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		// Each square is centred on a layout point by subtracting half its edge from that point,
		// e.g. a centre at x 200 with edge 80 starts at x 160.
		spiritBG_width = guiRes.rects [51].width;
		spirit_width = guiRes.rects [69].width;
		lock_width = guiRes.rects [97].width;
		spiritBG_vectors = new Vector2[8];
		spiritBG_vectors [0] = new Vector2(guiRes.rects[52].x - spiritBG_width / 2f,guiRes.rects[52].y - spiritBG_width / 2f);
		spiritBG_vectors [1] = new Vector2(guiRes.rects[72].x - spiritBG_width / 2f,guiRes.rects[72].y - spiritBG_width / 2f);
		spiritBG_vectors [2] = new Vector2(guiRes.rects[92].x - spiritBG_width / 2f,guiRes.rects[92].y - spiritBG_width / 2f);
		spiritBG_vectors [3] = new Vector2(guiRes.rects[76].x - spiritBG_width / 2f,guiRes.rects[76].y - spiritBG_width / 2f);
		spiritBG_vectors [4] = new Vector2(guiRes.rects[56].x - spiritBG_width / 2f,guiRes.rects[56].y - spiritBG_width / 2f);
		spiritBG_vectors [5] = new Vector2(guiRes.rects[86].x - spiritBG_width / 2f,guiRes.rects[86].y - spiritBG_width / 2f);
		spiritBG_vectors [6] = new Vector2(guiRes.rects[89].x - spiritBG_width / 2f,guiRes.rects[89].y - spiritBG_width / 2f);
		spiritBG_vectors [7] = new Vector2(guiRes.rects[63].x - spiritBG_width / 2f,guiRes.rects[63].y - spiritBG_width / 2f);
		spirit_vectors = new Vector2[8];
		spirit_vectors [0] = new Vector2(guiRes.rects[52].x - spirit_width / 2f,guiRes.rects[52].y - spirit_width / 2f);
		spirit_vectors [1] = new Vector2(guiRes.rects[72].x - spirit_width / 2f,guiRes.rects[72].y - spirit_width / 2f);
		spirit_vectors [2] = new Vector2(guiRes.rects[92].x - spirit_width / 2f,guiRes.rects[92].y - spirit_width / 2f);
		spirit_vectors [3] = new Vector2(guiRes.rects[76].x - spirit_width / 2f,guiRes.rects[76].y - spirit_width / 2f);
		spirit_vectors [4] = new Vector2(guiRes.rects[56].x - spirit_width / 2f,guiRes.rects[56].y - spirit_width / 2f);
		spirit_vectors [5] = new Vector2(guiRes.rects[86].x - spirit_width / 2f,guiRes.rects[86].y - spirit_width / 2f);
		spirit_vectors [6] = new Vector2(guiRes.rects[89].x - spirit_width / 2f,guiRes.rects[89].y - spirit_width / 2f);
		spirit_vectors [7] = new Vector2(guiRes.rects[63].x - spirit_width / 2f,guiRes.rects[63].y - spirit_width / 2f);
		lock_vectors = new Vector2[8];
		lock_vectors [0] = new Vector2(guiRes.rects[52].x - lock_width / 2f,guiRes.rects[52].y - lock_width / 2f);
		lock_vectors [1] = new Vector2(guiRes.rects[72].x - lock_width / 2f,guiRes.rects[72].y - lock_width / 2f);
		lock_vectors [2] = new Vector2(guiRes.rects[92].x - lock_width / 2f,guiRes.rects[92].y - lock_width / 2f);
		lock_vectors [3] = new Vector2(guiRes.rects[76].x - lock_width / 2f,guiRes.rects[76].y - lock_width / 2f);
		lock_vectors [4] = new Vector2(guiRes.rects[56].x - lock_width / 2f,guiRes.rects[56].y - lock_width / 2f);
		lock_vectors [5] = new Vector2(guiRes.rects[86].x - lock_width / 2f,guiRes.rects[86].y - lock_width / 2f);
		lock_vectors [6] = new Vector2(guiRes.rects[89].x - lock_width / 2f,guiRes.rects[89].y - lock_width / 2f);
		lock_vectors [7] = new Vector2(guiRes.rects[63].x - lock_width / 2f,guiRes.rects[63].y - lock_width / 2f);
		// Name label rects, in the same slot order as the vector arrays above.
		spiritNameRect = new Rect[8];
		spiritNameRect [0] = guiRes.rects [16];
		spiritNameRect [1] = guiRes.rects [30];
		spiritNameRect [2] = guiRes.rects [41];
		spiritNameRect [3] = guiRes.rects [15];
		spiritNameRect [4] = guiRes.rects [84];
		spiritNameRect [5] = guiRes.rects [83];
		spiritNameRect [6] = guiRes.rects [14];
		spiritNameRect [7] = guiRes.rects [17];
		// Runs last because it writes into currentTexture and qualityColors, which are allocated
		// at the top of Init.
		GetTexturesNeedToPaint ();
	}

	private void Free(){
		// Once gdata is null, Draw draws nothing.
		gdata = null;
		if(guiRes != null){
			guiRes.Free();
			guiRes = null;
		}
		Resources.UnloadAsset (lockTexture);
		lockTexture = null;
		// Uses the manager's spirit count before ResetOther runs below, so the count still matches
		// the arrays built in Init.
		for (int i = 0; i < Control.spiritManager.otherSpirits.Length; i++) {
			currentTexture[i] = null;
		}
		currentTexture = null;
		Resources.UnloadAsset (huiTexture);
		huiTexture = null;
		Resources.UnloadAsset (baiTexture);
		baiTexture = null;
		Resources.UnloadAsset (lvTexture);
		lvTexture = null;
		Resources.UnloadAsset (lanTexture);
		lanTexture = null;
		Resources.UnloadAsset (ziTexture);
		ziTexture = null;
		Resources.UnloadAsset (chengTexture);
		chengTexture = null;
		Resources.UnloadAsset (jinTexture);
		jinTexture = null;
		for (int j = 0; j < effectMaterials.Length; j++) {
			effectMaterials[j] = null;
		}
		Control.spiritManager.ResetOther ();
	}

	public void Action(){
		for (int i = 0; i < effectAlpha.Length; i++) {
			// A phase-shifted sine pulse where each slot lags 0.3 s behind the previous one. The
			// value runs from 0.6 (sine -1) to 1.4 (sine 1), e.g. sine 0 gives 1.0.
			effectAlpha[i] = 0.6f + (Mathf.Sin ((Time.time + (0.3f * i)) * 7f) + 1) * 0.4f;
		}
	}

	public void Draw(){
		if (gdata != null && gdata.isShow) {
			// GUIStyle.none draws no window frame; BringWindowToFront keeps this window above the
			// others every frame.
			GUI.Window(gdata.id,new Rect(gdata.x, gdata.y,gdata.width, gdata.height), ShowWindow,string.Empty,GUIStyle.none);
			GUI.BringWindowToFront(gdata.id);
		}
	}

	private void ShowWindow (int iWindowID){
		GUI.DrawTexture (guiRes.rects[20], guiRes.images[20]);
		GUI.DrawTexture (guiRes.rects [32], guiRes.images [32]);
		GUI.DrawTexture (guiRes.rects [33], guiRes.images [33]);
		GUI.DrawTexture (guiRes.rects [34], guiRes.images [34]);
		GUI.DrawTexture (guiRes.rects [35], guiRes.images [35]);
		GUI.DrawTexture (guiRes.rects [36], guiRes.images [36]);
		GUI.DrawTexture (guiRes.rects [37], guiRes.images [37]);
		GUI.DrawTexture (guiRes.rects [38], guiRes.images [38]);
		GUI.DrawTexture (guiRes.rects [39], guiRes.images [39]);
		if (Control.spiritManager.otherSpirits != null) {
			// Always draws eight slots and indexes otherSpirits and the per-slot arrays by slot
			// number, so otherSpirits needs at least eight entries.
			for (int i = 0; i < 8; i ++){
				GUI.DrawTexture (new Rect(spiritBG_vectors[i].x,spiritBG_vectors[i].y,spiritBG_width,spiritBG_width), guiRes.images[51]);
				// State 1 shows the icon, level and property value; any other state shows the lock
				// icon and the name only.
				if (Control.spiritManager.otherSpirits[i].state == 1) {
					// The tint takes the quality colour with the pulse alpha from Action.
					effectMaterials [i].SetColor ("_TintColor", new Color (qualityColors [i].r, qualityColors [i].g, qualityColors [i].b, effectAlpha [i]));
					if (currentTexture [i] != null) {
						// Graphics.DrawTexture takes a material, so the slot's tint is applied to
						// the icon.
						Graphics.DrawTexture (new Rect (spirit_vectors [i].x, spirit_vectors [i].y, spirit_width, spirit_width),
							currentTexture [i], effectMaterials [i]);
					}
					// The label reads as name+level(property value).
					GUI.Label (spiritNameRect [i], Control.spiritManager.otherSpirits [i].name + "+" + Control.spiritManager.otherSpirits[i].currentLevel
						+ "(" + Control.spiritManager.otherSpirits[i].property_value + ")", CommonText.str18middleStyles [2]);
				} else {
					GUI.DrawTexture (new Rect (lock_vectors[i].x,lock_vectors[i].y,lock_width,lock_width), lockTexture);
					GUI.Label (spiritNameRect [i], Control.spiritManager.otherSpirits [i].name, CommonText.str18middleStyles [2]);
				}
			}
			GUI.Label (guiRes.rects[2], "战力:", CommonText.str18middleStyles [14]);
			GUI.DrawTexture (guiRes.rects [3], guiRes.images [3]);
			GUI.Label (guiRes.rects [4], Control.spiritManager.otherForce.ToString (), CommonText.str18middleStyles [2]);
		}
		// The close button sends event 1, which GUIEvent turns into a CloseGUI request.
		if (GUI.Button (guiRes.rects [42], string.Empty, CommonStyle.closeButtonStyle2)) {
			GUIEvent (1);
			return;
		}
	}

	/// <summary>
	/// Gets the textures with select I.
	/// </summary>
	/// <returns>The textures with select I.</returns>
	public Texture2D GetTexturesWithSelectID(int selectSpirit){
		// Falls back to the first quality texture when the quality is outside 1 to 7.
		Texture2D texture = huiTexture;
		switch (Control.spiritManager.otherSpirits [selectSpirit].pinzhi) {
		case 1:
			texture = huiTexture;
			break;
		case 2:
			texture = baiTexture;
			break;
		case 3:
			texture = lvTexture;
			break;
		case 4:
			texture = lanTexture;
			break;
		case 5:
			texture = ziTexture;
			break;
		case 6:
			texture = chengTexture;
			break;
		case 7:
			texture = jinTexture;
			break;
		}
		return texture;
	}
	
	/// <summary>
	/// Gets the color with select I.
	/// </summary>
	/// <returns>The color with select I.</returns>
	public Color GetColorWithSelectID(int selectSpirit){
		// Builds an opaque colour from the quality table, e.g. quality 3 reads sampleColors[2],
		// giving (160/255, 1, 0) with alpha 1.
		return new Color(sampleColors[Control.spiritManager.otherSpirits[selectSpirit].pinzhi - 1].r,sampleColors[Control.spiritManager.otherSpirits[selectSpirit].pinzhi - 1].g,
		                 sampleColors[Control.spiritManager.otherSpirits[selectSpirit].pinzhi - 1].b);
	}
	
	/// <summary>
	/// Gets the textures need to paint.
	/// </summary>
	private void GetTexturesNeedToPaint(){
		for (int i = 0; i < Control.spiritManager.otherSpirits.Length; i++) {
			// Only state-1 spirits get a texture and colour. Others keep null and the default
			// colour, which matches the lock branch in ShowWindow.
			if (Control.spiritManager.otherSpirits[i].state == 1) {
				currentTexture[i] = GetTexturesWithSelectID(i);
				qualityColors[i] = GetColorWithSelectID(i);
			}
		}
	}

	public int CurrentClickButton(){
		// No button index is tracked here.
		return 0;
	}

	/// <summary>
	/// Draws the hint box.
	/// </summary>
	/// <param name="targetposition">Targetposition.</param>
	/// <param name="showme">If set to <c>true</c> showme.</param>
	/// <param name="type">Type.</param>
	public void DrawHintBox(Rect targetposition,bool showme,HintType type){

	}

	public GuiData GetGUIData(){
		return gdata;
	}
	
	public void GUIEvent(int eventType){
		// The status type is recorded before the focus and input checks, so it updates even when
		// the click is then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		if (!gdata.isFocus || !Control.inputManager.GetState ()) {
			return;
		}
		Control.audioManager.PlayUISound ("ui/sg_yx_dianji",false);
		// Event 1 comes from the close button and asks the GUI manager to close.
		if (eventType == 1) {
			Control.guiManager.CloseGUI (120);
		}
	}

	public void SetFoucs(bool ok){
		gdata.isFocus = ok;
	}

}
