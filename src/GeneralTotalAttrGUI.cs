/*
 * Shows a panel that totals the eight stat bonuses from secondary general cards beside the
 * player's own stats. The panel slides in from the left and slides back out before it closes. Init
 * sums the bonuses once through CalculateAddAttr, places the panel one full width left of
 * GUIManager.ox, and maps each bonus slot to a layout rect. Action moves the panel each frame and
 * turns a click outside the window art into a close request, while Draw hosts MainWindow inside a
 * GUI.Window. GUIEvent(1) starts the outward slide, and Action calls GUIEvent(2) once the panel is
 * fully off screen, which hands the close to the GUI manager.
 */
using UnityEngine;

public class GeneralTotalAttrGUI: IGUI {
	
	GUIResource guiRes;
	GuiData gdata;
	
	
	/// <summary>
	/// Label rects for the bonus values. Index i shows attrAddValue[i], so this order must follow
	/// the stat order summed in CalculateAddAttr: HP, MP, attack, defense, hit, dodge, crit, then
	/// iPoFang.
	/// </summary>
	Rect[] attrAddRects;
	int[] attrAddValue;
	
	Rect rectWindow;
	
	/// <summary>
	/// Resting x of the panel once it has fully slid in, read from GUIManager.ox during Init.
	/// </summary>
	int iLeft_X;
	
	/// <summary>
	/// Set by GUIEvent(1) to reverse the slide in Action, and cleared again when GUIEvent(2)
	/// completes the close.
	/// </summary>
	bool isClosing = false;
	
	public GeneralTotalAttrGUI(){}
	
	public void Open(){
		gdata.isShow = true;
		
	}
	
	public void Close(){
		Free();
	}	
	public void Init(){
		
		// Bonuses are summed only here, so the panel shows the cards as they were when Init ran.
		CalculateAddAttr();
		gdata = new GuiData();
		gdata.isShow = false;		
		gdata.id = GUIDef.GUI_GeneralTotalAttrGUI;	
		guiRes = new GUIResource("GeneralTotalAttrGUI",true,-1,-1);
		
		
		iLeft_X = (int)GUIManager.ox;
		// Starts one panel width left of the resting x so that Action can slide it in from off
		// screen.
		gdata.x = iLeft_X-guiRes.width;
		gdata.y = (int)guiRes.oy;
		
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		attrAddRects = new Rect[8];
		attrAddRects[0] = guiRes.rects[UIRect.GeneralTotalAttrGUI_93];
		attrAddRects[1] = guiRes.rects[UIRect.GeneralTotalAttrGUI_96];
		attrAddRects[2] = guiRes.rects[UIRect.GeneralTotalAttrGUI_84];
		attrAddRects[3] = guiRes.rects[UIRect.GeneralTotalAttrGUI_100];
		attrAddRects[4] = guiRes.rects[UIRect.GeneralTotalAttrGUI_85];
		attrAddRects[5] = guiRes.rects[UIRect.GeneralTotalAttrGUI_97];
		attrAddRects[6] = guiRes.rects[UIRect.GeneralTotalAttrGUI_86];
		attrAddRects[7] = guiRes.rects[UIRect.GeneralTotalAttrGUI_101];
		
		
		rectWindow = guiRes.rects[UIRect.GeneralTotalAttrGUI_38];
		
	}
	
