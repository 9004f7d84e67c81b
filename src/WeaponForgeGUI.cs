/*
 * Runs a weapon forge window in Unity's immediate-mode GUI. It shows a preview of a cloned player
 * model, a sliding strip of weapon slots taken from WeaponForgeManager.WeaponsState, the selected
 * weapon's stars, materials and action buttons, and two grab-bag entries. Init builds the layout,
 * clones the player, sets up the model view and slide, and requests weapon data. Open then shows
 * the window, Action runs every frame, and Draw hosts DrawWindow inside GUI.Window. Buttons go
 * through GUIEvent by number, and its confirmation dialogs use the nested event classes to call
 * WeaponForgeManager. Close frees the textures, weapon data, the clone and the layout, and sets
 * guiData to null, so Init has to run again before another Open.
 */
using UnityEngine;
using System;

/// <summary>
/// Implements IGUI. The selection fields below are shared between DrawWindow, which sets them from
/// clicks, and GUIEvent, which reads them when a dialog is opened.
/// </summary>
public class WeaponForgeGUI : IGUI
{
	/// <summary>
	/// Layout source for the whole window. Every rect and image is looked up by index. Rects are
	/// relative to the window origin, because DrawWindow draws inside GUI.Window.
	/// </summary>
	private GUIResource guiRes;
	/// <summary>
	/// Window id, position, size and the show and focus flags. Close sets it to null, and Draw
	/// checks for that.
	/// </summary>
	private GuiData guiData;
	#region ModelView
	private ModelView modelView;
	/// <summary>
	/// A clone of the live player object. Preview weapons are put on this clone, not on the player
	/// in the scene.
	/// </summary>
	private GameObject player;
	/// <summary>
	/// Taken from the clone in Init. SetShowWeapon returns false when the clone has none.
	/// </summary>
	private MilitaryState military_state;
	#endregion
	/// <summary>
	/// Weapon whose details are drawn. It is set by clicking a slot or by SetDefaultDisplay, and it
	/// stays null until one of them runs.
	/// </summary>
	private WeaponState selected_weapon_state = null;
	/// <summary>
	/// The selection for which a preview was last requested. Comparing it with
	/// selected_weapon_state makes DrawWindow send one PreviewWeaponEvent per change, not one on
	/// every GUI pass.
	/// </summary>
	private WeaponState temp_select = null;
	/// <summary>
	/// Material whose slot was clicked last. GUIEvent case 8 reads it to open the item info window.
	/// </summary>
	private WeaponMaterial select_material = null;
	/// <summary>
	/// One material per grab bag: index 0 for bag 1 and index 1 for bag 2. Action updates their
	/// tint every frame, and DrawWindow draws each bag's image with its own material.
	/// </summary>
	private Material[] flash_effects = new Material[2];
	/// <summary>
	/// Scrolls the weapon strip left and right. Its step width is rects[64].width, the same amount
	/// DrawWindow advances per slot, so one step moves the strip by one slot.
	/// </summary>
	private Slide slide;

	/// <summary>
	/// Passed to WeaponAttributesGUI. The attribute button at rects[152] sets 1, and the one at
	/// rects[154] sets 2.
	/// </summary>
	private byte show_attr_type = 1; //1当前 2下一型
	/// <summary>
	/// Built in Init for the round attribute buttons. Close unloads both of its background
	/// textures.
	/// </summary>
	private GUIStyle circleBtnStyle;

	#region IGUI

	/// <summary>
	/// Does nothing. All setup happens in Init, which must run before any other member.
	/// </summary>
	public WeaponForgeGUI() {
	}

	/// <summary>
	/// guiData is filled first, because the model view and slide rects below are placed by adding
	/// guiData.x and guiData.y to layout rects.
	/// </summary>
	public void Init()
	{
		//-----------------------------gui data-------------------------
		guiRes = new GUIResource ("WeaponForgeGUI");
		guiData = new GuiData ();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_WeaponFrogeGUI;
		guiData.x = (int)guiRes.ox;
		guiData.y = (int)guiRes.oy;
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;

		circleBtnStyle = new GUIStyle ();
		circleBtnStyle.font = CommonFont.commonFont;
		circleBtnStyle.fontSize = CommonFont.normalSize;
		circleBtnStyle.clipping = TextClipping.Overflow;
		circleBtnStyle.wordWrap = true;
		// Hex bytes scaled to the 0..1 range. For example, 0xd1 / 255 is about 0.82.
		circleBtnStyle.normal.textColor = new Color (0xd1 / 255.0f, 0xa3 / 255.0f, 0x56 / 255.0f);
		circleBtnStyle.active.textColor = new Color (0xff / 255.0f, 0xfe / 255.0f, 0xbe / 255.0f);
		// Resources.Load with "as Texture2D" gives null instead of throwing when the asset is
		// absent or has a different type.
		circleBtnStyle.normal.background = Resources.Load("UI3/sys1_qirang_01btn_up", typeof(Texture2D)) as Texture2D;
		circleBtnStyle.active.background = Resources.Load ("UI3/sys1_qirang_01btn_down", typeof(Texture2D)) as Texture2D;
		circleBtnStyle.alignment = TextAnchor.MiddleCenter;

		//------------------------模型视窗-------------------
		player = UnityEngine.Object.Instantiate(PlayerManager.playerGameObject) as GameObject;
		player.transform.localScale = Vector3.one;

		// Removes the RoleTransparent component from the clone. Object.Destroy runs at the end of
		// the frame, not at once.
		UnityEngine.Object.Destroy (player.GetComponent<RoleTransparent>());

		AnimationControl player_ac = player.GetComponent<AnimationControl>();
		military_state = player.GetComponent<MilitaryState>();
		player_ac.InitAnimationData(true);
		player_ac.DisplayIdle(true,1);
		// Screen rect equals the window origin plus rects[47]. DrawWindow draws RenderTarget at
		// rects[47] inside the window, so both cover the same area.
		this.modelView = new ModelView(
			new Rect(guiData.x + guiRes.rects[47].x, guiData.y + guiRes.rects[47].y, guiRes.rects[47].width, guiRes.rects[47].height),
			player,
			1.0f,
			ViewMode.ViewPortMode,
			0.85f
			);

		modelView.Show();

		//---------- slide
		this.slide = new Slide (new Rect (guiData.x + guiRes.rects [77].x,
			guiData.y + guiRes.rects [77].y,
			guiRes.rects [77].width,
			guiRes.rects [77].height),
			Control.inputManager,
			guiRes.rects [64].width, SlideType.LeftRight);
	
		//---------- texture
		CommonTexture2.LoadPropsColorBGSquare (true);


		// Two separate materials let the two bags pulse with different colors. A single shared
		// material would give both the last tint set.
		flash_effects [0] = new UnityEngine.Material (Shader.Find ("TalraLia/UI Effect/Alpha Blended"));
		flash_effects [1] = new UnityEngine.Material (Shader.Find ("TalraLia/UI Effect/Alpha Blended"));

		// Asks the manager for the weapon list that DrawWindow iterates.
		WeaponForgeManager.GetWeaponsData (true);
			
	}

