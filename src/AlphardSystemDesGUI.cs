/*
 * Shows a static help window about the sacred beast and spirit system, drawn from a loaded texture
 * layout with fixed text labels. Init must run first, since it creates the window data and centers
 * it on screen, and Open only flags that data as visible. Each Draw pass renders the window
 * through ShowWindow. The close button goes through GUIEvent, which asks the GUI manager to close
 * the window. Close frees the resources and clears gdata, after which Draw draws nothing.
 */
using UnityEngine;
using System;

// alphard 系统说明
public class AlphardSystemDesGUI : IGUI
{
	/// <summary>
	/// ShowWindow reads layout rects and images from this resource by fixed index, so those indices
	/// must match the layout loaded in Init.
	/// </summary>
	private GUIResource guiRes;
	private GuiData gdata;
	public AlphardSystemDesGUI ()
	{
	}
	
	public void Init ()
	{
		gdata = new GuiData ();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_AlphardSystemDesGUI;
		guiRes = new GUIResource ("AlphardSystemDesGUI");
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		// Centers the window; for example, a 1280-wide screen and an 800-wide window give x =
		// (1280 - 800) / 2 = 240.
		gdata.x = (Screen.width - gdata.width) / 2;
		gdata.y = (Screen.height - gdata.height) / 2;
		
	}

	/// <summary>
	/// Clearing gdata is what makes Draw stop rendering after Close.
	/// </summary>
	void Free ()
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
			// The empty title and GUIStyle.none leave no window chrome, so only what ShowWindow
			// draws is visible; bringing it to front on every pass keeps it above other windows.
			GUI.Window (gdata.id, new Rect (gdata.x, gdata.y, gdata.width, gdata.height), ShowWindow, string.Empty, GUIStyle.none);
			GUI.BringWindowToFront (gdata.id);
		}
		
	}
	
	void ShowWindow (int id)
	{
		//背景 
		GUI.DrawTexture (guiRes.rects[17], (Texture)guiRes.images[17]);
		GUI.DrawTexture (guiRes.rects[42], (Texture)guiRes.images[42]);
		//标题 说明
		GUI.Label (guiRes.rects[43], "说明", CommonText.str18middleStyles [0]);	
		//区域分割线 
		GUI.DrawTexture (guiRes.rects[44], (Texture)guiRes.images[44]);
		// The second divider reuses image 44, placed at rect 45.
		GUI.DrawTexture (guiRes.rects[45], (Texture)guiRes.images[44]);
		//五行关系图 
		GUI.DrawTexture (guiRes.rects[111], (Texture)guiRes.images[111]);
		GUI.DrawTexture (guiRes.rects[112], (Texture)guiRes.images[112]);
		GUI.DrawTexture (guiRes.rects[113], (Texture)guiRes.images[113]);
		//五行相生
		GUI.DrawTexture (guiRes.rects[115], (Texture)guiRes.images[115]);
		//五行相克
		GUI.DrawTexture (guiRes.rects[39], (Texture)guiRes.images[39]);
		//金水木火土 
		GUI.DrawTexture (guiRes.rects[117], (Texture)guiRes.images[117]);	
		//五行相生 5箭头 
		GUI.DrawTexture (guiRes.rects[118], (Texture)guiRes.images[118]);
		//五行相克 5箭头 
		GUI.DrawTexture (guiRes.rects[114], (Texture)guiRes.images[114]);	
		//正文 
		GUI.Label (guiRes.rects[1], "天界四方圣兽掌管五行星宿，召唤出星宿精灵守护英雄！", CommonText.str18leftStyles [14]);	
		GUI.Label (guiRes.rects[2], "1）收集圣兽灵丹培养圣兽可提升圣兽等级；", CommonText.str18leftStyles [14]);	
		GUI.Label (guiRes.rects[3], "2）将圣兽召唤的精灵置五行阵中可提升角色属性；", CommonText.str18leftStyles [14]);	
		GUI.Label (guiRes.rects[4], "3）精灵吞噬或收集精灵灵丹培养精灵可提升精灵等级；", CommonText.str18leftStyles [14]);	
		GUI.Label (guiRes.rects[5], "4）精灵与相应星宿五行一致时为极品精灵：", CommonText.str18leftStyles [14]);	
		GUI.Label (guiRes.rects[7], "   青龙极品精灵：角木蛟，亢金龙，氐土貉，尾火虎，箕水豹", CommonText.str18leftStyles [14]);	
		GUI.Label (guiRes.rects[8], "   白虎极品精灵：奎木狼，娄金狗，胃土雉，觜火猴，参水猿", CommonText.str18leftStyles [14]);	
		GUI.Label (guiRes.rects[10], "   朱雀极品精灵：井木犴，鬼金羊，柳土獐，翼火蛇，轸水蚓", CommonText.str18leftStyles [14]);	
		GUI.Label (guiRes.rects[11], "   玄武极品精灵：斗木獬，牛金牛，女土蝠，室火猪，壁水貐", CommonText.str18leftStyles [14]);	
		GUI.Label (guiRes.rects[12], "5）精灵五行属性在五行阵中的不同排列有不同的效果；", CommonText.str18leftStyles [14]);	
		GUI.Label (guiRes.rects[13], "6）五行属性每提升200点，可减少相克、增加相生系数。", CommonText.str18leftStyles [14]);	
		GUI.Label (guiRes.rects[6], "7）紫色极品精灵有升级菜单，消耗<color=yellow>圣令</color>可升级成橙色极品精灵；", CommonText.str18leftStyles [14]);	
		GUI.Label (guiRes.rects[14], "8）橙色极品精灵有升级菜单，消耗<color=yellow>圣令</color>可升级成金色极品精灵；", CommonText.str18leftStyles [14]);	

		//关闭 
		if (GUI.Button (guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2)) {
			// Event 0 is the close action handled in GUIEvent.
			GUIEvent (0);
		}
        

	}

	public void GUIEvent (int eventType)
	{
		// The status type is recorded before the focus and input checks, so it changes even when
		// the click is then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		if (!gdata.isFocus) {
			return;
		}
		if (!Control.inputManager.GetState ()) {
			return;
		}
		Control.audioManager.PlayUISound ("ui/sg_yx_dianji", false);	
		if (eventType == 0) {
			// Closing goes through the GUI manager rather than calling Close here directly.
			Control.guiManager.CloseGUI (1802);	
		} 
		
	}

	public void SetFoucs (bool ok)
	{
		// Focus gates GUIEvent, so the close button does nothing while this is false.
		gdata.isFocus = ok;
	}
	
	public int CurrentClickButton ()
	{
		// Always reports 0.
		return 0;
	}

	public void DrawHintBox (Rect targetposition, bool showme, HintType type)
	{
	}
	
	public GuiData GetGUIData ()
	{
		return gdata;
	}
}