	void Free(){
		if(guiRes!=null){
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
		attrAddRects = null;
	}
	
	
	public void Action(){
		// Sliding and outside clicks are handled only while the panel is shown and focused. After
		// Free, gdata is null, and this check also keeps the method away from freed state.
		if(gdata==null||gdata.isShow==false||gdata.isFocus==false){
			return;
		}
		if(isClosing){
			if(gdata.x>-gdata.width){
				// Moves four widths per second, so a full slide takes about a quarter second. For
				// example, width 400 and a 0.02 s frame give 32 px per frame. The cast truncates,
				// so a very short frame can move 0 px.
				gdata.x -= (int)(Time.deltaTime*4*gdata.width);
			}else{
				// Clamped to exactly -width before the close event so the panel does not
				// overshoot.
				gdata.x = -gdata.width;
				GUIEvent(2);
			}
		}else{
			if(gdata.x<iLeft_X){
				gdata.x += (int)(Time.deltaTime*4*gdata.width);
			}else{
				// Snaps to the resting x so the last step cannot overshoot it.
				gdata.x = iLeft_X;
			}
		}
		
		Vector2 mousePosition =  Control.inputManager.GetPosition();
		if(Control.inputManager.GetMouseButtonDown(0)){
			// rectWindow is in window-local coordinates, so it is offset by the panel's current x
			// and y before the mouse is tested. Any press outside it starts the close slide.
			if(!new Rect(gdata.x+rectWindow.x,gdata.y+rectWindow.y,rectWindow.width,rectWindow.height).Contains(mousePosition)){
			   GUIEvent(1);
			   return;
			}
		}				
	
	}
	
	public	void Draw(){
		if(gdata!=null&&gdata.isShow){
			GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), MainWindow,string.Empty,GUIStyle.none);
			// Raised every frame so this panel stays above other windows while it is open.
			GUI.BringWindowToFront(gdata.id);
		}	
	
	}
	void MainWindow(int windowID)
	{
		GUI.DrawTexture(guiRes.rects[UIRect.GeneralTotalAttrGUI_38],guiRes.images[UIRect.GeneralTotalAttrGUI_38]);
		GUI.DrawTexture(guiRes.rects[UIRect.GeneralTotalAttrGUI_9],guiRes.images[UIRect.GeneralTotalAttrGUI_9]);
		GUI.DrawTexture(guiRes.rects[UIRect.GeneralTotalAttrGUI_39],guiRes.images[UIRect.GeneralTotalAttrGUI_39]);
		
		GUI.DrawTexture(guiRes.rects[UIRect.GeneralTotalAttrGUI_40],guiRes.images[UIRect.GeneralTotalAttrGUI_40]);
		GUI.DrawTexture(guiRes.rects[UIRect.GeneralTotalAttrGUI_41],guiRes.images[UIRect.GeneralTotalAttrGUI_41]);
		GUI.DrawTexture(guiRes.rects[UIRect.GeneralTotalAttrGUI_42],guiRes.images[UIRect.GeneralTotalAttrGUI_42]);
		GUI.DrawTexture(guiRes.rects[UIRect.GeneralTotalAttrGUI_43],guiRes.images[UIRect.GeneralTotalAttrGUI_43]);
		GUI.DrawTexture(guiRes.rects[UIRect.GeneralTotalAttrGUI_44],guiRes.images[UIRect.GeneralTotalAttrGUI_44]);
		GUI.DrawTexture(guiRes.rects[UIRect.GeneralTotalAttrGUI_45],guiRes.images[UIRect.GeneralTotalAttrGUI_45]);
		GUI.DrawTexture(guiRes.rects[UIRect.GeneralTotalAttrGUI_46],guiRes.images[UIRect.GeneralTotalAttrGUI_46]);
		
		
		
		
		GUI.Label(guiRes.rects[UIRect.GeneralTotalAttrGUI_92],"武将属性总加成",CommonText.str18leftStyles[10]);
		
		if(GUI.Button(guiRes.rects[UIRect.GeneralTotalAttrGUI_83],string.Empty,CommonStyle.closeButtonStyle2)){
			GUIEvent(1);
			return;
		}
		
		
		GUI.Label(guiRes.rects[UIRect.GeneralTotalAttrGUI_7],"角色属性",CommonText.str18leftStyles[0]);
		GUI.Label(guiRes.rects[UIRect.GeneralTotalAttrGUI_8],"武将加成",CommonText.str18leftStyles[10]);
		
		GUI.DrawTexture(guiRes.rects[UIRect.GeneralTotalAttrGUI_99],guiRes.images[UIRect.GeneralTotalAttrGUI_99]);

		GUI.Label(guiRes.rects[UIRect.GeneralTotalAttrGUI_102],PackageManager.strEnumAttr[3]+"："+PlayerManager.player.iMaxHP,CommonText.str18leftStyles[0]);
		GUI.Label(guiRes.rects[UIRect.GeneralTotalAttrGUI_103],PackageManager.strEnumAttr[4]+"："+PlayerManager.player.iMaxMP,CommonText.str18leftStyles[0]);
		GUI.Label(guiRes.rects[UIRect.GeneralTotalAttrGUI_107],PackageManager.strEnumAttr[7]+"："+PlayerManager.player.iAttack,CommonText.str18leftStyles[0]);
		GUI.Label(guiRes.rects[UIRect.GeneralTotalAttrGUI_108],PackageManager.strEnumAttr[8]+"："+PlayerManager.player.iDefense,CommonText.str18leftStyles[0]);
		GUI.Label(guiRes.rects[UIRect.GeneralTotalAttrGUI_109],PackageManager.strEnumAttr[12]+"："+PlayerManager.player.iHit,CommonText.str18leftStyles[0]);
		GUI.Label(guiRes.rects[UIRect.GeneralTotalAttrGUI_110],PackageManager.strEnumAttr[13]+"："+PlayerManager.player.iDodge,CommonText.str18leftStyles[0]);
		GUI.Label(guiRes.rects[UIRect.GeneralTotalAttrGUI_111],PackageManager.strEnumAttr[14]+"："+PlayerManager.player.iCrit,CommonText.str18leftStyles[0]);
		GUI.Label(guiRes.rects[UIRect.GeneralTotalAttrGUI_112],PackageManager.strEnumAttr[11]+"："+PlayerManager.player.iPoFang,CommonText.str18leftStyles[0]);
		
		// attrAddValue and attrAddRects both hold eight entries, so the loop index stays in range
		// for both.
		if(attrAddValue!=null){
			for(int i=0;i<attrAddValue.Length;i++){
				GUI.Label(attrAddRects[i],string.Empty+attrAddValue[i],CommonText.str18leftStyles[10]);
			}
		}
		
		GUI.DrawTexture(guiRes.rects[UIRect.GeneralTotalAttrGUI_5],guiRes.images[UIRect.GeneralTotalAttrGUI_99]);
		
		GUI.Label(guiRes.rects[UIRect.GeneralTotalAttrGUI_95],"提示：\n挑选合适的武将进行培养，可以最大程度的提升主角的实力！",CommonText.str18upperleftStyles[2]);
		
	}


	public int CurrentClickButton()
	{
		return 0;
	}
	public void DrawHintBox(Rect targetposition,bool showme,HintType type)
	{
		
	}
	public GuiData GetGUIData()
	{
		return gdata;
	} 
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		// The event type is recorded on the GUI manager before this check, so it is set even when
		// the event is ignored for lack of focus or input.
		if(gdata.isFocus == false||Control.inputManager.GetState()==false)
		{
			return;
		}	
		
		Control.audioManager.PlayUISound("ui/sg_yx_dianji",false);
		if(eventType == 1){
			isClosing = true;
		}else if(eventType == 2){
			isClosing = false;
			Control.guiManager.CloseGUI(GUIDef.GUI_GeneralTotalAttrGUI);
		}
	}
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}
	void CalculateAddAttr(){
		// A fresh zeroed array is made on each call, so when the card array is null or empty every
		// bonus displays as 0.
		attrAddValue = new int[8];
		if(Control.generalManager.SecondaryGeneralCard==null||Control.generalManager.SecondaryGeneralCard.Length<=0){
			return;
		}
		
		for(int i=0;i<Control.generalManager.SecondaryGeneralCard.Length;i++){
			// Entries with id 0 or less are skipped. For example, two cards with id above 0 and
			// iHp values of 100 and 250 give attrAddValue[0] = 350.
			if(Control.generalManager.SecondaryGeneralCard[i].id>0){
				attrAddValue[0] += Control.generalManager.SecondaryGeneralCard[i].iHp;
				attrAddValue[1] += Control.generalManager.SecondaryGeneralCard[i].iMp;
				attrAddValue[2] += Control.generalManager.SecondaryGeneralCard[i].iAttack;
				attrAddValue[3] += Control.generalManager.SecondaryGeneralCard[i].iDefense;
				attrAddValue[4] += Control.generalManager.SecondaryGeneralCard[i].iHit;
				attrAddValue[5] += Control.generalManager.SecondaryGeneralCard[i].iDodge;
				attrAddValue[6] += Control.generalManager.SecondaryGeneralCard[i].iCrit;
				attrAddValue[7] += Control.generalManager.SecondaryGeneralCard[i].iPoFang;
			}
		}
	}
	
}