	/// <summary>
	/// Selects the first weapon only when the list exists, is not empty and its first entry is not
	/// null. Otherwise the current selection is left as it was.
	/// </summary>
	public void SetDefaultDisplay()
	{
		if (WeaponForgeManager.WeaponsState != null && WeaponForgeManager.WeaponsState.Count > 0 &&
			WeaponForgeManager.WeaponsState [0] != null) {
			selected_weapon_state = WeaponForgeManager.WeaponsState [0];
		}
	}

	public void Open()
	{
		guiData.isShow = true;
	}

	/// <summary>
	/// Releases in this order: square color backgrounds, the data of every weapon, the button
	/// textures, the clone and model view, then the layout.
	/// </summary>
	public void Close()
	{
		CommonTexture2.LoadPropsColorBGSquare (false);

		foreach (var weapon_state in WeaponForgeManager.WeaponsState) {
			weapon_state.weapon_data.Free ();
		}

		Resources.UnloadAsset (circleBtnStyle.normal.background);
		Resources.UnloadAsset (circleBtnStyle.active.background);

		guiData.isShow = false;

		#region ModelView release
		// DestroyImmediate removes the clone at once, before modelView.Free, rather than at the
		// end of the frame.
		UnityEngine.Object.DestroyImmediate(player);
		modelView.Free();
		#endregion

		// With guiData null, Draw skips drawing and GetGUIData returns null.
		guiData = null;
		guiRes.Free ();
		guiRes = null;

	}

	/// <summary>
	/// Runs every frame. It advances the model view and the slide, then pulses the tint of each
	/// grab bag that is free.
	/// </summary>
	public void Action()
	{
		this.modelView.Update();
		this.slide.Update();

		// Bag 1 pulses only when free grabs remain and free_timer is exactly 0. Otherwise alpha is
		// held at 1.
		if (GrabBagManager.GrabBagTable.ContainsKey (1)) {
			GrabBag gb = GrabBagManager.GrabBagTable [1];
			if (gb != null && gb.bundles != null && gb.bundles.Count > 0) {
				Color temp_color = CommonText.textColors [gb.quality];
				if (gb.bundles [0].free_grab_remain > 0 && gb.bundles [0].free_timer == 0) { //免费并到时间
					// Alpha is (sin(10t)+1)/4 + 0.5, so it ranges from 0.5 (sin = -1) to 1.0 (sin
					// = 1), with a period of about 0.63 s.
					temp_color.a = (Mathf.Sin (Time.time * 10) + 1) / 4 + 0.5f;
				} else {
					temp_color.a = 1.0f;
				}
				flash_effects [0].SetColor ("_TintColor", temp_color);
			}
		}

		if (GrabBagManager.GrabBagTable.ContainsKey (2)) {
			GrabBag gb = GrabBagManager.GrabBagTable [2];
			if (gb != null && gb.bundles != null && gb.bundles.Count > 0) {
				Color temp_color = CommonText.textColors [gb.quality];
				if (gb.bundles [0].free_grab_remain > 0 && gb.bundles [0].free_timer == 0) { //免费并到时间
					// Alpha is 0.6 + (sin(7t)+1)*0.4, so it ranges from 0.6 to 1.4, with a period
					// of about 0.9 s.
					temp_color.a = 0.6f + (Mathf.Sin (Time.time * 7) + 1) * 0.4f;
				} else {
					temp_color.a = 1.0f;
				}
				flash_effects [1].SetColor ("_TintColor", temp_color);
			}
		}
		
	}


	/// <summary>
	/// Copies the current package count of each forge material, for every weapon, into curr_num.
	/// DrawWindow's "have/need" labels read curr_num.
	/// </summary>
	public void ModifyPackage()
	{

		foreach (var ws in WeaponForgeManager.WeaponsState) {
			for (int i = 0; i < ws.weapon_data.forge_materials.Count; i++) {
				ws.weapon_data.forge_materials [i].curr_num = Control.packageManager.GetPropsNumByID (ws.weapon_data.forge_materials [i].prop_id, 1);
			}

		}

	}

