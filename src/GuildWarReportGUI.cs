/*
 * Shows a guild war report window with two scrollable player lists, one for our reported team and
 * one for the enemy's. Each list has damage and remaining-life totals and a win or lose flag.
 * Below them it shows either the current matchup or a timed end-of-battle animation. Init builds
 * the layout, materials, digit textures and sliders, so it must run before Open, Action or Draw.
 * Each frame, Action advances the shared timer `time_scale` and the sliders, and Draw opens an
 * IMGUI window whose callback ShowWindow renders everything from `activity`. Close frees the
 * resource and destroys both materials.
 */
using UnityEngine;
using System;

public class GuildWarReportGUI : IGUI
{
	/// <summary>
	/// Holds window id, position, size, visibility and focus; Draw and GUIEvent read it, SetFoucs
	/// writes focus.
	/// </summary>
	private GuiData guiData;
	private GUIResource guiRes;
	private bool isEnd;
	private GuildActivity activity;
	private Material high_light_material;
	/// <summary>
	/// Seconds accumulated by Action; ShowWindow maps it to end-animation phases at 0 to 2.5, 2.5
	/// to 3.5 and beyond 3.5.
	/// </summary>
	private float time_scale;
	/// <summary>
	/// Static, so all instances share it; Init reloads it and Close unloads it and sets it to null.
	/// </summary>
	private static Texture[] numberTextures = new Texture[10];
	private string sub_title = "小队战报";

	/// <summary>
	/// Created at construction, not in Init; the losing animation drives its `_GrayScale` value.
	/// </summary>
	private Material gray_material = new Material(Shader.Find("TalraLia/UI Effect/Gray"));

	/// <summary>
	/// Scroll state for the two player lists; ShowWindow reads CurrSlidePos and sets MaxLength.
	/// </summary>
	private Slide our_teams_slider;
	private Slide enemy_teams_slider;


	/// <summary>
	/// Only stores arguments; layout, materials and sliders are built later in Init.
	/// </summary>
	public GuildWarReportGUI (string sub_title, GuildActivity activity, bool isEnd = false) {
		this.sub_title = sub_title;
		this.activity = activity;
		this.isEnd = isEnd;
	}
		
	public void Init ()
	{
		guiRes = new GUIResource ("GuildWarReportGUI");
		guiData = new GuiData ();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_GuildWarReportGUI;
		guiData.x = (int)guiRes.ox;
		guiData.y = (int)guiRes.oy;
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;

		// Used for the winning flag; Action feeds it Time.time as `_LightPos` every frame.
		high_light_material = new Material(Shader.Find("TalraLia/UI Effect/HighLight"));
		high_light_material.SetFloat("_LightWidth", 0.15f);

		numberTextures = new Texture[10];
		for(int i=0; i<numberTextures.Length; i++){
			// The digit i is appended to the path, so index i holds the texture for digit i, which
			// DrawPicNumber relies on.
			numberTextures[i] = Resources.Load("UI3/number/sys1_num_00" + i.ToString(), typeof(Texture)) as Texture;
		}

		// The slide area is in screen coordinates (window origin plus rects[60]), and one row's
		// height, rects[62].height, is passed as the step.
		our_teams_slider = new Slide(new Rect(guiData.x + guiRes.rects[60].x, guiData.y + guiRes.rects[60].y, guiRes.rects[60].width, guiRes.rects[60].height), Control.inputManager, guiRes.rects[62].height, SlideType.UpDown, 1000);
		enemy_teams_slider = new Slide(new Rect(guiData.x + guiRes.rects[61].x, guiData.y + guiRes.rects[61].y, guiRes.rects[61].width, guiRes.rects[61].height), Control.inputManager, guiRes.rects[62].height, SlideType.UpDown, 1000);
	}
	
	public void Open ()
	{

		guiData.isShow = true;
	}
	
