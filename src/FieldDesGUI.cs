/*
 * Shows a fixed help window describing field gameplay, centered on screen and kept in front of
 * other windows. Init must run first to load the layout and size. Draw then renders static
 * textures and labels each frame. The close button routes through GUIEvent, which plays a click
 * sound and asks the GUI manager to close this window by its id. Action is empty because nothing
 * here changes over time.
 */
using System;
using UnityEngine;

public class FieldDesGUI : IGUI
{
	private GUIResource guiRes;
	private GuiData gdata;

	public FieldDesGUI ()
	{
	}

	public void Init ()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_FieldDesGUI;
		guiRes = new GUIResource ("FieldDesGUI", true, -1, -1);
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		// Centers the window: on a 1280-pixel-wide screen with an 800-pixel window, x is 240.
		gdata.x = (Screen.width - gdata.width) / 2;
		gdata.y = (Screen.height - gdata.height) / 2;
	}

	/// <summary>
	/// Releases the layout and clears gdata. Draw checks gdata for null, so nothing is drawn
	/// afterward.
	/// </summary>
	private void Free ()
	{
		if (guiRes != null) {
			guiRes.Free ();
			guiRes = null;
		}
		gdata = null;
	}

	public void Open ()
	{
		gdata.isShow = true;
	}

	public void Close ()
	{
		Free ();
	}

	public void Action ()
	{
	}

	public void Draw ()
	{
		if (gdata != null && gdata.isShow) {
            // GUIStyle.none leaves the window frame undrawn, so only what ShowWindow draws
            // appears, with rects relative to the window origin.
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowWindow, string.Empty, GUIStyle.none);
			// Repeated every frame so the help stays in front of other windows.
			GUI.BringWindowToFront (gdata.id);
		}
	}

	private void ShowWindow (int id)
	{
		GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);
		
		GUI.DrawTexture(guiRes.rects[42], guiRes.images[42]);
		GUI.Label(guiRes.rects[43], "野外玩法说明", CommonText.str18middleStyles[10]);

		GUI.DrawTexture(guiRes.rects[44], guiRes.images[44]);
		GUI.DrawTexture(guiRes.rects[45], guiRes.images[44]);

		GUI.DrawTexture(guiRes.rects[111], guiRes.images[111]);
		GUI.DrawTexture(guiRes.rects[112], guiRes.images[112]);
		GUI.DrawTexture(guiRes.rects[113], guiRes.images[113]);

		GUI.DrawTexture(guiRes.rects[115], guiRes.images[115]);

		GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);

		GUI.DrawTexture(guiRes.rects[117], guiRes.images[117]);
		GUI.DrawTexture(guiRes.rects[118], guiRes.images[118]);
		GUI.DrawTexture(guiRes.rects[114], guiRes.images[114]);

		GUI.DrawTexture(guiRes.rects[10], guiRes.images[44]);
		GUI.Label(guiRes.rects[1], "大战世界BOSS：", CommonText.str14leftStyles[10]);
		GUI.Label(guiRes.rects[2], "1）所有野外地图的世界BOSS会在每天的10点和22点准时刷新；", CommonText.str14leftStyles[8]);
		GUI.Label(guiRes.rects[3], "2）伤害榜前20名不同几率掉落橙装材料、洗炼石，并可获得大量黄金、经验；", CommonText.str14leftStyles[8]);
		GUI.Label(guiRes.rects[4], "3）伤害榜21名之后的玩家也会得到大量黄金和经验奖励！", CommonText.str14leftStyles[8]);
		GUI.Label(guiRes.rects[8], "4）拿到世界BOSS最后一击会有几率掉落橙色武器、橙色首饰及大量黄金。", CommonText.str14leftStyles[8]);
		
		GUI.DrawTexture(guiRes.rects[5], guiRes.images[44]);
		GUI.Label(guiRes.rects[6], "击杀精英怪：", CommonText.str14leftStyles[10]);
		GUI.Label(guiRes.rects[7], "1）所有野外地图的精英怪每个整点都会刷新一次，双整点精英怪将会更多；", CommonText.str14leftStyles[8]);
		GUI.Label(guiRes.rects[11], "2）拿到最后一击会掉落紫装材料、洗炼石、白玉和稀有宝箱；", CommonText.str14leftStyles[8]);
		
		GUI.DrawTexture(guiRes.rects[12], guiRes.images[44]);
		GUI.Label(guiRes.rects[13], "仙魔试炼：", CommonText.str14leftStyles[10]);
		GUI.Label(guiRes.rects[14], "1）战力榜的大神被广大玩家膜拜后，其强大分身将会出现在野外；", CommonText.str14leftStyles[8]);
		GUI.Label(guiRes.rects[15], "2）击杀大神分身，拿到最后一击的玩家将获得丰厚奖励；", CommonText.str14leftStyles[8]);
		
		GUI.DrawTexture(guiRes.rects[16], guiRes.images[44]);
		GUI.Label(guiRes.rects[18], "仙魔阵营群战野外，百人PK，展示军团实力！", CommonText.str14leftStyles[10]);
		
		GUI.DrawTexture(guiRes.rects[19], guiRes.images[44]);
		GUI.Label(guiRes.rects[20], "更多玩法敬请期待！", CommonText.str14leftStyles[10]);

		if (GUI.Button (guiRes.rects [9], string.Empty, CommonStyle.closeButtonStyle2))
		{
			GUIEvent((int)EnumFieldStatus.FIELD_CLOSE);
		}
	}

	public void GUIEvent (int eventType)
	{
		// Recorded before the focus and input checks, so it is set even when the click is then
		// ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		
		if (!gdata.isFocus)
			return;

		// The click sound and the close request only happen when the window is focused and
		// inputManager.GetState() returns true.
		if (!Control.inputManager.GetState ())
			return;

		Control.audioManager.PlayUISound ("ui/sg_yx_dianji",false);
		
		if (eventType == (int)EnumFieldStatus.FIELD_CLOSE)
		{
			Control.guiManager.CloseGUI (GUIDef.GUI_FieldDesGUI);
		}
	}

	public void SetFoucs (bool ok)
	{
		gdata.isFocus = ok;
	}

	public int CurrentClickButton ()
	{
		// Always 0, because this window tracks no pressed button.
		return 0;
	}
	
	public void DrawHintBox (UnityEngine.Rect targetposition, bool showme, HintType type)
	{
	}
	
	public GuiData GetGUIData ()
	{
		return gdata;
	}
	
}