	/// <summary>
	/// GUI.enabled follows the focus flag, so the window's controls do not react while another
	/// window has focus. It is restored afterwards so later GUIs are not affected. The window is
	/// brought to front on every call.
	/// </summary>
	public void Draw()
	{
		if (guiData != null && guiData.isShow) {

			bool temp = GUI.enabled;
			GUI.enabled = guiData.isFocus;

			GUI.Window (guiData.id, 
				new Rect(guiData.x, guiData.y, guiData.width, guiData.height), 
				new GUI.WindowFunction(this.DrawWindow), string.Empty, GUIStyle.none);

			GUI.enabled = temp;

			GUI.BringWindowToFront (guiData.id);
		}
	}

	/// <summary>
	/// Draws in a fixed order, and later calls layer over earlier ones. The model render comes
	/// first, then the frames, currencies, the left-hand total attributes, the weapon strip, the
	/// selected weapon's details, the grab bags and the close button.
	/// </summary>
	void DrawWindow(int id)
	{
		//-------- character
		if (modelView.RenderTarget) {
			GUI.DrawTexture (guiRes.rects [47], modelView.RenderTarget);
		}
		//背景
		GUI.DrawTexture (guiRes.rects[2], guiRes.images[2]); 
		GUI.DrawTexture (guiRes.rects[14], guiRes.images[14]); //landline
		GUI.DrawTexture (guiRes.rects[3], guiRes.images[3]); 
		GUI.DrawTexture (guiRes.rects [4], guiRes.images [4]);
		GUI.DrawTexture (guiRes.rects [8], guiRes.images [8]);

		GUI.DrawTexture (guiRes.rects [39], guiRes.images [39]);
		GUI.DrawTexture (guiRes.rects [41], guiRes.images [14]); //landline
		GUI.DrawTexture (guiRes.rects [45], guiRes.images [45]);
		GUI.DrawTexture (guiRes.rects [46], guiRes.images [46]);

		//-----------currency
		GUI.DrawTexture (guiRes.rects [5],guiRes.images [5]); 
		GUI.DrawTexture (guiRes.rects [6], guiRes.images [6]);
		// Gold, ingot and YinPiao values are read from the player on every pass, so they update
		// without a refresh call.
		GUI.Label (guiRes.rects [11], PlayerManager.player.iGold.ToString (), CommonText.str18rightStyles [2]);
		GUI.DrawTexture (guiRes.rects [1], guiRes.images [5]); 
		GUI.DrawTexture (guiRes.rects [10], guiRes.images [10]);
		GUI.Label (guiRes.rects [7], PlayerManager.player.iIngot.ToString (), CommonText.str18rightStyles [2]);
		GUI.DrawTexture (guiRes.rects [9], guiRes.images [5]); 
		GUI.DrawTexture (guiRes.rects [12], guiRes.images [12]);
		GUI.Label (guiRes.rects [13], PlayerManager.player.iYinPiao.ToString (), CommonText.str18rightStyles [2]);

		//----------左--总属性加成
		GUI.DrawTexture (guiRes.rects [57], guiRes.images [57]); 
		GUI.Label (guiRes.rects [58], "神兵总战力:", CommonText.str18rightStyles [14]);
		GUI.Label (guiRes.rects [59], WeaponForgeManager.PlayerTotalAttributes.force.ToString (), CommonText.str18rightStyles [2]);
		GUI.DrawTexture (guiRes.rects [55], guiRes.images [57]);
		//--------2列
		GUI.DrawTexture (guiRes.rects [52], guiRes.images [52]); 
		GUI.DrawTexture (guiRes.rects [53], guiRes.images [52]); 
		GUI.DrawTexture (guiRes.rects [54], guiRes.images [54]); 
		GUI.Label (guiRes.rects [56], "神兵属性总加成", CommonText.str18middleStyles [0]);

		GUI.Label (guiRes.rects [15], "生       命", CommonText.str18rightStyles [14]);
		GUI.DrawTexture (guiRes.rects [16], guiRes.images [5]);
		GUI.Label (guiRes.rects [17], WeaponForgeManager.PlayerTotalAttributes.Hp.ToString (), CommonText.str18rightStyles [2]);
		GUI.DrawTexture (guiRes.rects [40], guiRes.images [40]);

		GUI.Label (guiRes.rects [18], "攻       击", CommonText.str18rightStyles [14]);
		GUI.DrawTexture (guiRes.rects [19], guiRes.images [5]);
		GUI.Label (guiRes.rects [20], WeaponForgeManager.PlayerTotalAttributes.Attack.ToString (), CommonText.str18rightStyles [2]);

		GUI.Label (guiRes.rects [21], "命       中", CommonText.str18rightStyles [14]);
		GUI.DrawTexture (guiRes.rects [22], guiRes.images [5]);
		GUI.Label (guiRes.rects [23], WeaponForgeManager.PlayerTotalAttributes.Hit.ToString (), CommonText.str18rightStyles [2]);

		GUI.Label (guiRes.rects [24], "暴       击", CommonText.str18rightStyles [14]);
		GUI.DrawTexture (guiRes.rects [25], guiRes.images [5]);
		GUI.Label (guiRes.rects [26], WeaponForgeManager.PlayerTotalAttributes.Crit.ToString (), CommonText.str18rightStyles [2]);

		GUI.Label (guiRes.rects [27], "生命恢复", CommonText.str18rightStyles [14]);
		GUI.DrawTexture (guiRes.rects [28], guiRes.images [5]);
		GUI.Label (guiRes.rects [29], WeaponForgeManager.PlayerTotalAttributes.HpAdd.ToString (), CommonText.str18rightStyles [2]);


		GUI.Label (guiRes.rects [30], "法       力", CommonText.str18rightStyles [14]);
		GUI.DrawTexture (guiRes.rects [31], guiRes.images [5]);
		GUI.Label (guiRes.rects [32], WeaponForgeManager.PlayerTotalAttributes.Mp.ToString (), CommonText.str18rightStyles [2]);

		GUI.Label (guiRes.rects [33], "防       御", CommonText.str18rightStyles [14]);
		GUI.DrawTexture (guiRes.rects [34], guiRes.images [5]);
		GUI.Label (guiRes.rects [35], WeaponForgeManager.PlayerTotalAttributes.Defense.ToString (), CommonText.str18rightStyles [2]);

		GUI.Label (guiRes.rects [36], "闪       避", CommonText.str18rightStyles [14]);
		GUI.DrawTexture (guiRes.rects [37], guiRes.images [5]);
		GUI.Label (guiRes.rects [38], WeaponForgeManager.PlayerTotalAttributes.Dodge.ToString (), CommonText.str18rightStyles [2]);

		GUI.Label (guiRes.rects [42], "破       防", CommonText.str18rightStyles [14]);
		GUI.DrawTexture (guiRes.rects [43], guiRes.images [5]);
		GUI.Label (guiRes.rects [44], WeaponForgeManager.PlayerTotalAttributes.PoFang.ToString (), CommonText.str18rightStyles [2]);

		GUI.Label (guiRes.rects [49], "魔法恢复", CommonText.str18rightStyles [14]);
		GUI.DrawTexture (guiRes.rects [50], guiRes.images [5]);
		GUI.Label (guiRes.rects [51], WeaponForgeManager.PlayerTotalAttributes.MpAdd.ToString (), CommonText.str18rightStyles [2]);


		//--------------右--------
		GUI.DrawTexture (guiRes.rects [60], guiRes.images [2]); 
		GUI.DrawTexture (guiRes.rects [68], guiRes.images [3]);
		GUI.DrawTexture (guiRes.rects [69], guiRes.images [4]);
		GUI.DrawTexture (guiRes.rects [70], guiRes.images [8]);
		GUI.DrawTexture (guiRes.rects [71], guiRes.images [39]);
		GUI.DrawTexture (guiRes.rects [72], guiRes.images [40]);
		GUI.DrawTexture (guiRes.rects [73], guiRes.images [14]);
		GUI.DrawTexture (guiRes.rects [74], guiRes.images [45]);
		GUI.DrawTexture (guiRes.rects [75], guiRes.images [46]);
		GUI.DrawTexture (guiRes.rects [62], guiRes.images [54]); 
		GUI.DrawTexture (guiRes.rects [85], guiRes.images [54]); 
		GUI.DrawTexture (guiRes.rects [86], guiRes.images [54]); 
		GUI.DrawTexture (guiRes.rects [87], guiRes.images [54]); 
		GUI.DrawTexture (guiRes.rects [88], guiRes.images [54]); 
		GUI.DrawTexture (guiRes.rects [66], guiRes.images [66]);
		GUI.Label (guiRes.rects [100], "神兵打造", CommonText.str22middleStyles [0]);

		//------------------
		Vector2 offset_pos = new Vector2(slide.CurrSlidePos - guiRes.rects[77].x,  -guiRes.rects[77].y);
		// Inside the group, the origin is rects[77]. offset_pos turns the window-based rects[63]
		// into group coordinates and shifts it by the slide position. With rects[77].x = 100,
		// rects[63].x = 110 and CurrSlidePos = 100, the first slot lands at x = 10.
		GUI.BeginGroup(guiRes.rects[77]);
		// Adds rects[64].width for each weapon and hands the sum to the slide as its scroll
		// length. Six weapons at 90 give 540.
		float total_width_max = 0;
		for (int i = 0; i < WeaponForgeManager.WeaponsState.Count; i++) {
			var ws = WeaponForgeManager.WeaponsState [i];
			GUI.DrawTexture (OffsetRect (guiRes.rects [63], offset_pos), guiRes.images [63]);
			GUI.DrawTexture (OffsetRect (guiRes.rects [63], offset_pos), ws.weapon_data.Icon);

			//----qcolor
			if (ws.weapon_data.quality > 0 && ws.weapon_data.quality <= 7) {
				if (ws.weapon_data.quality < 5) {
					GUI.DrawTexture (OffsetRect (guiRes.rects [63], offset_pos), CommonTexture2.PropsColorBGSquare [ws.weapon_data.quality]);
				} else {
					Graphics.DrawFlashTexture (OffsetRect (guiRes.rects [63], offset_pos),
						CommonTexture2.PropsColorBGSquare [ws.weapon_data.quality]);
				}
			}

			if (ws.state == WeaponState.State.Locked) {
				GUI.DrawTexture (OffsetRect (guiRes.rects [112], offset_pos), guiRes.images [112]);
			}
					

			// A click selects the slot only when the window has focus and the slide reports a
			// click rather than a drag.
			if (GUI.Button (OffsetRect (guiRes.rects [63], offset_pos), string.Empty, CommonStyle.rectEmptyButtonStyle) && guiData.isFocus && slide.IsClick) {
				selected_weapon_state = ws;
			}

			if (selected_weapon_state == ws) {
				GUI.DrawTexture (OffsetRect (guiRes.rects [63], offset_pos), CommonStyle.rectEmptyButtonStyle.onNormal.background);
			}
			//记录偏移
			offset_pos.x += guiRes.rects [64].width;
			total_width_max += guiRes.rects [64].width;
		}
		slide.MaxLength = total_width_max;
		GUI.EndGroup ();


		// Forged weapons are previewed at their current intensify level, and all others with -1. A
		// change to null only updates temp_select.
		if (temp_select != selected_weapon_state) {
			if (selected_weapon_state != null && selected_weapon_state.weapon_data != null) {
					if (selected_weapon_state.state == WeaponState.State.Forged) {
						WeaponForgeManager.SetWeaponToEvent (new PreviewWeaponEvent (this), selected_weapon_state.weapon_id, selected_weapon_state.curr_intensify);
					} else {
						WeaponForgeManager.SetWeaponToEvent (new PreviewWeaponEvent (this), selected_weapon_state.weapon_id, -1);
					}
			}
			temp_select = selected_weapon_state;
		}

		GUI.DrawTexture (guiRes.rects [90], guiRes.images [90]);
		GUI.DrawTexture (guiRes.rects [91], guiRes.images [91]);

		if (selected_weapon_state != null && selected_weapon_state.weapon_data != null) {
			//---------info
			string str_name = ViewBlock.ColorText (selected_weapon_state.weapon_data.name, 
				CommonText.textColors [Mathf.Clamp (selected_weapon_state.weapon_data.quality, 0, 14)]);
			// Stars are centered in rects[81]. With a width of 300, 30 per star and max 5, the row
			// is 150 wide and starts 75 in. A star is filled while curr_stars > i, so 3 stars fill
			// the first three.
			float width = guiRes.rects [76].width * selected_weapon_state.weapon_data.max_star_level;
			float xx = guiRes.rects [81].x + (guiRes.rects[81].width - width) * 0.5f;
			for (int i = 0; i < selected_weapon_state.weapon_data.max_star_level; i++) {
				if (selected_weapon_state.curr_stars > i) {
					GUI.DrawTexture (new Rect (xx, guiRes.rects[76].y,
						guiRes.rects [76].width, guiRes.rects [76].height), guiRes.images [76]);
				} else {
					GUI.DrawTexture (new Rect (xx, guiRes.rects [76].y,
						guiRes.rects [76].width, guiRes.rects [76].height), guiRes.images [79]);
				}
				xx += guiRes.rects [76].width;
			}

			// Material slots are centered in rects[150] in the same way, one rects[150].width
			// each.
			width = guiRes.rects [150].width * selected_weapon_state.weapon_data.forge_materials.Count;
			xx = guiRes.rects [150].x + (guiRes.rects[150].width - width) * 0.5f;
			for (int j = 0; j < selected_weapon_state.weapon_data.forge_materials.Count; j++) {
				var ma = selected_weapon_state.weapon_data.forge_materials [j];
				var r = new Rect (xx, guiRes.rects [150].y,
					guiRes.rects [150].width, guiRes.rects [150].height);
				GUI.DrawTexture (r, guiRes.images [63]);
				GUI.DrawTexture (r, ma.Icon);

				if (ma.prop_quality > 0 && ma.prop_quality <= 7) {
					if (ma.prop_quality < 5) {
						GUI.DrawTexture (r, CommonTexture2.PropsColorBGSquare [ma.prop_quality]);
					} else {
						Graphics.DrawFlashTexture (r, CommonTexture2.PropsColorBGSquare [ma.prop_quality]);
					}
				}

				int need = ma.need_num;
				int curr = ma.curr_num;

				// Style 10 is used when the package holds enough of the material, and style 9 when
				// it does not.
				if (curr >= need) {
					GUI.Label (r, string.Format ("{0}/{1}", curr, need), CommonText.str14lowerrightStyles [10]);
				} else {
					GUI.Label (r, string.Format ("{0}/{1}", curr, need), CommonText.str14lowerrightStyles [9]);
				}

				if (GUI.Button (r, string.Empty, CommonStyle.rectEmptyButtonStyle)) {
					select_material = ma;
					GUIEvent (8);
				}

				xx += guiRes.rects [150].width;
			}

			// Assigned in every branch below before it is drawn at rects[110].
			string time_str;
			// There are three states: Locked, Forged, and any other state, which is handled as
			// unlocked but not yet forged.
			if (selected_weapon_state.state == WeaponState.State.Locked) {
				//未解锁
				GUI.Label (guiRes.rects [119], selected_weapon_state.weapon_data.unlock_tip, CommonText.str16upperleftStyles [2]);

				// The direct unlock button and its price appear only when unlock_cost_num is above
				// zero.
				if (selected_weapon_state.weapon_data.unlock_cost_num > 0) { //立即解锁
					if (GUI.Button (guiRes.rects [117], "直接解锁", CommonStyle.buttonGreenStyle2)) {
						GUIEvent (4);
					}
					GUI.DrawTexture (guiRes.rects [114], guiRes.images [5]);
					GUI.DrawTexture (guiRes.rects [115], guiRes.images [10]);
					GUI.Label (guiRes.rects [116], selected_weapon_state.weapon_data.unlock_cost_num.ToString (), CommonText.str18rightStyles [2]);
				}

				str_name += ViewBlock.ColorText ("(未解锁)", Color.red);

				if (selected_weapon_state.weapon_data.max_deadline > 0) {
					time_str = string.Format ("<color=#ff0000ff>有效期:{0}</color>", Utils.TimeFormateToSMHD (selected_weapon_state.weapon_data.max_deadline));
				} else {
					time_str = string.Format ("<color=#00ff00ff>有效期:永久</color>");
				}



				// Gray labels take the place of the equip, forge and star buttons so they show but
				// cannot be clicked.
				GUI.Label (guiRes.rects [136], "装备神兵", CommonStyle.buttonGrayStyle2);
				GUI.Label (guiRes.rects [148], "打造", CommonStyle.buttonGrayStyle2);
				GUI.Label (guiRes.rects [122], "升星", CommonStyle.buttonGrayStyle2);

			} else {
				GUI.Label (guiRes.rects [111], string.Empty, CommonText.str14upperleftStyles [7]);

				if (selected_weapon_state.state == WeaponState.State.Forged) {
					// Only weapons without a time limit (max_deadline <= 0) can be intensified or
					// starred. Limited weapons only show their remaining time and can be forged
					// again after they expire.
					if (selected_weapon_state.weapon_data.max_deadline <= 0) {//不限期限的神兵
						// Intensify is enabled while curr_intensify is below the maximum and the
						// player's level reaches next_intensify_level_req. The hint below shows
						// when only the level is short. At the maximum, neither shows.
						if (selected_weapon_state.weapon_data.max_intensify_level > selected_weapon_state.curr_intensify &&
							selected_weapon_state.next_intensify_level_req <= PlayerManager.player.iLevel) {//可强化
							if (GUI.Button (guiRes.rects [148], "强化", CommonStyle.buttonStyle2)) {
								GUIEvent (2);
							}
						} else {//不可强化
							GUI.Label (guiRes.rects [148], "强化", CommonStyle.buttonGrayStyle2);
						}
						//提示
						if (selected_weapon_state.weapon_data.max_intensify_level > selected_weapon_state.curr_intensify &&
							selected_weapon_state.next_intensify_level_req > PlayerManager.player.iLevel) {
							GUI.Label (guiRes.rects [48], string.Format("提示：强化至下一级需要角色达到{0}级",
								selected_weapon_state.next_intensify_level_req),
								CommonText.str14middleStyles [9]);
						}

						if (GUI.Button (guiRes.rects[152], "属性", circleBtnStyle)) {
							show_attr_type = 1;
							GUIEvent (7);
						}

						// Starring stays possible while curr_stars is below max_star_level.
						if (selected_weapon_state.weapon_data.max_star_level > selected_weapon_state.curr_stars) {
							if (GUI.Button (guiRes.rects [122], "升星", CommonStyle.buttonStyle2)) {
								GUIEvent (3);
							}
						} else {
							GUI.Label (guiRes.rects [122], "升星", CommonStyle.buttonGrayStyle2);
						}

						if (GUI.Button (guiRes.rects[154], "属性", circleBtnStyle)) {
							show_attr_type = 2;
							GUIEvent (7);
						}

						time_str = string.Format ("<color=#00ff00ff>有效期:永久</color>");

						str_name += ViewBlock.ColorText (string.Format ("({0}/{1})",
							selected_weapon_state.curr_intensify, selected_weapon_state.weapon_data.max_intensify_level), Color.green);

					} else {//限期
						// Remaining seconds are curr_deadline minus the time passed since
						// get_data_time. With 3600, data taken at t = 100 and now t = 400, that
						// gives 3300. At 0 or below, the forge button comes back to renew the
						// weapon.
						int weapon_deadline = selected_weapon_state.curr_deadline - (int)(Time.time - selected_weapon_state.get_data_time);
						if (weapon_deadline > 0) {
							time_str = string.Format ("有效期:{0}", Utils.TimeFormateToSMHD (weapon_deadline));
							GUI.Label (guiRes.rects [148], "打造", CommonStyle.buttonGrayStyle2);
						} else {
							time_str = "<color=#ff0000ff>已过期,打造可续期</color>";
							if (GUI.Button (guiRes.rects [148], "打造", CommonStyle.buttonStyle2)) {
								//forge
								GUIEvent(1);
							}
						}
						
						GUI.Label (guiRes.rects [122], "升星", CommonStyle.buttonGrayStyle2);
					}

					//-----------------
					if (selected_weapon_state.is_equiped) {
						if (GUI.Button (guiRes.rects [136], "卸下神兵", CommonStyle.buttonStyle2)) {
							GUIEvent (5);
						}
					} else {
						if (GUI.Button (guiRes.rects [136], "装备神兵", CommonStyle.buttonGreenStyle2)) {
							GUIEvent (5);
						}
					}

				} else {
					//已解锁,未打造
					if (GUI.Button (guiRes.rects [148], "打造", CommonStyle.buttonStyle2)) {
						//第一次打造
						GUIEvent (1);
					}

					GUI.Label (guiRes.rects [122], "升星", CommonStyle.buttonGrayStyle2);
					GUI.Label (guiRes.rects [136], "装备神兵", CommonStyle.buttonGrayStyle2);

					str_name += ViewBlock.ColorText ("(未打造)", Color.red);

					if (selected_weapon_state.weapon_data.max_deadline > 0) {
						time_str = string.Format ("<color=#ff0000ff>有效期:{0}</color>", Utils.TimeFormateToSMHD (selected_weapon_state.weapon_data.max_deadline));
					} else {
						time_str = string.Format ("<color=#00ff00ff>有效期:永久</color>");
					}
				}

				GUI.Label (guiRes.rects [113], selected_weapon_state.weapon_data.desc, CommonText.str16upperleftStyles [2]);
			}



			GUI.Label (guiRes.rects [109], str_name, CommonText.str18leftStyles [7]);
			GUI.Label (guiRes.rects [110], time_str, CommonText.str18rightStyles [2]);
		}

		//--- 手动 --//
		GrabBag gb_one = null;
		if (GrabBagManager.GrabBagTable.ContainsKey (1)) {
			gb_one = GrabBagManager.GrabBagTable [1];
		}
		if (gb_one != null && gb_one.bundles != null && gb_one.bundles.Count > 0) {
			UnityEngine.Graphics.DrawTexture (guiRes.rects [138], guiRes.images [138], flash_effects[0]);
			// When free grabs remain, a countdown or a free label is shown. Otherwise the price is
			// shown, with an icon chosen by cost_type, and other cost types get no icon.
			if (gb_one.bundles [0].free_grab_remain > 0) {
				if (gb_one.bundles [0].free_timer <= 0) { //免费并到时间
					GUI.DrawTexture (guiRes.rects [146], guiRes.images [57]);		
					GUI.Label (guiRes.rects [134], "免费一次", CommonText.str14middleStyles [7]);
				} else {
					GUI.DrawTexture (guiRes.rects [146], guiRes.images [57]);	
					GUI.Label (guiRes.rects [134], string.Format("{0}后免费", Utils.TimeFormateToSMH(gb_one.bundles [0].free_timer)), CommonText.str14middleStyles [7]);
				}
			} else {
				GUI.DrawTexture (guiRes.rects [128], guiRes.images [5]);	
				switch (gb_one.bundles [0].cost_type) {
				case RewardManager.ENUM_REWARD.REWARD_INGOT:
					GUI.DrawTexture (guiRes.rects [129], guiRes.images [6]);
					break;
				case RewardManager.ENUM_REWARD.REWARD_BIND_INGOT:
					GUI.DrawTexture (guiRes.rects [129], guiRes.images [12]);
					break;
				case RewardManager.ENUM_REWARD.REWARD_YINPIAO:
					GUI.DrawTexture (guiRes.rects [129], guiRes.images [10]);
					break;
				}
				GUI.Label (guiRes.rects [130], gb_one.bundles [0].cost_value.ToString (), CommonText.str14rightStyles [2]);
			}
			GUI.DrawTexture (guiRes.rects [120], guiRes.images [120]);	
			// The buttons of both bags open the same GrabBagGUI, listing bags 1 and 2.
			if (GUI.Button (guiRes.rects [120], string.Empty, CommonStyle.rectEmptyButtonStyle)) {
				GUIEvent (6);
			}

			GUI.DrawTexture (guiRes.rects [124], guiRes.images[124]);	
			GUI.Label (guiRes.rects [125], gb_one.name, CommonText.str14middleStyles [gb_one.quality]);
		}
		GrabBag gb_two = null;
		if (GrabBagManager.GrabBagTable.ContainsKey (2)) {
			gb_two = GrabBagManager.GrabBagTable [2];
		}
		if (gb_two != null && gb_two.bundles != null && gb_two.bundles.Count > 0) {
			UnityEngine.Graphics.DrawTexture (guiRes.rects [139], guiRes.images [138], flash_effects[1]);
			if (gb_two.bundles [0].free_grab_remain > 0) {
				if (gb_two.bundles [0].free_timer <= 0) { //免费并到时间
					GUI.DrawTexture (guiRes.rects [147], guiRes.images [57]);		
					GUI.Label (guiRes.rects [135], "免费一次", CommonText.str14middleStyles [7]);
				} else {
					GUI.DrawTexture (guiRes.rects [147], guiRes.images [57]);
					GUI.Label (guiRes.rects [135], string.Format("{0}后免费", Utils.TimeFormateToSMH(gb_two.bundles [0].free_timer)), CommonText.str14middleStyles [7]);
				}
			} else {
				GUI.DrawTexture (guiRes.rects [131], guiRes.images [5]);	
				switch (gb_two.bundles [0].cost_type) {
				case RewardManager.ENUM_REWARD.REWARD_INGOT:
					GUI.DrawTexture (guiRes.rects [132], guiRes.images [6]);
					break;
				case RewardManager.ENUM_REWARD.REWARD_BIND_INGOT:
					GUI.DrawTexture (guiRes.rects [132], guiRes.images [12]);
					break;
				case RewardManager.ENUM_REWARD.REWARD_YINPIAO:
					GUI.DrawTexture (guiRes.rects [132], guiRes.images [10]);
					break;
				}
				GUI.Label (guiRes.rects [133], gb_two.bundles [0].cost_value.ToString (), CommonText.str14rightStyles [2]);
			}
			GUI.DrawTexture (guiRes.rects [121], guiRes.images [121]);	
			if (GUI.Button (guiRes.rects [121], string.Empty, CommonStyle.rectEmptyButtonStyle)) {
				GUIEvent (6);
			}

			GUI.DrawTexture (guiRes.rects [126], guiRes.images[124]);	
			GUI.Label (guiRes.rects [127], gb_two.name, CommonText.str14middleStyles [gb_two.quality]);
		}


		// The combat power change is drawn inside this window's GUI pass.
		Control.fightGUI.DrawPlayerZhanLiChange ();


		if (GUI.Button (guiRes.rects[61], string.Empty, CommonStyle.closeButtonStyle2)) {
			GUIEvent(0);
		}

		//setwindow
		if(guiData != null && !guiData.isFocus && Control.guiManager.maskFlag)
			FadeInOut.DrawAlpha(new Rect(0, 0, guiData.width,guiData.height), -1.0f);
	}

