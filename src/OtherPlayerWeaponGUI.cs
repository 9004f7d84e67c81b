/*
 * Shows another player's weapons one at a time, with a rendered 3D model, star level, a fixed set
 * of attributes, intensify level and force, plus page buttons to step through the list. Init
 * builds the window and a ModelView. Open asks WeaponForgeManager for the player's weapons, and
 * SetWeaponDatas takes a list and selects its first entry. Selection goes through the show_weapon
 * setter, which drops the previous model prefab and requests the new one. That request answers
 * through the nested SetWeaponEvent, which finds this GUI through the GUI manager and hands the
 * model to SetShowWeapon. Close frees the model, prefab and layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对方玩家神兵显示界面。
/// </summary>
public class OtherPlayerWeaponGUI : IGUI
{
	/// <summary>
	/// Relays a loaded weapon model to the open instance. It returns false when the GUI manager has
	/// no such window, and then the model isn't used here.
	/// </summary>
	private class SetWeaponEvent : IWeaponEvent {
		public bool OnSetWeapon(GameObject weapon, BornSync born){
			OtherPlayerWeaponGUI gui = (OtherPlayerWeaponGUI)Control.guiManager.FindGUI(GUIDef.GUI_OtherPlayerWeaponGUI);
			if(gui == null){
				return false;
			}
			gui.SetShowWeapon(weapon,born);
			return true;
		}
	}

	private GUIResource guiRes = null;
	private GuiData guiData = null;
	private long player_id;
	private Rect window_rect;
	private List<WeaponState> weapon_list;
	private WeaponState selected_weapon;
	private int selected_index;
	private GameObject weapon_model;
	private ModelView model_view;
	/// <summary>
	/// Attribute ids shown as rows, in this order; each id indexes both AttributesName and
	/// GetAttributeStr.
	/// </summary>
	private byte[] attributes_to_show = {1, 2, 5, 6, 7, 8, 11, 12, 13, 14};

	public OtherPlayerWeaponGUI(long player_id){
		this.player_id = player_id;
	}

	/// <summary>
	/// Write-only selection setter. Assigning the state that is already selected does nothing, so
	/// paging against either end doesn't reload the model.
	/// </summary>
	private WeaponState show_weapon
	{
		set{
			if(selected_weapon != value){
				if(selected_weapon != null && selected_weapon.weapon_data != null){
					// Releases the previous weapon's model prefab before switching.
					Control.downloader.DropPrefab(selected_weapon.weapon_data.model_file);
				}
				if(value != null && value.weapon_data != null){
					// Requests the new model at the weapon's current intensify level; the result
					// arrives later through SetWeaponEvent.OnSetWeapon.
					WeaponForgeManager.SetWeaponToEvent(new SetWeaponEvent(),value.weapon_id,value.curr_intensify);
				}
				selected_weapon = value;
			}
		}
	}

	public void Open()
	{
		// request for weapons.
		WeaponForgeManager.ViewPlayerWeapons(true,(int)player_id,null);

		guiData.isShow = true;
	}

	public void Close()
	{
		guiData.isShow = false;
		// Free nulls guiData, which stops Draw.
		Free();
	}

	public void Init()
	{
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_OtherPlayerWeaponGUI;
		guiRes = new GUIResource("OtherPlayerWeaponGUI",true,-1,-1);
		guiData.x = (int)guiRes.ox;
		guiData.y = (int)guiRes.oy;
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;
		window_rect = new Rect(guiData.x,guiData.y,guiData.width,guiData.height);
		// Rect 47 is window-relative, so adding the window origin gives the ModelView a
		// screen-space rect, while DrawWindow draws its render target at the window-relative rect.
		Rect r = new Rect(guiRes.rects[47]);
		r.x += guiData.x;
		r.y += guiData.y;
		model_view = new ModelView(r,null,0.4f,ViewMode.RenderBufferMode,2.4f);
		model_view.Show();
	}

	private void Free()
	{
		// Destroying the wrapper also destroys the weapon that SetShowWeapon parented under it.
		if(weapon_model){
			GameObject.DestroyImmediate(weapon_model);
		}
		if(selected_weapon != null && selected_weapon.weapon_data != null){
			Control.downloader.DropPrefab(selected_weapon.weapon_data.model_file);
		}
		model_view.SetModel(null);
		model_view.Free();
		guiData = null;
		if (guiRes != null) {
			guiRes.Free ();
			guiRes = null;
		}
	}

	public void Action()
	{
		// Advances the model view once per frame.
		model_view.Update();
	}

	public void Draw()
	{
		if(guiData != null && guiData.isShow){
			// Controls are disabled while the window lacks focus, and the previous GUI.enabled is
			// restored afterwards so other windows keep their own state.
			bool enabled = GUI.enabled;
			GUI.enabled = guiData.isFocus;
			GUI.Window(guiData.id,window_rect,DrawWindow,string.Empty,GUIStyle.none);
			GUI.enabled = enabled;
			GUI.BringWindowToFront(guiData.id);
		}
	}

	private Rect OffsetRect(Rect rect, float x, float y) {
		return new Rect(rect.x+x, rect.y+y, rect.width, rect.height);
	}

	private void DrawWindow(int iWindowID)
	{	
		GUI.DrawTexture (guiRes.rects[15], guiRes.images[15]);
		GUI.DrawTexture (guiRes.rects [32], guiRes.images [32]);
		GUI.DrawTexture (guiRes.rects [33], guiRes.images [33]);
		GUI.DrawTexture (guiRes.rects [34], guiRes.images [34]);
		GUI.DrawTexture (guiRes.rects [35], guiRes.images [35]);
		GUI.DrawTexture (guiRes.rects [36], guiRes.images [36]);
		GUI.DrawTexture (guiRes.rects [37], guiRes.images [37]);
		GUI.DrawTexture (guiRes.rects [38], guiRes.images [38]);
		GUI.DrawTexture (guiRes.rects [39], guiRes.images [39]);
		GUI.DrawTexture (guiRes.rects [2], guiRes.images [2]);

		GUI.Label(guiRes.rects[100],"神兵",CommonText.str22middleStyles[0]);
		// No model image is drawn until the view has a render target.
		if(model_view.RenderTarget){
			GUI.DrawTexture(guiRes.rects[47],model_view.RenderTarget);
		}

		GUI.DrawTexture (guiRes.rects [111], guiRes.images [111]);
		GUI.DrawTexture (guiRes.rects [112], guiRes.images [112]);
		GUI.DrawTexture (guiRes.rects [113], guiRes.images [113]);
		GUI.DrawTexture (guiRes.rects [114], guiRes.images [114]);
		GUI.DrawTexture (guiRes.rects [115], guiRes.images [115]);
		GUI.DrawTexture(guiRes.rects[62], guiRes.images[62]);
		GUI.DrawTexture(guiRes.rects[117], guiRes.images[117]);
		GUI.DrawTexture(guiRes.rects[118], guiRes.images[118]);

		if(selected_weapon != null && selected_weapon.weapon_data != null){
			// Stars are centred in rect 49, e.g. star width 20 and 5 max stars give a total of
			// 100, so in a rect at x 50 with width 160 the first star starts at 50 + 30 = 80.
			float star_total_width = guiRes.rects[24].width * selected_weapon.weapon_data.max_star_level;
			float star_x = guiRes.rects[49].x + (guiRes.rects[49].width - star_total_width) * 0.5f;
			for(int i = 0; i < selected_weapon.weapon_data.max_star_level; ++i){
				// The first curr_stars slots use the filled star image 24, and the rest use image
				// 5.
				if(selected_weapon.curr_stars > i){
					GUI.DrawTexture(new Rect(star_x,guiRes.rects[24].y,guiRes.rects[24].width,guiRes.rects[24].height),guiRes.images[24]);
				}else{
					GUI.DrawTexture(new Rect(star_x,guiRes.rects[24].y,guiRes.rects[24].width,guiRes.rects[24].height),guiRes.images[5]);
				}
				star_x += guiRes.rects[24].width;
			}

			float offset_y = 0;
			for(int i = 0;i < attributes_to_show.Length;++i){
				GUI.Label(OffsetRect(guiRes.rects[21],0,offset_y),WeaponAttribute.AttributesName[attributes_to_show[i]],CommonText.str18leftStyles[14]);
				GUI.DrawTexture(OffsetRect(guiRes.rects[6],0,offset_y), guiRes.images[6]);
				GUI.Label (OffsetRect(guiRes.rects[23],0,offset_y),selected_weapon.curr_attribute.GetAttributeStr(attributes_to_show[i]), CommonText.str16rightStyles[2]);
				// Each attribute row moves down by the height of rect 25.
				offset_y += guiRes.rects[25].height;
			}

			GUI.DrawTexture(guiRes.rects[44], guiRes.images[44]);
			// The name style is picked by the weapon's quality value.
			GUI.Label(guiRes.rects[18], selected_weapon.weapon_data.name, CommonText.str18middleStyles[(int)selected_weapon.weapon_data.quality]);
			GUI.Label(guiRes.rects[52], "强化等级：", CommonText.str18leftStyles[14]);
			GUI.DrawTexture(guiRes.rects[22],guiRes.images[6]);
			GUI.Label(guiRes.rects[53],selected_weapon.curr_intensify.ToString(),CommonText.str18rightStyles[2]);
			GUI.Label(guiRes.rects[54], "神兵战力：", CommonText.str18leftStyles[14]);
			GUI.DrawTexture(guiRes.rects[1],guiRes.images[6]);
			GUI.Label(guiRes.rects[71],selected_weapon.curr_attribute.force.ToString(),CommonText.str18rightStyles[2]);
		}
		// Page buttons appear only once a non-empty list has arrived.
		if(weapon_list != null && weapon_list.Count > 0){
			if (GUI.Button (guiRes.rects [19], string.Empty, CommonStyle.leftPageButtonStyle2)) {
				GUIEvent (1);
			}
			if (GUI.Button (guiRes.rects [20], string.Empty, CommonStyle.rightPageButtonStyle2)) {
				GUIEvent (2);
			}
		}
		if (GUI.Button (guiRes.rects [42], string.Empty, CommonStyle.closeButtonStyle2)) {
			GUIEvent (0);
		}
	}

	public int CurrentClickButton(){
		return 0;
	}

	public void DrawHintBox(Rect targetposition,bool showme,HintType type){

	}

	public GuiData GetGUIData(){
		return guiData;
	}

	/// <summary>
	/// Selection resets to the first weapon only when the list has entries; a null or empty list
	/// keeps the previous selection.
	/// </summary>
	public void SetWeaponDatas(List<WeaponState> ls){
		weapon_list = ls;
		if(weapon_list != null && weapon_list.Count > 0){
			selected_index = 0;
			show_weapon = weapon_list[selected_index];
		}
	}

	public void SetShowWeapon(GameObject weapon, BornSync born){
		model_view.SetModel(null);
		if(weapon_model){
			GameObject.DestroyImmediate(weapon_model);
		}
		// A negative enhanced level is replaced by the base level, so every level child is shown.
		if(born.enhancedLevel < 0){
			born.enhancedLevel = born.level;
		}
		// Top-level children named 1 up to level are switched on up to the enhanced level, e.g.
		// level 5 with enhanced 3 leaves children 1 to 3 active and 4 to 5 inactive.
		for(short i = 1; i <= born.level; ++i){
			GameObject t = Utils.GetTopChildrenGameObject(weapon,i.ToString());
			if(t){
				t.SetActive(i <= born.enhancedLevel);
			}
		}
		// The weapon is wrapped in a fresh parent, so its rotation and scale are local to it and
		// later cleanup can destroy the whole thing through the wrapper.
		weapon_model = new GameObject();
		weapon.transform.parent = weapon_model.transform;
		weapon.transform.localRotation = Quaternion.Euler(-90,0,0);
		weapon.transform.localScale = born.scale;
		model_view.SetModel(weapon_model);
	}

	public void GUIEvent(int eventType){
		Control.guiManager.currentGUIStatusType = eventType;
		// The status type is stored before the checks. Clicks without focus, with input state off,
		// or during a Repaint event are dropped.
		if (!guiData.isFocus || !Control.inputManager.GetState () || Event.current.type == EventType.Repaint) {
			return;
		}
		Control.audioManager.PlayUISound ("ui/sg_yx_dianji",false);
		if (eventType == 0) {
			Control.guiManager.CloseGUI();
			return;
		}
		if (weapon_list == null || weapon_list.Count < 1) {
			return;
		}
		switch (eventType) {
		case 1:
				// Paging clamps at the ends rather than wrapping, e.g. with 3 weapons, pressing
				// right at index 2 stays at 2, and the setter then ignores the unchanged state.
				selected_index = Mathf.Max(0,selected_index-1);
				show_weapon = weapon_list[selected_index];
			break;
		case 2:
				selected_index = Mathf.Min(weapon_list.Count - 1,selected_index+1);
				show_weapon = weapon_list[selected_index];
			break;
		}
	}

	public void SetFoucs(bool ok){
		guiData.isFocus = ok;
	}
}