	/// <summary>
	/// Frees the layout resource, destroys both materials and unloads the digit textures.
	/// </summary>
	public void Close ()
	{
		guiData.isShow = false;
		if (guiRes != null) {
			guiRes.Free();
		}

		GameObject.DestroyImmediate(high_light_material);
		for(int i=0; i<numberTextures.Length; i++){
			Resources.UnloadAsset(numberTextures[i]);
		}
		numberTextures = null;

		GameObject.DestroyImmediate (gray_material);
	}
	
	public void Action () {
		// Moves the highlight across the flag as time advances.
		high_light_material.SetFloat("_LightPos", Time.time);

		time_scale += Time.deltaTime;
		// Releasing L or W resets the timer to zero, replaying the end animation from its start.
		if (Input.GetKeyUp (KeyCode.L)) {
			time_scale = 0f;
		}
		if (Input.GetKeyUp (KeyCode.W)) {
			time_scale = 0f;
		}

		// Updates scroll state before Draw reads CurrSlidePos.
		if (our_teams_slider != null){
			our_teams_slider.Update();
		}

		if (enemy_teams_slider != null){
			enemy_teams_slider.Update();
		}
	}
	
	public void Draw ()
	{
		if (guiData != null && guiData.isShow) {
			// Saves GUI.enabled and ties it to focus for this window only, restoring it afterwards
			// so later GUI code is unaffected.
			bool enable = GUI.enabled;
			GUI.enabled = guiData.isFocus;
			GUI.Window (guiData.id, new Rect (guiData.x, guiData.y, guiData.width, guiData.height), ShowWindow, string.Empty, GUIStyle.none);
			GUI.enabled = enable;

			// Called every frame so the report stays above other windows.
			GUI.BringWindowToFront (guiData.id);
		}
	}
	