	/// <summary>
	/// Moves the rect by pos and keeps its size. The strip uses it to turn layout rects into
	/// scrolled group coordinates.
	/// </summary>
	private Rect OffsetRect(Rect rect, Vector2 pos) {
		return new Rect (rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
	}

	/// <summary>
	/// Always returns -1.
	/// </summary>
	public int CurrentClickButton()
	{
		return -1;
	}


	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{

	}

	public GuiData GetGUIData()
	{
		return guiData;
	}

	/// <summary>
	/// Ignored unless the window has focus and the input manager's state is true. It sets
	/// isTouchGUIButton so the scene can see the touch was taken by the GUI. Cases 1, 2 and 4 are
	/// raised only from branches where a weapon is selected.
	/// </summary>
	public void GUIEvent(int eventType)
	{
		if (!guiData.isFocus || !Control.inputManager.GetState())
			return;

		SceneManager.isTouchGUIButton = true;

		switch (eventType) {
		case 0: //关闭界面
			Control.guiManager.CloseGUI (this);
			break;
		// Forge and intensify differ only in their question text. Both confirm through
		// ForgeIntensifyQuestonEvent, which calls ForgeIntensifyWeapon.
		case 1:
			string question = string.Format ("你确定花费{0}{1}打造[{2}]?",
				selected_weapon_state.weapon_data.forge_cost_num,
				PackageManager.strEnumReward [selected_weapon_state.weapon_data.forge_cost_type],
				selected_weapon_state.weapon_data.name);
			Control.guiManager.OpenGUI (new QuestionGUI (question, new ForgeIntensifyQuestonEvent (selected_weapon_state)));
			break;
		case 2:
			string question2 = string.Format ("你确定花费{0}{1}强化[{2}]?",
				selected_weapon_state.weapon_data.forge_cost_num,
				PackageManager.strEnumReward [selected_weapon_state.weapon_data.forge_cost_type],
				selected_weapon_state.weapon_data.name);
			Control.guiManager.OpenGUI (new QuestionGUI (question2, new ForgeIntensifyQuestonEvent (selected_weapon_state)));
			break;
		case 3:
			if (selected_weapon_state != null) {
				Control.guiManager.OpenGUI (new WeaponStarGUI (selected_weapon_state));
			}
			break;
		case 4:
			string question3 = string.Format ("你确定花费{0}金元宝解锁[{1}]?",
				selected_weapon_state.weapon_data.unlock_cost_num,
				selected_weapon_state.weapon_data.name);
			
			// The unlock question names the cost as gold ingots, whatever the weapon's other cost
			// types are.
			Control.guiManager.OpenGUI (new QuestionGUI (question3, new UnlockQuestonEvent (selected_weapon_state)));
			break;
		case 5:
			if (selected_weapon_state != null) {
				WeaponForgeManager.EquipWeapon (true, selected_weapon_state.weapon_id);
			}
			break;
		case 6:
			// Opens the grab bag window with ids 1 and 2, whichever bag was clicked.
			Control.guiManager.OpenGUI (new GrabBagGUI (new int[] { 1, 2 }));
			break;
		case 7:
			if (selected_weapon_state != null) {
				Control.guiManager.OpenGUI (new WeaponAttributesGUI (selected_weapon_state,show_attr_type));
			}
			break;
		case 8: //查看物品信息
			if (select_material != null) {
				Control.guiManager.OpenGUI (new PropsInfoGUI (select_material.prop_id));
			}
			break;
		}
		
		
	}

	/// <summary>
	/// Focus drives both the slide input and the focus flag that GUIEvent and the slot clicks
	/// check.
	/// </summary>
	public void SetFoucs(bool ok)
	{
		slide.Enable = guiData.isFocus = ok;
	}


	/// <summary>
	/// Called after a preview request. The weapon goes onto the clone's MilitaryState, then the
	/// model view is refreshed so the render shows it. It returns false, without refreshing, when
	/// the clone has no MilitaryState.
	/// </summary>
	public bool SetShowWeapon(GameObject weapon, BornSync sync)
	{
		if (!military_state) {
			return false;
		}
		bool ret = military_state.SetWeapon (weapon, sync);
		modelView.UpdateToView (); //刷新显示内容
		return ret;
	}

	#endregion
	//--------------------------------------调用管理类的方法，监听事件-------------------------------------

	class ForgeIntensifyQuestonEvent : IGUIEvent {
		/// <summary>
		/// The weapon is captured when the dialog is created, so changing the selection while the
		/// question is open does not change which weapon is forged.
		/// </summary>
		WeaponState weapon_state;

		public ForgeIntensifyQuestonEvent(WeaponState weapon_state) {
			this.weapon_state = weapon_state;
		}

		#region IGUIEvent implementation

		/**
		* 确定
		*/
		public void ProcessOK()
		{
			// Sends the forge or intensify request for the captured weapon, then closes the GUI
			// with id 2.
			WeaponForgeManager.ForgeIntensifyWeapon (true, weapon_state.weapon_id);
			Control.guiManager.CloseGUI (2);
		}
		
		/**
		* 取消
		*/
		public void ProcessCancel()
		{
			Control.guiManager.CloseGUI (2);
		}
		#endregion
	}

	/// <summary>
	/// Confirms a direct unlock. Like the forge event, it captures the weapon when the question
	/// opens.
	/// </summary>
	class UnlockQuestonEvent : IGUIEvent {
		WeaponState weapon_state;

		public UnlockQuestonEvent(WeaponState weapon_state) {
			this.weapon_state = weapon_state;
		}

		#region IGUIEvent implementation

		/**
		* 确定
		*/
		public void ProcessOK()
		{
			// Sends the unlock request for the captured weapon, then closes the GUI with id 2.
			WeaponForgeManager.UnlockWeapon (true, weapon_state.weapon_id);
			Control.guiManager.CloseGUI (2);
		}

		/**
		* 取消
		*/
		public void ProcessCancel()
		{
			Control.guiManager.CloseGUI (2);
		}
		#endregion
	}
}