	/// <summary>
	/// Draws the static frame pieces first, then the data-driven labels and flags over them.
	/// </summary>
	private void ShowWindow (int id)
	{
		// resultLeft
		GUI.DrawTexture (guiRes.rects[31], guiRes.images[31]);
		// resultRight
		GUI.DrawTexture (guiRes.rects[57], guiRes.images[57]);
		// resultMid
		GUI.DrawTexture (guiRes.rects[58], guiRes.images[58]);
		// statslR1
		GUI.DrawTexture (guiRes.rects[32], guiRes.images[32]);
		// statslR2
		GUI.DrawTexture (guiRes.rects[33], guiRes.images[33]);
		// statslR3
		GUI.DrawTexture (guiRes.rects[34], guiRes.images[34]);
		// statslR4
		GUI.DrawTexture (guiRes.rects[35], guiRes.images[35]);
		// statslB1
		GUI.DrawTexture (guiRes.rects[36], guiRes.images[36]);
		// statslB2
		GUI.DrawTexture (guiRes.rects[37], guiRes.images[37]);
		// statslB3
		GUI.DrawTexture (guiRes.rects[38], guiRes.images[38]);
		// statslB4
		GUI.DrawTexture (guiRes.rects[39], guiRes.images[39]);
		// heroImg_R
		GUI.DrawTexture (guiRes.rects[14], guiRes.images[14]);
		// heroImg_B
		GUI.DrawTexture (guiRes.rects[54], guiRes.images[14]);
		// heroImg_R
		GUI.DrawTexture (guiRes.rects[12], guiRes.images[14]);
		// heroImg_B
		GUI.DrawTexture (guiRes.rects[17], guiRes.images[14]);
		// heroBlock
		GUI.DrawTexture (guiRes.rects[104], guiRes.images[104]);
		// heroBlock_b
		GUI.DrawTexture (guiRes.rects[130], guiRes.images[104]);
		// blue_flag
		GUI.DrawTexture (guiRes.rects[113], guiRes.images[113]);
		// heroBlock_R
		GUI.DrawTexture (guiRes.rects[15], guiRes.images[15]);
		// heroBlock_B
		GUI.DrawTexture (guiRes.rects[16], guiRes.images[15]);
		// heroBlock_R
		GUI.DrawTexture (guiRes.rects[236], guiRes.images[15]);
		// heroBlock_B
		GUI.DrawTexture (guiRes.rects[237], guiRes.images[15]);
		// pers_name
		GUI.DrawTexture (guiRes.rects[111], guiRes.images[111]);
		GUI.DrawTexture (guiRes.rects[171], guiRes.images[171]);
		// hpLine_R
		GUI.DrawTexture (guiRes.rects[47], guiRes.images[47]);
		// hpLine_R1
		GUI.DrawTexture (guiRes.rects[48], guiRes.images[47]);
		// hpLine_R1
		GUI.DrawTexture (guiRes.rects[49], guiRes.images[47]);
		// hpLine_B1
		GUI.DrawTexture (guiRes.rects[53], guiRes.images[47]);
		// hpLine_B2
		GUI.DrawTexture (guiRes.rects[55], guiRes.images[47]);
		// hpLine_B3
		GUI.DrawTexture (guiRes.rects[56], guiRes.images[47]);

		// sub_title
		GUI.Label (guiRes.rects[180], sub_title, CommonText.str18middleStyles[0]);

		// "Red" is our side; it stays false when `activity` is null, which selects the losing
		// animation.
		bool is_red_win = false;

		if(activity != null){
			// The win flag is looked up by our reported team's index.
			is_red_win = activity.teams_fight_win[activity.our_reported_team];
		
			// "我方战况："
			GUI.Label (guiRes.rects[105], "我方战况：", CommonText.str18leftStyles[14]);
			// "6/9"
			GUI.Label (guiRes.rects[106], activity.OurRemainTeamCount + "/" + activity.OurTeamCount, CommonText.str18leftStyles[2]);
			// "敌方战况："
			GUI.Label (guiRes.rects[107], "敌方战况：", CommonText.str18leftStyles[14]);
			// "6/9"
			GUI.Label (guiRes.rects[108], activity.EnemyRemainTeamCount + "/" + activity.EnemyTeamCount, CommonText.str18leftStyles[2]);

			// 上一场战报
			GUI.Label (guiRes.rects[13], "上一场战报", CommonText.str18middleStyles[14]);
			// 己方01队
			GUI.Label (guiRes.rects[122], string.Format ("我方{0}队", activity.our_reported_team + 1), CommonText.str18middleStyles[4]);
			{
				int damage = 0;
				int life = 0;
				// Row rects are in window coordinates, so the group origin is subtracted and the
				// scroll position added; with rects[60].y=100, a row rect y=110 and CurrSlidePos
				// 0, the row is drawn at y=10 inside the group.
				Vector2 offset = new Vector2(-guiRes.rects[60].x, our_teams_slider.CurrSlidePos - guiRes.rects[60].y);

				GUI.BeginGroup(guiRes.rects[60]);
				foreach (GuildWarPlayer data in activity.our_teams[activity.our_reported_team]){
					
					// "伤害"
					GUI.DrawTexture(OffsetRect(guiRes.rects[73], offset), guiRes.images[47]);
					// Null entries or id -1 still get a row background and still advance the
					// offset, so the slot keeps its place but shows no name.
					if (data != null && data.id != -1) {
						// 淘汰显示灰色
						int labelStyle = (data.life > 0 ? (is_red_win ? 3 : 9) : 9);
						string endStr = (data.life > 0 ? (is_red_win ? "坚挺" : "淘汰") : "阵亡");
						// playerName
						GUI.Label (OffsetRect(guiRes.rects[133], offset), data.name, CommonText.str18leftStyles[labelStyle]);
						// playerState
						GUI.Label (OffsetRect(guiRes.rects[134], offset), endStr, CommonText.str18leftStyles[labelStyle]);

						// Totals include only valid entries.
						damage += data.damage;
						life += data.life;
					}

					// Each row, valid or not, moves the next one down by one row height.
					offset.y += guiRes.rects[62].height;
				}

				// The bar sits inside the group at its right edge, 10 units wide scaled by
				// Utils.scaleX.
				our_teams_slider.DrawSlideBar (new Rect(guiRes.rects[60].width - 10*Utils.scaleX, 0, 10 * Utils.scaleX, guiRes.rects[60].height), null);
				GUI.EndGroup();

				// Set after drawing, so the new length takes effect on the next frame; it equals
				// row count times row height.
				our_teams_slider.MaxLength = activity.our_teams[activity.our_reported_team].Count * guiRes.rects[62].height;

				// attackState_R
				// pointState_R2
				GUI.Label (guiRes.rects[1], "总伤害输出", CommonText.str18leftStyles[14]);
				GUI.Label (guiRes.rects[18], damage.ToString(), CommonText.str18leftStyles[2]);
				// defenceState_R
				// pointState_R3
				GUI.Label (guiRes.rects[19], "总剩余血量", CommonText.str18leftStyles[14]);
				GUI.Label (guiRes.rects[20], life.ToString(), CommonText.str18leftStyles[2]);
				// pointState_R4
				GUI.Label (guiRes.rects[21], "最终战果", CommonText.str18leftStyles[14]);
				// The win flag is drawn with the highlight material via Graphics.DrawTexture; the
				// lose flag is plain.
				if (is_red_win) {
					// flag_r_win
					Graphics.DrawTexture (guiRes.rects[45], guiRes.images[45], high_light_material);
				} else {
					// flag_r_lose
					GUI.DrawTexture (guiRes.rects[45], guiRes.images[46]);
				}
			}

			// 敌方01队
			GUI.Label (guiRes.rects[179], string.Format ("敌方{0}队", activity.enemy_reported_team + 1), CommonText.str18middleStyles[9]);
			{
				int damage = 0;
				int life = 0;
				Vector2 offset = new Vector2(-guiRes.rects[61].x, enemy_teams_slider.CurrSlidePos - guiRes.rects[61].y);

				GUI.BeginGroup(guiRes.rects[61]);
				foreach (GuildWarPlayer data in activity.enemy_teams[activity.enemy_reported_team]){

					// "伤害"
					GUI.DrawTexture(OffsetRect(guiRes.rects[50], offset), guiRes.images[47]);
					if (data != null && data.id != -1) {
						// 淘汰显示灰色
						int labelStyle = (data.life > 0 ? (is_red_win ? 9 : 3) : 9);
						string endStr = (data.life > 0 ? (is_red_win ? "淘汰" : "坚挺") : "阵亡");
						// playerName
						GUI.Label (OffsetRect(guiRes.rects[23], offset), data.name, CommonText.str18leftStyles[labelStyle]);
						// playerState
						GUI.Label (OffsetRect(guiRes.rects[24], offset), endStr, CommonText.str18leftStyles[labelStyle]);

						damage += data.damage;
						life += data.life;
					}

					offset.y += guiRes.rects[62].height;
				}
				enemy_teams_slider.DrawSlideBar (new Rect(guiRes.rects[61].width - 10*Utils.scaleX, 0, 10 * Utils.scaleX, guiRes.rects[61].height), null);

				GUI.EndGroup();

				enemy_teams_slider.MaxLength = activity.enemy_teams[activity.enemy_reported_team].Count * guiRes.rects[62].height;

				// attackState_B
				GUI.Label (guiRes.rects[30], "总伤害输出", CommonText.str18leftStyles[14]);
				GUI.Label (guiRes.rects[40], damage.ToString(), CommonText.str18leftStyles[2]);
				// defenceState_B
				GUI.Label (guiRes.rects[41], "总剩余血量", CommonText.str18leftStyles[14]);
				GUI.Label (guiRes.rects[42], life.ToString(), CommonText.str18leftStyles[2]);
				// pointState_B4
				GUI.Label (guiRes.rects[43], "最终战果", CommonText.str18leftStyles[14]);
				// The enemy flag uses the same win and lose images as ours, at rects[46].
				if (!is_red_win) {
					// flag_b_win
					Graphics.DrawTexture (guiRes.rects[46], guiRes.images[45], high_light_material);
				} else {
					// flag_b_lose
					GUI.DrawTexture (guiRes.rects[46], guiRes.images[46]);
				}
			}

		}

		// Team indices are shown plus one, so index 0 reads as team 1.
		if (!isEnd) {
			// "当前对战"
			GUI.Label (guiRes.rects[5], "当前对战", CommonText.str18middleStyles[14]);
			// vsImg
			GUI.DrawTexture (guiRes.rects[4], guiRes.images[111]);
			{
				// 己方01队
				GUI.Label (guiRes.rects[7], string.Format ("我方{0}队", activity.our_fighting_team + 1), CommonText.str18middleStyles[4]);
				GUI.DrawTexture (guiRes.rects[8], guiRes.images[171]);
				// 敌方01队
				GUI.Label (guiRes.rects[9], string.Format ("敌方{0}队", activity.enemy_fighting_team + 1), CommonText.str18middleStyles[9]);
			}
		
		} else {
			// "战斗结束"
			GUI.Label (guiRes.rects[5], "战斗结束", CommonText.str18middleStyles[14]);

			// Dividing by 1 keeps frac in seconds.
			float frac = time_scale / 1f;
			if (is_red_win) {
				// Phase one, 0 to 2.5 s: frac is clamped to 1.5, so the elastic tween runs over
				// 1.5 s and then holds; at frac 0.75 the tween input is 0.5.
				if (frac <= 2.5f) {
					if (frac > 1.5f) {
						frac = 1.5f;
					}
					frac = Utils.TweenElasticEaseOut(frac/1.5f, 0.4f, 1f);
					
					float new_width = guiRes.rects[10].width * frac;
					float new_height = guiRes.rects[10].height * frac;
					// Keeps the scaled flag centred on rects[10]; with width 200 and scale 0.5,
					// new_width is 100 and x shifts right by 50.
					float new_x = guiRes.rects[10].x + (guiRes.rects[10].width - new_width) * 0.5f;
					float new_y = guiRes.rects[10].y + (guiRes.rects[10].height - new_height) * 0.5f;
					Rect scale_rect = new Rect(new_x, new_y, new_width, new_height);
					Graphics.DrawTexture (scale_rect, guiRes.images[45], high_light_material);

				} else if (frac <= 3.5f) {
					// Phase two, 2.5 to 3.5 s: frac becomes 0 to 1 and the flag interpolates from
					// rects[10] to rects[25].
					frac -= 2.5f;
					frac = Utils.TweenExpoEaseOut(frac);
					
					float new_width = guiRes.rects[10].width - (guiRes.rects[10].width - guiRes.rects[25].width) * frac;
					float new_height = guiRes.rects[10].height - (guiRes.rects[10].height - guiRes.rects[25].height) * frac;
					float new_x = guiRes.rects[10].x - (guiRes.rects[10].x - guiRes.rects[25].x) * frac;
					float new_y = guiRes.rects[10].y - (guiRes.rects[10].y - guiRes.rects[25].y) * frac;
					Rect scale_rect = new Rect(new_x, new_y, new_width, new_height);
					Graphics.DrawTexture (scale_rect, guiRes.images[45], high_light_material);
					
				} else {
					// The final state shows the flag in place plus the gold reward, which is 0
					// when `activity` is null.
					Graphics.DrawTexture (guiRes.rects[25], guiRes.images[45], high_light_material);
					// "军团资金增加："
					GUI.Label (guiRes.rects[6], "军团资金增加：", CommonText.str18leftStyles[0]);
					
					// Scales digit width to keep the texture's aspect at the target height; a
					// 20x30 digit at height 45 becomes 30 wide.
					float numberTextureWidth = numberTextures[0].width * (guiRes.rects[2].height / (float)numberTextures[0].height);
					BlessGUI.DrawPicNumber (new Rect(guiRes.rects[2].x, guiRes.rects[2].y, numberTextureWidth, guiRes.rects[2].height), activity != null ? activity.win_reward_gold : 0, numberTextures);
					
					GUI.Label (guiRes.rects[11], "黄金", CommonText.str18leftStyles[0]);
				}
				
			} else {
					
				// Losing phase one drops the flag from above: new_y goes from minus its height at
				// frac 0 to rects[10].y at frac 1, bouncing over 1.5 s and then holding.
				if (frac <= 2.5f) {
					
					if (frac > 1.5f) {
						frac = 1f;
					} else {
						frac = Utils.TweenBounceEaseOut(frac/1.5f);
					}

					float new_width = guiRes.rects[10].width;
					float new_height = guiRes.rects[10].height;
					float new_x = guiRes.rects[10].x;
					float new_y = -(guiRes.rects[10].height) + (guiRes.rects[10].y + guiRes.rects[10].height) * frac;
					Rect img_rect = new Rect(new_x, new_y, new_width, new_height);
					GUI.DrawTexture (img_rect, guiRes.images[46]);

				} else if (frac <= 3.5f) {

					// Phase two moves the flag toward rects[59] while graying it in step with the
					// same eased frac.
					frac -= 2.5f;
					frac = Utils.TweenExpoEaseOut(frac);
					gray_material.SetFloat("_GrayScale",frac);

					float new_width = guiRes.rects[10].width - (guiRes.rects[10].width - guiRes.rects[59].width) * frac;
					float new_height = guiRes.rects[10].height - (guiRes.rects[10].height - guiRes.rects[59].height) * frac;
					float new_x = guiRes.rects[10].x - (guiRes.rects[10].x - guiRes.rects[59].x) * frac;
					float new_y = guiRes.rects[10].y - (guiRes.rects[10].y - guiRes.rects[59].y) * frac;
					Rect scale_rect = new Rect(new_x, new_y, new_width, new_height);
					Graphics.DrawTexture (scale_rect, guiRes.images[46], gray_material);
					
				} else {
					
					// The final losing state stays gray at rects[59].
					Graphics.DrawTexture (guiRes.rects[59], guiRes.images[46], gray_material);
					
				}
			}
		}
		
		// closebtn
		if(GUI.Button(guiRes.rects[3], string.Empty, CommonStyle.closeButtonStyle2))
		{
			// Routed through GUIEvent so the focus and input checks apply.
			GUIEvent((int)GUIStatus.OnCloseGuildWarReport);
		}
	}
	
	public int CurrentClickButton ()
	{
		// No button is ever reported.
		return -1;
	}
	
	public void DrawHintBox (Rect targetposition, bool showme, HintType type)
	{
	}
	
	public GuiData GetGUIData ()
	{
		return guiData;
	}
	
	public void GUIEvent (int eventType)
	{
		// The status is recorded even when the event is then ignored; closing happens only when
		// focused and the input state is true.
		Control.guiManager.currentGUIStatusType = eventType;
		if (!guiData.isFocus || !Control.inputManager.GetState()) {
			return;
			
		} else if (eventType == (int)GUIStatus.OnCloseGuildWarReport) {
			Control.guiManager.CloseGUI (guiData.id);
		}
	}
	
	public void SetFoucs (bool ok)
	{
		guiData.isFocus = ok;
	}

	/// <summary>
	/// Shifts a rect's position by the given amount, keeping its size.
	/// </summary>
	private Rect OffsetRect(Rect rect, Vector2 pos){
		return new Rect (rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
	}

	private Rect OffsetRect(Rect rect, float x, float y){
		return new Rect (rect.x + x, rect.y + y, rect.width, rect.height);
	}
}
