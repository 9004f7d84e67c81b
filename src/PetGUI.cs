/*
 * Runs the pet management window: a singleton IGUI that lists the pets in the shared
 * PetManager.allPets list, shows a 3D model of the selected pet and offers four tabs (attribute,
 * aptitude, skill, culture) for it. Init must run before Draw or Action; it loads the layout
 * resources, finds the pet NPC, precomputes skill slot rectangles and picks a starting pet, while
 * Free releases them and drops the singleton. Each frame, Draw renders through ShowWindow and
 * DrawAllPets into one tab drawer, and those drawers mostly read cached fields. Clicks are routed
 * into GUIEvent by numeric code, which opens dialogs or sends pet requests. SetCurrPetInfo copies
 * the chosen pet into those cached fields, and SetPetProficiency edits the pending potential
 * allocation.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PetGUI : IGUI
{    
	/// <summary>
	/// Tab indices used by SelectTab; they match the positions of ShowNames, so the selection
	/// grid's returned index can be switched on directly.
	/// </summary>
	public const int TAB_ATTRIBUTE = 0;
	public const int TAB_APTITUDE = 1;
	public const int TAB_SKILL = 2;
	public const int TAB_CULTURE = 3;
	
	/// <summary>
	/// Tab captions in the same order as the TAB_ constants: attribute, aptitude, skill, culture.
	/// </summary>
	private string[] ShowNames = {"属性", "资质", "技能", "培养"};
	private ModelView modelView;
	private GuiData guiData;
	private GUIResource tagGuiRes;
		
	/// <summary>
	/// Real id of the selected pet; GUIEvent treats a value of 0 or less as "no pet selected" and
	/// skips pet actions.
	/// </summary>
	private short iSelectedGuid;
	/// <summary>
	/// Position of the selected pet in PetManager.allPets; DrawAllPets indexes the list with it,
	/// and ReleasePet sets it to -1 when no pets remain.
	/// </summary>
	private int iSelectedPetIndex;
	private bool isSelectedPetLocked;
	private int iSelectedPetQuality;
	private int iCurrExp;
	private int iUpExp;
	private int iFighting;
	private int iQuality;
	/// <summary>
	/// Experience bar rectangle whose width SetCurrPetInfo scales to the current/needed experience
	/// ratio.
	/// </summary>
	private Rect expRect;
	/// <summary>
	/// Id of the first NPC whose name contains the pet-administrator text; it stays 0 if none is
	/// found, and in that case event 501 does nothing.
	/// </summary>
	private int iNpcID;
	/// <summary>
	/// Vertical scroller for the pet list; its MaxLength is one row height per list entry, null
	/// entries included.
	/// </summary>
	private Slide petSlide;
	/// <summary>
	/// Set by events 104 and 304; on the next ShowWindow pass it triggers event 0, which closes
	/// this window after the other window has been opened.
	/// </summary>
	private bool toClose;
	
	private GUIResource attrGuiRes;
	private string strName=string.Empty;
	/// <summary>
	/// Amount of the currency named in the release prompt that the pet yields when released; it is
	/// shown in the event 2 confirmation text.
	/// </summary>
	private int iWakenWhenFree;
	
	/// <summary>
	/// Unspent potential points, shown on the attribute tab; SetPetProficiency moves points between
	/// this and the pending amounts, and the add buttons turn gray when it is 0 or less.
	/// </summary>
	private int iSurProficiency;
	
	/// <summary>
	/// Base values of the selected pet as received; each pending entry is computed from these, so
	/// re-entering a value replaces the previous entry instead of stacking.
	/// </summary>
	private int iRealHpProficiency;
	private int iRealHpReProficiency;
	private int iRealAttackProficiency;
	private int iRealDefenseProficiency;
	private int iRealDodgeProficiency;
	private int iRealHitProficiency;
	private int iRealCritProficiency;
	private int iRealPofangProficiency;
	
	/// <summary>
	/// Values shown on the attribute tab: the base value plus the pending amount for that stat.
	/// </summary>
	private int iCurrHpProficiency;
	private int iCurrHpReProficiency;
	private int iCurrAttackProficiency;
	private int iCurrDefenseProficiency;
	private int iCurrDodgeProficiency;
	private int iCurrHitProficiency;
	private int iCurrCritProficiency;
	private int iCurrPofangProficiency;
	
	/// <summary>
	/// Pending potential points per stat; event 102 sends these, and the save button is enabled
	/// only while at least one is above 0.
	/// </summary>
	private int iAddHpProficiency;
	private int iAddHpReProficiency;
	private int iAddAttackProficiency;
	private int iAddDefenseProficiency;
	private int iAddDodgeProficiency;
	private int iAddHitProficiency;
	private int iAddCritProficiency;
	private int iAddPofangProficiency;
		
	/// <summary>
	/// Stat chosen by the last add button pressed; event 103 uses it for the dialog title and the
	/// input object.
	/// </summary>
	private InputPetProficiency.InputType currInputProficiencyType;
	/// <summary>
	/// Seven quality star rectangles laid out in Init from one template rectangle.
	/// </summary>
	private Rect[] rectQuality;
	
	private GUIResource aptitudeGuiRes;
	
	private GUIResource cultureGuiRes;
	/// <summary>
	/// Amount to feed on the next culture request (event 401); it resets to 1 when another pet is
	/// clicked or when ModifyCurrPetInfo is asked to reset it.
	/// </summary>
	private int iCulteValue = 1;
	/// <summary>
	/// Culture progress bar, scaled in SetCurrPetInfo like expRect.
	/// </summary>
	private Rect cultRect;
	/// <summary>
	/// True when the pet's culture has reached the amount needed for the next order.
	/// </summary>
	private bool enoughCulte;
	/// <summary>
	/// True only when culture, pet level, gold and any required item all meet the next order's
	/// requirements; it selects the upgrade branch in DrawCultureTab.
	/// </summary>
	private bool canUpdateOrder;
	/// <summary>
	/// Upper bound for the culture number pad: the culture still missing, capped at the player's
	/// iLingLi.
	/// </summary>
	private int iMaxCulteValue;
	/// <summary>
	/// Whether the pack holds enough of the pet's upOrderGoods; it picks the label style and is
	/// part of canUpdateOrder.
	/// </summary>
	private bool hadUpOrderGoods;
	
	private GUIResource skillGuiRes;
	/// <summary>
	/// Per-slot rectangles for skill icons, name backgrounds and name labels: two inborn slots, two
	/// universal slots and four passive slots, all built in Init.
	/// </summary>
	private Rect[] inBornSkillRect;
	private Rect[] inBornSkillNameBgRect;
	private Rect[] inBornSkillNameRect;
	private Rect[] universalSkillRect;
	private Rect[] universalSkillNameBgRect;
	private Rect[] universalSkillNameRect;
	private Rect[] passSkillRect;
	private Rect[] passSkillNameBgRect;
	private Rect[] passSkillNameRect;
	/// <summary>
	/// Skill category passed to the description window: 0 for inborn and universal skills, 1 for
	/// passive skills.
	/// </summary>
	private int iSkillType;
	private Texture2D skillTex;
	private string skillName;
	private string skillDes;
	
	/// <summary>
	/// While true, the attribute tab draws the loyalty warning and Action pulses its material and
	/// counts fTipsDuration down.
	/// </summary>
	private bool showTipInfo = false;
	private float fTipsDuration;
	
	/// <summary>
	/// Reset-cost record captured when a skill reset button is clicked, so events 302 and 303 read
	/// the cost of the button that was pressed.
	/// </summary>
	private NeedGoods resetNeed;
	/// <summary>
	/// Material used to draw the warning with a pulsing tint; DrawAttributeTab falls back to a
	/// plain texture when it is null.
	/// </summary>
	private Material effectMaterials;
	
	/// <summary>
	/// Snapshot of the pet whose lock button was clicked, kept separate from the selection because
	/// any row's lock can be clicked; event 9 builds its prompt from these.
	/// </summary>
	private bool isClickPetLock;
	private short iLockPetId;
	private string strLockPetName;
	private int iLockPetQuality;
				
	/// <summary>
	/// Private so that instances come only from Instance.
	/// </summary>
	private PetGUI() {
	}
	
	/// <summary>
	/// Static, so the chosen tab is kept in one place; each Instance call overwrites it with its
	/// argument, which defaults to the attribute tab.
	/// </summary>
	private static int SelectTab=0;
	private static PetGUI petGUI;
	/// <summary>
	/// Creates the singleton on first use, or again after Free has cleared it, and selects the
	/// requested tab. Calling it does not run Init.
	/// </summary>
	public static PetGUI Instance(int clicktag=0) {        
		if (petGUI == null)
		{
			petGUI = new PetGUI();
		}
		SelectTab = clicktag;
		return petGUI;
	} 
	
	/// <summary>
	/// Builds all resources and state for a fresh instance; it must run before Draw, Action or
	/// SetCurrPetInfo, because those read the resources, modelView and petSlide created here.
	/// </summary>
	public void Init() {
		tagGuiRes = new GUIResource("PetTagGUI",true);
		attrGuiRes = new GUIResource("PetAttributeGUI",true);
		cultureGuiRes = new GUIResource("PetCultureGUI",true);
		skillGuiRes = new GUIResource("PetSkillGUI",true);
		aptitudeGuiRes = new GUIResource("PetAptitudeGUI",true);
		
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_PetGUI;
		// The window takes its position and size from the tab layout resource; the other layouts
		// are drawn inside it using their own rectangles.
		guiData.x = (int) tagGuiRes.ox;
		guiData.y = (int) tagGuiRes.oy;
		guiData.width = tagGuiRes.width;
		guiData.height = tagGuiRes.height;
		guiData.isSingleUI = true;
		// Scans the NPC list for the pet administrator and keeps only the first match; the id is
		// used later for "go to NPC" prompts and for event 501.
		if(Control.npcManager.allNS!=null && Control.npcManager.allNS.Count>0){
			Dictionary<long,NPCState>.ValueCollection npcs = Control.npcManager.allNS.Values;
			NPCState ns;
			foreach(var value in npcs){
				ns=value;
				if(ns!=null && ns.npc!=null && ns.npc.name.Contains("宠物管理员"))
				{
					this.iNpcID = (int)ns.npc.id;
					break;
				}
			}
		}		
		
		// Copies of the full-width bar rectangles; SetCurrPetInfo narrows their widths, while
		// rects[57] keeps the full width as the reference.
		expRect = attrGuiRes.rects[57];
		cultRect = cultureGuiRes.rects[57];
		
		// The model viewer gets the rectangle shifted by the window origin, while ShowWindow draws
		// its render target at the unshifted rectangle inside the window.
		Rect tempRect = attrGuiRes.rects[96];
		tempRect.x += guiData.x;
		tempRect.y += guiData.y;		
		this.modelView = new ModelView(tempRect,null,2f,ViewMode.RenderBufferMode,0.7f);
		
		inBornSkillRect = new Rect[2];
		inBornSkillNameBgRect = new Rect[2];
		inBornSkillNameRect = new Rect[2];
		universalSkillRect = new Rect[2];
		universalSkillNameBgRect = new Rect[2];
		universalSkillNameRect = new Rect[2];
		// Slot i is the template rectangle moved right by i cell widths. For example, with
		// template x 100 and cell width 80, slot 1 starts at x 180. Inborn slots step by
		// rects[2].width and universal slots by rects[63].width.
		for(int i=0;i<2;i++){
			inBornSkillRect[i] = new Rect(skillGuiRes.rects[11].x+i*skillGuiRes.rects[2].width,skillGuiRes.rects[11].y,skillGuiRes.rects[11].width,skillGuiRes.rects[11].height);	
			inBornSkillNameRect[i] = new Rect(skillGuiRes.rects[10].x+i*skillGuiRes.rects[2].width,skillGuiRes.rects[10].y,skillGuiRes.rects[10].width,skillGuiRes.rects[10].height);	
			inBornSkillNameBgRect[i] = new Rect(skillGuiRes.rects[40].x+i*skillGuiRes.rects[2].width,skillGuiRes.rects[40].y,skillGuiRes.rects[40].width,skillGuiRes.rects[40].height);
			universalSkillRect[i] = new Rect(skillGuiRes.rects[59].x+i*skillGuiRes.rects[63].width,skillGuiRes.rects[59].y,skillGuiRes.rects[59].width,skillGuiRes.rects[59].height);	
			universalSkillNameRect[i] = new Rect(skillGuiRes.rects[73].x+i*skillGuiRes.rects[63].width,skillGuiRes.rects[73].y,skillGuiRes.rects[73].width,skillGuiRes.rects[73].height);	
			universalSkillNameBgRect[i] = new Rect(skillGuiRes.rects[72].x+i*skillGuiRes.rects[63].width,skillGuiRes.rects[72].y,skillGuiRes.rects[72].width,skillGuiRes.rects[72].height);
		}
		passSkillRect = new Rect[4];
		passSkillNameBgRect = new Rect[4];
		passSkillNameRect = new Rect[4];
		// Four passive slots use the same stepping, by rects[2].width.
		for(int i=0;i<4;i++){
			passSkillRect[i] = new Rect(skillGuiRes.rects[13].x+i*skillGuiRes.rects[2].width,skillGuiRes.rects[13].y,skillGuiRes.rects[13].width,skillGuiRes.rects[13].height);	
			passSkillNameRect[i] = new Rect(skillGuiRes.rects[41].x+i*skillGuiRes.rects[2].width,skillGuiRes.rects[41].y,skillGuiRes.rects[41].width,skillGuiRes.rects[41].height);	
			passSkillNameBgRect[i] = new Rect(skillGuiRes.rects[30].x+i*skillGuiRes.rects[2].width,skillGuiRes.rects[30].y,skillGuiRes.rects[30].width,skillGuiRes.rects[30].height);
		}
		
		// The slider's input area is the list rectangle offset by the window's centered screen
		// position, (screen size minus window size) / 2, and it scrolls by one row height.
		petSlide = new Slide(OffsetRect(attrGuiRes.rects[84],new Vector2((Screen.width-guiData.width)/2,(Screen.height - guiData.height)/2)),Control.inputManager,attrGuiRes.rects[1].height,SlideType.UpDown);
		effectMaterials = new Material(Shader.Find("TalraLia/UI Effect/Alpha Blended"));
			
		// If pet data has not been fetched yet, only a fetch request is sent here and no pet is
		// selected. Otherwise icons and models are loaded, reset-item counts are refreshed, and a
		// default selection is made.
		if (!PetManager.isHadGetInfo) {
			PlayerManager.petManager.HandleGetAllPet(true,null);
			
		}else{
			PlayerManager.petManager.LoadSkillIcons();
			PlayerManager.petManager.LoadPetModels(901);			
			
			if(PetManager.allPets != null && PetManager.allPets.Count>0) {
				bool hasDefault = false;
				int defaultIndex = 0;				
				foreach(Pet curr in PetManager.allPets) {
					if(curr==null) { defaultIndex++; continue; }
					curr.resetInbornSkillNeedGoods.HaveCount = Control.packageManager.GetPropsNumByID(curr.resetInbornSkillNeedGoods.iGoods,1);
					curr.resetUniversalSkillNeedGoods.HaveCount = Control.packageManager.GetPropsNumByID(curr.resetUniversalSkillNeedGoods.iGoods,1);
					// Below player level 30 the loop visits every pet, flags each one with loyalty
					// under 100 for the warning, and keeps the last battle pet it sees. At level
					// 30 or above it stops at the first battle pet, so the item counts are
					// refreshed only for pets up to that one.
					if(PlayerManager.player.iLevel < 30){
						if(curr.iLoyalty < 100) {
							//显示忠诚度不足提示
							curr.needToShowLoyaltyTips = true;
						}
						if(curr.isBattle) {
							SetCurrPetInfo(curr,defaultIndex);
							hasDefault = true;
						}
					} else {
						if(curr.isBattle) {
							SetCurrPetInfo(curr,defaultIndex);
							hasDefault = true;	
							break;
						}
					}
					// defaultIndex must count null entries too, so it keeps matching list
					// positions; that is why the null skip increments it as well.
					defaultIndex++;
				}
				// With no battle pet, the first list entry is selected.
				if(!hasDefault) {
					petGUI.SetCurrPetInfo(PetManager.allPets[0],0);
				}
			}
			// The scroll range is one row height per list entry.
			petSlide.MaxLength = (attrGuiRes.rects[1].height * PetManager.allPets.Count);
		}
		
		//品质
		rectQuality = new Rect[7];
		// Star i is the template star shifted by i times the gap between stars 138 and 139. For
		// example, with x values 300 and 320, star 3 sits at x 360.
		for(int i=0;i<7;i++){
			rectQuality[i] = attrGuiRes.rects[138];
			rectQuality[i].x += i*(attrGuiRes.rects[139].x - attrGuiRes.rects[138].x);
		}
		
		// Refreshes the owned count of the aptitude reset item, which the aptitude tab shows next
		// to the required count.
		if(PetManager.resetAptitudeGoods != null) {
			PetManager.resetAptitudeGoods.HaveCount = Control.packageManager.GetPropsNumByID(PetManager.resetAptitudeGoods.iGoods,1);					
		}
	
	}
	
	/// <summary>
	/// Returns a copy of rect moved by pos; the size is kept.
	/// </summary>
	private Rect OffsetRect(Rect rect,Vector2 pos){
		return new Rect(rect.x+pos.x,rect.y+pos.y,rect.width,rect.height);
	}
	
	/// <summary>
	/// Releases the model view, layout resources, skill icons and pet models, then clears the
	/// singleton so the next Instance call builds a new window that needs Init again.
	/// </summary>
	public void Free() {
		this.modelView.Free();
		tagGuiRes.Free();
		attrGuiRes.Free();
		cultureGuiRes.Free();
		skillGuiRes.Free();
		aptitudeGuiRes.Free();
		
		tagGuiRes=null;
		attrGuiRes=null;
		cultureGuiRes=null;
		skillGuiRes=null;
		PlayerManager.petManager.FreeSkillIcons();
		PlayerManager.petManager.FreePetModels();
		petGUI = null;
	}
	
	public void Open() {
		guiData.isShow = true;
	}
	
	/// <summary>
	/// Hides the window and frees everything, so a closed window cannot be reopened with Open; it
	/// must go through Instance and Init.
	/// </summary>
	public void Close() {
		guiData.isShow = false;
		Free();

	}
	
	/// <summary>
	/// Draws only while shown; ShowWindow is the window callback that does the real work.
	/// </summary>
	public void Draw() {
		if(guiData!=null && guiData.isShow) {
			GUI.Window(guiData.id, new Rect(guiData.x,guiData.y,guiData.width,guiData.height), ShowWindow,string.Empty,GUIStyle.none);
		}
	}
	
	#region
	/// <summary>
	/// Showing the tip starts a 3-second timer that Action counts down; hiding sets the timer to
	/// -1.
	/// </summary>
	private void SetShowTips(bool show){
		showTipInfo = show;
		if(showTipInfo){
			fTipsDuration = 3f;
		}else{
			fTipsDuration = -1f;
		}
	}
	#endregion
	
	private void ShowWindow(int iWindowID) {
		// Disables every control in the window while it lacks focus, so clicks do nothing until
		// SetFoucs(true).
		GUI.enabled = guiData.isFocus;
		Graphics.DrawUIGB();
		GUI.DrawTexture(attrGuiRes.rects[103],attrGuiRes.images[103]);
		GUI.DrawTexture(attrGuiRes.rects[104],attrGuiRes.images[103]);
		GUI.DrawTexture(attrGuiRes.rects[98],attrGuiRes.images[98]);
		GUI.DrawTexture(attrGuiRes.rects[97],attrGuiRes.images[98]);
		GUI.DrawTexture(attrGuiRes.rects[31],attrGuiRes.images[98]);
			
		GUI.DrawTexture(attrGuiRes.rects[107],attrGuiRes.images[115]);
		GUI.DrawTexture(attrGuiRes.rects[105],attrGuiRes.images[105]);
		GUI.DrawTexture(attrGuiRes.rects[106],attrGuiRes.images[105]);
		GUI.DrawTexture(attrGuiRes.rects[32],attrGuiRes.images[32]);
		GUI.DrawTexture(attrGuiRes.rects[33],attrGuiRes.images[33]);
		GUI.DrawTexture(attrGuiRes.rects[34],attrGuiRes.images[34]);
		GUI.DrawTexture(attrGuiRes.rects[35],attrGuiRes.images[105]);
		GUI.DrawTexture(attrGuiRes.rects[36],attrGuiRes.images[36]);
		GUI.DrawTexture(attrGuiRes.rects[37],attrGuiRes.images[115]);
		GUI.DrawTexture(attrGuiRes.rects[38],attrGuiRes.images[38]);
		GUI.DrawTexture(attrGuiRes.rects[39],attrGuiRes.images[39]);
		
		GUI.DrawTexture(attrGuiRes.rects[121],attrGuiRes.images[3]);
		GUI.Label(attrGuiRes.rects[122],"当前携带",CommonText.str18leftStyles[12]);
		// Pet count against the carrying limit, both read from PetManager.
		GUI.Label(attrGuiRes.rects[123],PetManager.iCurrPetCount+"/"+PetManager.iMaxPetCount,CommonText.str18leftStyles[2]);
	
		// Updates the model view before its render target is drawn. The null check skips drawing
		// while there is no target.
		modelView.Show();
		if(modelView.RenderTarget) {
			GUI.DrawTexture(attrGuiRes.rects[96],modelView.RenderTarget);
		}
		
		// Draws the list and, through it, the active tab and the per-pet buttons.
		DrawAllPets(PetManager.allPets);
		
		
		GUI.Label(attrGuiRes.rects[127],"宠物拾取",CommonText.str18leftStyles[2]);
		// The pick-up toggle shows one of two images, and clicking the same rectangle flips
		// PetManager.isPickUp.
		if(PetManager.isPickUp){
			GUI.DrawTexture(attrGuiRes.rects[129],attrGuiRes.images[129]);
		}else{
			GUI.DrawTexture(attrGuiRes.rects[128],attrGuiRes.images[128]);
		}
		
			
		if(GUI.Button(attrGuiRes.rects[128],string.Empty,GUIStyle.none)){
			PetManager.isPickUp = !PetManager.isPickUp;
		}			
		
		
		if(GUI.Button(attrGuiRes.rects[130],"拾取配置",CommonStyle.buttonStyle2)) {	
			GUIEvent(3);
		}
		
		Graphics.DrawUIGBElement(0,guiData.width,guiData.height);
        #region 页签显示
		// The selection grid returns the clicked tab index and writes it back into the static
		// SelectTab.
		SelectTab = GUI.SelectionGrid(tagGuiRes.rects[84],SelectTab,ShowNames,ShowNames.Length,CommonStyle.selectionGridStyle2);
		// Event 501 closes this window, so the rest of the frame is skipped.
		if(GUI.Button(attrGuiRes.rects[101],"获取宠物",CommonStyle.buttonGreenStyle2)) {
			GUIEvent(501);	
			return;
		}
		// toClose, set by events 104 and 304, closes the window on the frame after the other
		// window opens.
		if(toClose || GUI.Button(tagGuiRes.rects[9],string.Empty,CommonStyle.closeButtonStyle2)) {
			GUIEvent(0);	
		}		
        #endregion

		
	}
	
	
	
	/// <summary>
	/// Draws one row per non-null pet inside the list group, then the tab for the selected pet and
	/// the action buttons. With an empty or null list, the tabs get null and the action buttons are
	/// drawn gray.
	/// </summary>
	private void DrawAllPets(List<Pet> pets) {
		if(pets != null && pets.Count > 0) {
			int btnIndex = 0;
			// Row 0 is placed so that template rectangles given in window coordinates line up with
			// the group origin; subtracting rects[1] aligns them, and the slider's position
			// scrolls the rows.
			Vector2 btnPos = new Vector2(-attrGuiRes.rects[1].x,petSlide.CurrSlidePos-attrGuiRes.rects[1].y);
			GUI.BeginGroup(attrGuiRes.rects[84]);
			for(int i=0;i<pets.Count;++i) {
				// Null entries are skipped without moving btnPos, so the rows after them are drawn
				// one row higher.
				if(pets[i] == null) continue;
				
				// Clicking the current row again does nothing; a new selection resets the culture
				// amount to 1 and reloads the cached stats.
				if(GUI.Button(OffsetRect(attrGuiRes.rects[82],btnPos),string.Empty,GUIStyle.none) && iSelectedPetIndex != i) {
					iCulteValue =1;
					SetCurrPetInfo(pets[i],i);
				}
				
				if(iSelectedPetIndex == i) {
					GUI.DrawTexture(OffsetRect(attrGuiRes.rects[108],btnPos),attrGuiRes.images[108]);
					GUI.DrawTexture(OffsetRect(attrGuiRes.rects[114],btnPos),attrGuiRes.images[114]);
				}
				else {
					GUI.DrawTexture(OffsetRect(attrGuiRes.rects[108],btnPos),attrGuiRes.images[110]);
					GUI.DrawTexture(OffsetRect(attrGuiRes.rects[114],btnPos),attrGuiRes.images[125]);
				}
				
				// The lock icon is its own button; it records that pet's lock state and name for
				// the confirmation shown by event 9.
				if(GUI.Button(OffsetRect(attrGuiRes.rects[78],btnPos),string.Empty,GUIStyle.none)) {
					this.iLockPetId = pets[i].iRealId;					
					this.isClickPetLock = pets[i].isLocked;
					this.strLockPetName = pets[i].strName;
					this.iLockPetQuality = pets[i].iQuality;
					GUIEvent(9);
				}

				if(pets[i].isLocked){
					GUI.DrawTexture(OffsetRect(attrGuiRes.rects[78],btnPos),attrGuiRes.images[78]);
				}else{
					GUI.DrawTexture(OffsetRect(attrGuiRes.rects[78],btnPos),attrGuiRes.images[80]);
				}
				
				// Quality picks the name text style and is clamped to styles 1 to 7. For example,
				// a quality of 0 uses style 1 and 9 uses style 7.
				int colorIndex=Mathf.Clamp(pets[i].iQuality,1,7);
				GUI.Label(OffsetRect(attrGuiRes.rects[109],btnPos),pets[i].strName,CommonText.str18leftStyles[colorIndex]);
				btnIndex++;
				btnPos.y += attrGuiRes.rects[1].height;
			}
			GUI.EndGroup();
			
			
			// Only the active tab is drawn, always for the selected pet, which is read by index
			// from the same list.
			switch (SelectTab) {
			case PetGUI.TAB_ATTRIBUTE:
				DrawAttributeTab(pets[iSelectedPetIndex]);
				break;
			case PetGUI.TAB_APTITUDE:			
				DrawAptitudeTab(pets[iSelectedPetIndex]);
				break;
			case PetGUI.TAB_CULTURE:			
				DrawCultureTab(pets[iSelectedPetIndex]);
				break;
			case PetGUI.TAB_SKILL:
				DrawSkillTab(pets[iSelectedPetIndex]);
				break;					
			}
			
			// Two extra images mark a pet whose isNormalPet is false.
			if(!pets[iSelectedPetIndex].isNormalPet){
				GUI.DrawTexture(attrGuiRes.rects[ 99],attrGuiRes.images[ 99]);
				GUI.DrawTexture(attrGuiRes.rects[100],attrGuiRes.images[100]);
			}
			// A pet with isBattle set shows a rest button (event 4); otherwise it shows a deploy
			// button (event 1). Both share the same rectangle.
			if(pets[iSelectedPetIndex].isBattle){
				if(GUI.Button(attrGuiRes.rects[132],"休息",CommonStyle.buttonGreenStyle2)) {
					GUIEvent(4);//休息					
				}
			}else{
				if(GUI.Button(attrGuiRes.rects[132],"出战",CommonStyle.buttonStyle2)) {
					GUIEvent(1);					
				}
			}
			
			if(GUI.Button(attrGuiRes.rects[134],"放生",CommonStyle.buttonStyle2)) {
				GUIEvent(2);	
			}
			
			GUI.DrawTexture(attrGuiRes.rects[55],attrGuiRes.images[55]);
			GUI.DrawTexture(expRect,attrGuiRes.images[57]);			
			GUI.Label(attrGuiRes.rects[58],iCurrExp+"/"+iUpExp,CommonText.str18middleStyles[2]);			
			GUI.Label(attrGuiRes.rects[146],"战力：",CommonText.str18leftStyles[14]);
			GUI.Label(attrGuiRes.rects[147],iFighting.ToString(),CommonText.str18leftStyles[2]);			
			
			// Lights the first iQuality stars. For example, with iQuality 3, stars 0 to 2 use
			// image 138 and stars 3 to 6 use image 139.
			for(int i=0;i<7;i++){
				if(iQuality>i){
					GUI.DrawTexture(rectQuality[i],attrGuiRes.images[138]);
				}else{
					GUI.DrawTexture(rectQuality[i],attrGuiRes.images[139]);
				}
			}
		}else{
			
			switch (SelectTab) {
			case PetGUI.TAB_ATTRIBUTE:
				DrawAttributeTab(null);
				break;
			case PetGUI.TAB_APTITUDE:				
				DrawAptitudeTab(null);
				break;
			case PetGUI.TAB_CULTURE:
				
				DrawCultureTab(null);
				break;
			case PetGUI.TAB_SKILL:				
				DrawSkillTab(null);
				break;					
			}
			
			GUI.Button(attrGuiRes.rects[132],"出战",CommonStyle.buttonGrayStyle2);
			GUI.Button(attrGuiRes.rects[134],"放生",CommonStyle.buttonGrayStyle2);			
		}
	}
	
	
	/// <summary>
	/// Draws labels, the potential add buttons and the selected pet's stats. The add buttons depend
	/// only on iSurProficiency, so they are drawn even with no pet; the pet-specific buttons are
	/// gray when pet is null.
	/// </summary>
	private void DrawAttributeTab(Pet pet) {		
		GUI.DrawTexture(attrGuiRes.rects[115],attrGuiRes.images[115]);
		GUI.DrawTexture(attrGuiRes.rects[116],attrGuiRes.images[115]);
		
		GUI.DrawTexture(attrGuiRes.rects[3],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[5],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[4],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[40],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[2],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[6],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[7],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[8],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[9],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[10],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[12],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[13],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[16],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[17],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[29],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[30],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[41],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[94],attrGuiRes.images[3]);
		GUI.DrawTexture(attrGuiRes.rects[95],attrGuiRes.images[3]);
		
		GUI.Label(attrGuiRes.rects[59],"名称：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[61],"等级：",CommonText.str18leftStyles[14]);				
		GUI.Label(attrGuiRes.rects[62],"忠诚：",CommonText.str18leftStyles[14]);
		
		if(GUI.Button(attrGuiRes.rects[45],"改名",CommonStyle.buttonStyle2)) {
			GUIEvent(5);	
		}
		
		// Event 104 opens the inheritance window and sets toClose, so nothing more is drawn this
		// frame.
		if(GUI.Button(attrGuiRes.rects[86],"传承",CommonStyle.buttonStyle2)) {
			GUIEvent(104);
			return;
		}
		
		GUI.Label(attrGuiRes.rects[11],"生命：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[19],"基础生命：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[22],"恢复：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[26],"基础恢复：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[23],"攻击：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[28],"基础攻击：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[43],"防御：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[47],"基础防御：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[53],"命中：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[56],"基础命中：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[64],"闪避：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[66],"基础闪避：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[68],"暴击：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[70],"基础暴击：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[72],"破防：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[75],"基础破防：",CommonText.str18leftStyles[14]);
		GUI.Label(attrGuiRes.rects[117],"潜能",CommonText.str18leftStyles[14]);
		
		// With no potential left, all eight add buttons are drawn gray; otherwise each one records
		// its stat and opens the number pad through event 103.
		if(iSurProficiency <= 0){
			GUI.Button(attrGuiRes.rects[79],string.Empty,CommonStyle.addButtonGrayStyle2);
			GUI.Button(attrGuiRes.rects[81],string.Empty,CommonStyle.addButtonGrayStyle2);
			GUI.Button(attrGuiRes.rects[83],string.Empty,CommonStyle.addButtonGrayStyle2);
			GUI.Button(attrGuiRes.rects[85],string.Empty,CommonStyle.addButtonGrayStyle2);
			GUI.Button(attrGuiRes.rects[87],string.Empty,CommonStyle.addButtonGrayStyle2);
			GUI.Button(attrGuiRes.rects[89],string.Empty,CommonStyle.addButtonGrayStyle2);
			GUI.Button(attrGuiRes.rects[91],string.Empty,CommonStyle.addButtonGrayStyle2);
			GUI.Button(attrGuiRes.rects[93],string.Empty,CommonStyle.addButtonGrayStyle2);
		}else{
			if(GUI.Button(attrGuiRes.rects[79],string.Empty,CommonStyle.addButtonStyle2)) {
				currInputProficiencyType = InputPetProficiency.InputType.EBaseHp;
				GUIEvent(103);
			}
			
			if(GUI.Button(attrGuiRes.rects[81],string.Empty,CommonStyle.addButtonStyle2)) {
				currInputProficiencyType = InputPetProficiency.InputType.EBaseRecovery;
				GUIEvent(103);
			}
			
			if(GUI.Button(attrGuiRes.rects[83],string.Empty,CommonStyle.addButtonStyle2)) {
				currInputProficiencyType = InputPetProficiency.InputType.EBaseAttack;
				GUIEvent(103);
			}
			
			if(GUI.Button(attrGuiRes.rects[85],string.Empty,CommonStyle.addButtonStyle2)) {
				currInputProficiencyType = InputPetProficiency.InputType.EBaseDefense;
				GUIEvent(103);
			}
			
			if(GUI.Button(attrGuiRes.rects[87],string.Empty,CommonStyle.addButtonStyle2)) {
				currInputProficiencyType = InputPetProficiency.InputType.EBaseHit;
				GUIEvent(103);
			}
			
			if(GUI.Button(attrGuiRes.rects[89],string.Empty,CommonStyle.addButtonStyle2)) {
				currInputProficiencyType = InputPetProficiency.InputType.EBaseDodge;
				GUIEvent(103);
			}
			
			if(GUI.Button(attrGuiRes.rects[91],string.Empty,CommonStyle.addButtonStyle2)) {
				currInputProficiencyType = InputPetProficiency.InputType.EBaseCrit;
				GUIEvent(103);					
			}
			
			if(GUI.Button(attrGuiRes.rects[93],string.Empty,CommonStyle.addButtonStyle2)) {
				currInputProficiencyType = InputPetProficiency.InputType.EBasePofang;
				GUIEvent(103);
			}
		}
		
		if(pet == null) {
			GUI.Button(attrGuiRes.rects[14],"归原",CommonStyle.buttonGrayStyle2);
			GUI.Button(attrGuiRes.rects[77],string.Empty,CommonStyle.addButtonGrayStyle2);
			
			GUI.Button(attrGuiRes.rects[119],"保存",CommonStyle.buttonGrayStyle2);
			GUI.Button(attrGuiRes.rects[136],"展示",CommonStyle.buttonGrayStyle2);
			return;
		}
		
		// The reset-to-origin button (event 101) works only above level 1; GUIEvent checks the
		// level again.
		if(pet.iLevel > 1) {
			if(GUI.Button(attrGuiRes.rects[14],"归原",CommonStyle.buttonStyle2)) {
				GUIEvent(101);
			}
		}else{
			GUI.Button(attrGuiRes.rects[14],"归原",CommonStyle.buttonGrayStyle2);
		}
		
		
		
		// Loyalty can be raised (event 6) only below 100.
		if(pet.iLoyalty < 100) {
			if(GUI.Button(attrGuiRes.rects[77],string.Empty,CommonStyle.addButtonStyle2)) {
				GUIEvent(6);	
			}
		}else{
			GUI.Button(attrGuiRes.rects[77],string.Empty,CommonStyle.addButtonGrayStyle2);
		}
		
		// The name field edits strName directly, limited to 12 characters; event 5 sends whatever
		// it holds. SetCurrPetInfo overwrites it whenever the selection changes.
		strName=GUI.TextArea(attrGuiRes.rects[60],strName,12,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[73],""+pet.iLoyalty,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[20],""+pet.iLevel,CommonText.str18leftStyles[2]);		
		GUI.Label(attrGuiRes.rects[18],""+pet.iMaxHP,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[21],""+iCurrHpProficiency,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[25],""+pet.iRecoveryHP,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[27],""+iCurrHpReProficiency,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[24],""+pet.iAttack,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[42],""+iCurrAttackProficiency,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[44],""+pet.iDefense,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[52],""+iCurrDefenseProficiency,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[54],""+pet.iHit,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[63],""+iCurrHitProficiency,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[65],""+pet.iDodge,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[67],""+iCurrDodgeProficiency,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[69],""+pet.iCrit,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[71],""+iCurrCritProficiency,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[74],""+pet.iPoFang,CommonText.str18leftStyles[2]);
		GUI.Label(attrGuiRes.rects[76],""+iCurrPofangProficiency,CommonText.str18leftStyles[2]);
		
		GUI.Label(attrGuiRes.rects[118],""+iSurProficiency,CommonText.str18leftStyles[2]);
		
		
		// Save is enabled while any stat has pending points above zero.
		if(iAddPofangProficiency > 0 || iAddHpProficiency > 0 || iAddHpReProficiency > 0 || iAddAttackProficiency > 0 || 
			iAddHitProficiency > 0 || iAddDefenseProficiency > 0 || iAddDodgeProficiency > 0 || iAddCritProficiency > 0
		){
			if(GUI.Button(attrGuiRes.rects[119],"保存",CommonStyle.buttonGreenStyle2)) {
				GUIEvent(102);	
			}
		}else{
			GUI.Button(attrGuiRes.rects[119],"保存",CommonStyle.buttonGrayStyle2);				
		}
		if(GUI.Button(attrGuiRes.rects[136],"展示",CommonStyle.buttonGreenStyle2)) {
			GUIEvent(7);	
		}
		
		// The loyalty warning, timed by fTipsDuration and pulsed by Action.
		if(showTipInfo){
			if(effectMaterials != null){
				UnityEngine.Graphics.DrawTexture(attrGuiRes.rects[145],attrGuiRes.images[145],effectMaterials);
			}else{
				GUI.DrawTexture(attrGuiRes.rects[145],attrGuiRes.images[145]);
			}
			GUI.Label(attrGuiRes.rects[148],"忠诚值不足会召唤不出宠物>_<",CommonText.str18middleStyles[2]);			
		}
	}	
	
	
	/// <summary>
	/// Shows the four aptitudes as current/maximum and the reset cost. A value at or above its
	/// maximum gets the full marker and style 10; with no pet only a gray reset button is drawn.
	/// </summary>
	private void DrawAptitudeTab(Pet pet) {
		GUI.DrawTexture(aptitudeGuiRes.rects[3],aptitudeGuiRes.images[121]);		
		GUI.Label(aptitudeGuiRes.rects[60],"资质",CommonText.str18middleStyles[2]);
		GUI.DrawTexture(aptitudeGuiRes.rects[4],aptitudeGuiRes.images[4]);
		GUI.DrawTexture(aptitudeGuiRes.rects[5],aptitudeGuiRes.images[4]);
		GUI.DrawTexture(aptitudeGuiRes.rects[40],aptitudeGuiRes.images[121]);		
		GUI.Label(aptitudeGuiRes.rects[11],"体质资质：",CommonText.str18leftStyles[14]);
		GUI.DrawTexture(aptitudeGuiRes.rects[2],aptitudeGuiRes.images[121]);		
		GUI.Label(aptitudeGuiRes.rects[10],"力量资质：",CommonText.str18leftStyles[14]);
		GUI.DrawTexture(aptitudeGuiRes.rects[13],aptitudeGuiRes.images[121]);		
		GUI.Label(aptitudeGuiRes.rects[14],"耐力资质：",CommonText.str18leftStyles[14]);
		GUI.DrawTexture(aptitudeGuiRes.rects[6],aptitudeGuiRes.images[121]);		
		GUI.Label(aptitudeGuiRes.rects[7],"敏捷资质：",CommonText.str18leftStyles[14]);
		GUI.DrawTexture(aptitudeGuiRes.rects[9],aptitudeGuiRes.images[9]);
	
		GUI.Label(aptitudeGuiRes.rects[16],"体力资质影响角色单位体力获得生命与生命恢复值",CommonText.str16leftStyles[2]);
		GUI.Label(aptitudeGuiRes.rects[17],"力量资质影响角色单位力量获得攻击与暴击值",CommonText.str16leftStyles[2]);
		GUI.Label(aptitudeGuiRes.rects[19],"耐力资质影响角色单位耐力获得防御与闪避值",CommonText.str16leftStyles[2]);
		GUI.Label(aptitudeGuiRes.rects[20],"敏捷资质影响角色单位敏捷获得破防与命中值",CommonText.str16leftStyles[2]);
		
		if(pet == null) {
			GUI.Button(aptitudeGuiRes.rects[45],"洗练",CommonStyle.buttonGrayStyle2);
			return;
		}
		
		if(pet.iPhysiqueAptitude>=pet.iMaxPhysiqueAptitude){
			GUI.Label(aptitudeGuiRes.rects[18],string.Format("{0}/{1}(满)",pet.iPhysiqueAptitude,pet.iMaxPhysiqueAptitude),CommonText.str18leftStyles[10]);
		}else{
			GUI.Label(aptitudeGuiRes.rects[18],pet.iPhysiqueAptitude+"/"+pet.iMaxPhysiqueAptitude,CommonText.str18leftStyles[2]);				
		}
		if(pet.iPowerAptitude>=pet.iMaxPowerAptitude){
			GUI.Label(aptitudeGuiRes.rects[12],string.Format("{0}/{1}(满)",pet.iPowerAptitude,pet.iMaxPowerAptitude),CommonText.str18leftStyles[10]);
		}else{
			GUI.Label(aptitudeGuiRes.rects[12],pet.iPowerAptitude+"/"+pet.iMaxPowerAptitude,CommonText.str18leftStyles[2]);				
		}
		
		if(pet.iStaminaAptitude>=pet.iMaxStaminaAptitude){
			GUI.Label(aptitudeGuiRes.rects[15],string.Format("{0}/{1}(满)",pet.iStaminaAptitude,pet.iMaxStaminaAptitude),CommonText.str18leftStyles[10]);
		}else{
			GUI.Label(aptitudeGuiRes.rects[15],pet.iStaminaAptitude+"/"+pet.iMaxStaminaAptitude,CommonText.str18leftStyles[2]);				
		}
		if(pet.iAgilityAptitude>=pet.iMaxAgilityAptitude){
			GUI.Label(aptitudeGuiRes.rects[8],string.Format("{0}/{1}(满)",pet.iAgilityAptitude,pet.iMaxAgilityAptitude),CommonText.str18leftStyles[10]);
		}else{
			GUI.Label(aptitudeGuiRes.rects[8],pet.iAgilityAptitude+"/"+pet.iMaxAgilityAptitude,CommonText.str18leftStyles[2]);				
		}
		
		GUI.DrawTexture(aptitudeGuiRes.rects[22],aptitudeGuiRes.images[121]);
		
		// Reset cost shown as name (needed/owned), in the style given by the item's iCountColor.
		GUI.Label(aptitudeGuiRes.rects[23],PetManager.resetAptitudeGoods.strName+
			"("+PetManager.resetAptitudeGoods.iNeedCount+"/"+PetManager.resetAptitudeGoods.HaveCount+")",
			CommonText.str18middleStyles[PetManager.resetAptitudeGoods.iCountColor]);
		
		// Event 201 checks the owned count again before sending the reset request.
		if(GUI.Button(aptitudeGuiRes.rects[45],"洗练",CommonStyle.buttonStyle2)) {
			GUIEvent(201);			
		}		
	}
	
	
	/// <summary>
	/// Shows order, culture progress, the next-order requirements and one of four button states:
	/// upgrade enabled, both gray when culture is full but other requirements fail, feed controls
	/// while iLingLi is positive, or a button that explains how to get more.
	/// </summary>
	private void DrawCultureTab(Pet pet) {
		GUI.DrawTexture(cultureGuiRes.rects[40],cultureGuiRes.images[121]);
		GUI.DrawTexture(cultureGuiRes.rects[55],cultureGuiRes.images[55]);
		GUI.DrawTexture(cultRect,cultureGuiRes.images[57]);
		GUI.Label(cultureGuiRes.rects[59],"阶级：",CommonText.str18leftStyles[14]);
		GUI.Label(cultureGuiRes.rects[61],"培养进度：",CommonText.str18leftStyles[14]);
		GUI.Label(cultureGuiRes.rects[62],"剩余灵力：",CommonText.str18leftStyles[14]);
		
		GUI.Label(cultureGuiRes.rects[73],""+PlayerManager.player.iLingLi,CommonText.str18middleStyles[2]);
		GUI.Label(cultureGuiRes.rects[64],"进至下一阶条件：",CommonText.str18leftStyles[14]);
		GUI.Label(cultureGuiRes.rects[63],"消耗灵力:",CommonText.str18leftStyles[14]);
		
		GUI.DrawTexture(cultureGuiRes.rects[5],cultureGuiRes.images[121]);
		GUI.Label(cultureGuiRes.rects[5],""+iCulteValue,CommonText.str18leftStyles[3]);
		
		GUI.DrawTexture(cultureGuiRes.rects[12],cultureGuiRes.images[121]);
		GUI.Label(cultureGuiRes.rects[77],"宠物等级:",CommonText.str18middleStyles[14]);
		GUI.Label(cultureGuiRes.rects[18],"黄       金:",CommonText.str18middleStyles[14]);
		
		GUI.Label(cultureGuiRes.rects[23],"注：升阶将获得潜能或体形上成长",CommonText.str18middleStyles[2]);
		if(pet == null) {
			GUI.Button(cultureGuiRes.rects[45],"培养",CommonStyle.buttonGrayStyle2);
			GUI.Button(cultureGuiRes.rects[3],string.Empty,CommonStyle.addButtonGrayStyle2);
			return;
		}

		GUI.Label(cultureGuiRes.rects[58],(pet.iCulture)+"/"+(pet.iUpOrderCult),CommonText.str18middleStyles[2]);
		GUI.Label(cultureGuiRes.rects[60],""+pet.iOrder,CommonText.str18middleStyles[2]);
		// Each requirement uses style 3 when met and style 9 when not, in line with the checks
		// that feed canUpdateOrder.
		if(pet.iLevel >= pet.iUpOrderLevel){
			GUI.Label(cultureGuiRes.rects[80],""+pet.iUpOrderLevel,CommonText.str18middleStyles[3]);
		}else{
			GUI.Label(cultureGuiRes.rects[80],""+pet.iUpOrderLevel,CommonText.str18middleStyles[9]);
		}
		if(PlayerManager.player.iGold >= pet.iUpOrderGold){
			GUI.Label(cultureGuiRes.rects[19],""+pet.iUpOrderGold,CommonText.str18middleStyles[3]);
		}else{
			GUI.Label(cultureGuiRes.rects[19],""+pet.iUpOrderGold,CommonText.str18middleStyles[9]);
		}
		
		if(pet.upOrderGoods != null){			
			GUI.DrawTexture(cultureGuiRes.rects[13],cultureGuiRes.images[121]);
			GUI.Label(cultureGuiRes.rects[21],"道     具:",CommonText.str18middleStyles[14]);
			if(hadUpOrderGoods){				
				GUI.Label(cultureGuiRes.rects[22],pet.upOrderGoods.strName,CommonText.str18middleStyles[3]);
			}else{				
				GUI.Label(cultureGuiRes.rects[22],pet.upOrderGoods.strName,CommonText.str18middleStyles[9]);
			}					
		}		
		
		// canUpdateOrder already includes the culture, level, gold and item checks, so only the
		// upgrade (event 402) is offered and the feed button is gray.
		if(canUpdateOrder) {
			if(GUI.Button(cultureGuiRes.rects[45],"升阶",CommonStyle.buttonStyle2)) {
				GUIEvent(402);
			}
			GUI.Button(cultureGuiRes.rects[3],string.Empty,CommonStyle.addButtonGrayStyle2);
		}
		else {
			// Culture is full but another requirement fails: nothing can be done here, so both
			// buttons are gray.
			if(enoughCulte) {
				GUI.Button(cultureGuiRes.rects[45],"升阶",CommonStyle.buttonGrayStyle2);
				GUI.Button(cultureGuiRes.rects[3],string.Empty,CommonStyle.addButtonGrayStyle2);
				return;
			}
			// The add button opens the number pad (event 404) capped at iMaxCulteValue; feeding
			// (event 401) is allowed only while the chosen amount is above 0.
			if(PlayerManager.player.iLingLi > 0) {
				if(GUI.Button(cultureGuiRes.rects[3],string.Empty,CommonStyle.addButtonStyle2)) {
					GUIEvent(404);	
				}								
				if(iCulteValue > 0){
					if(GUI.Button(cultureGuiRes.rects[45],"培养",CommonStyle.buttonStyle2)) {
						GUIEvent(401);
					}
				}else{
					GUI.Button(cultureGuiRes.rects[45],"培养",CommonStyle.buttonGrayStyle2);
				}
				
				
			}else{
				GUI.Button(cultureGuiRes.rects[3],string.Empty,CommonStyle.addButtonGrayStyle2);
				if(GUI.Button(cultureGuiRes.rects[45],"获取灵力",CommonStyle.buttonStyle2)) {
					GUIEvent(403);	
				}
					
					
			}	
				
		}
	}
	
	
	/// <summary>
	/// Draws the skill frames, reset-cost rows and skill icons. Each category is filled only when
	/// its array has more than one element; otherwise the fallback loops at the end draw empty
	/// slots.
	/// </summary>
	private void DrawSkillTab(Pet pet) {
		GUI.DrawTexture(skillGuiRes.rects[3],skillGuiRes.images[121]);
		
		GUI.Label(skillGuiRes.rects[60],"主动技能",CommonText.str18middleStyles[2]);
		GUI.DrawTexture(skillGuiRes.rects[4],skillGuiRes.images[4]);
		GUI.DrawTexture(skillGuiRes.rects[5],skillGuiRes.images[4]);
		GUI.DrawTexture(skillGuiRes.rects[6],skillGuiRes.images[121]);
		
		GUI.Label(skillGuiRes.rects[7],"被动技能",CommonText.str18middleStyles[2]);
		GUI.DrawTexture(skillGuiRes.rects[8],skillGuiRes.images[4]);
		GUI.DrawTexture(skillGuiRes.rects[9],skillGuiRes.images[4]);
		
		GUI.DrawTexture(skillGuiRes.rects[55],skillGuiRes.images[121]);
		GUI.DrawTexture(skillGuiRes.rects[24],skillGuiRes.images[121]);
		
		GUI.DrawTexture(skillGuiRes.rects[65],skillGuiRes.images[121]);
		GUI.DrawTexture(skillGuiRes.rects[82],skillGuiRes.images[121]);
		GUI.DrawTexture(skillGuiRes.rects[78],skillGuiRes.images[121]);
		GUI.DrawTexture(skillGuiRes.rects[80],skillGuiRes.images[121]);
		
		
		GUI.Label(skillGuiRes.rects[66],"天生技能",CommonText.str14middleStyles[2]);		
		GUI.Label(skillGuiRes.rects[83],"通用技能",CommonText.str14middleStyles[2]);
		
		
		bool hasInBornSkill = false;
		bool hasPassSkill = false;
		bool hasUniversalSkill = false;
		if(pet != null) {
			// A negative item id for the reset item marks the inborn reset as unavailable, so the
			// button is gray and the count shows 0/0.
			if (pet.resetInbornSkillNeedGoods.iGoods<0)
			{
				GUI.Label(skillGuiRes.rects[62],"无法洗炼",CommonText.str14middleStyles[2]);
				GUI.Button(skillGuiRes.rects[45],"洗炼",CommonStyle.buttonGrayStyle2);
				GUI.Label(skillGuiRes.rects[56],"0/0",CommonText.str14middleStyles[pet.resetInbornSkillNeedGoods.iCountColor]);
			}else{
				GUI.Label(skillGuiRes.rects[62],pet.resetInbornSkillNeedGoods.strName,CommonText.str14middleStyles[2]);
				GUI.Label(skillGuiRes.rects[56],string.Format("{0}/{1}",pet.resetInbornSkillNeedGoods.iNeedCount,pet.resetInbornSkillNeedGoods.HaveCount),CommonText.str14middleStyles[pet.resetInbornSkillNeedGoods.iCountColor]);
				if(GUI.Button(skillGuiRes.rects[45],"洗炼",CommonStyle.buttonStyle2)) {
					// Records the cost of this button before raising the event, because events 302
					// and 303 read resetNeed rather than the pet.
					resetNeed = pet.resetInbornSkillNeedGoods;
					GUIEvent(302);			
				}	
			}
				
			if (pet.resetUniversalSkillNeedGoods.iGoods<0)
			{
				GUI.Label(skillGuiRes.rects[81],"无法洗炼",CommonText.str14middleStyles[2]);
				GUI.Button(skillGuiRes.rects[76],"洗炼",CommonStyle.buttonGrayStyle2);				
		
				GUI.Label(skillGuiRes.rects[79],"0/0",CommonText.str14middleStyles[pet.resetInbornSkillNeedGoods.iCountColor]);
			}else{
				GUI.Label(skillGuiRes.rects[81],pet.resetUniversalSkillNeedGoods.strName,CommonText.str14middleStyles[2]);
				GUI.Label(skillGuiRes.rects[79],string.Format("{0}/{1}",pet.resetUniversalSkillNeedGoods.iNeedCount,pet.resetUniversalSkillNeedGoods.HaveCount),CommonText.str14middleStyles[pet.resetUniversalSkillNeedGoods.iCountColor]);
				if(GUI.Button(skillGuiRes.rects[76],"洗炼",CommonStyle.buttonStyle2)) {
					resetNeed = pet.resetUniversalSkillNeedGoods;
					GUIEvent(303);			
				}
			}
				
			
			// Slots beyond the array, null entries and skills with id -1 get the empty-slot image.
			// A skill with id 0 or no icon shows only its name and cannot be clicked.
			if(pet.inBornSkill != null && pet.inBornSkill.Length > 1) {
				hasInBornSkill = true;
				for(int i=0;i<inBornSkillRect.Length;i++){
					GUI.DrawTexture(inBornSkillRect[i],skillGuiRes.images[11]);
					GUI.DrawTexture(inBornSkillNameBgRect[i],skillGuiRes.images[121]);
					if(pet.inBornSkill.Length <= i) {
						GUI.DrawTexture(inBornSkillRect[i],skillGuiRes.images[47]);
					}else if(pet.inBornSkill[i] == null || pet.inBornSkill[i].iSkillId == -1){
						GUI.DrawTexture(inBornSkillRect[i],skillGuiRes.images[47]);	
					}else{
						if(pet.inBornSkill[i].iSkillId != 0 &&  pet.inBornSkill[i].icon) {
							GUI.DrawTexture(inBornSkillRect[i],pet.inBornSkill[i].icon);
							// Clicking an icon stores its details into the shared skill fields,
							// then event 8 opens the description window from them.
							if(GUI.Button(inBornSkillRect[i],string.Empty,GUIStyle.none)){
								iSkillType = 0;
								skillDes = pet.inBornSkill[i].strDes;
								skillTex  = pet.inBornSkill[i].icon;
								skillName = pet.inBornSkill[i].strName;
								GUIEvent(8);	
							}
						}
						GUI.Label(inBornSkillNameRect[i],pet.inBornSkill[i].strName,CommonText.str18middleStyles[14]);
					}
				}
			}		
			
			// Passive skills fill four slots the same way, and iSkillType 1 marks them in the
			// description.
			if(pet.passivitySkill != null && pet.passivitySkill.Length > 1) {
				hasPassSkill = true;
				for(int i=0;i<passSkillRect.Length;i++){
					GUI.DrawTexture(passSkillRect[i],skillGuiRes.images[11]);
					GUI.DrawTexture(passSkillNameBgRect[i],skillGuiRes.images[121]);
					if(pet.passivitySkill.Length <= i) {
						GUI.DrawTexture(passSkillRect[i],skillGuiRes.images[47]);
					}else if(pet.passivitySkill[i] == null || pet.passivitySkill[i].iSkillId == -1){
						GUI.DrawTexture(passSkillRect[i],skillGuiRes.images[47]);	
					}else{
						if(pet.passivitySkill[i].iSkillId != 0 &&  pet.passivitySkill[i].icon) {
							GUI.DrawTexture(passSkillRect[i],pet.passivitySkill[i].icon);
							if(GUI.Button(passSkillRect[i],string.Empty,GUIStyle.none)){
								iSkillType = 1;
								skillDes = pet.passivitySkill[i].strDes;
								skillTex  = pet.passivitySkill[i].icon;
								skillName = pet.passivitySkill[i].strName;
								GUIEvent(8);	
							}
						}
						GUI.Label(passSkillNameRect[i],pet.passivitySkill[i].strName,CommonText.str18middleStyles[14]);
					}
				}
			}
			
			// Universal skills fill two slots; iSkillType stays 0, the same as for inborn skills.
			if(pet.universalSkill != null && pet.universalSkill.Length > 1) {
				hasUniversalSkill = true;
				for(int i=0;i<inBornSkillRect.Length;i++){
					GUI.DrawTexture(universalSkillRect[i],skillGuiRes.images[11]);
					GUI.DrawTexture(universalSkillNameBgRect[i],skillGuiRes.images[121]);
					if(pet.universalSkill.Length <= i) {
						GUI.DrawTexture(universalSkillRect[i],skillGuiRes.images[47]);
					}else if(pet.universalSkill[i] == null || pet.universalSkill[i].iSkillId == -1){
						GUI.DrawTexture(universalSkillRect[i],skillGuiRes.images[47]);	
					}else{
						if(pet.universalSkill[i].iSkillId != 0 &&  pet.universalSkill[i].icon) {
							GUI.DrawTexture(universalSkillRect[i],pet.universalSkill[i].icon);
							if(GUI.Button(universalSkillRect[i],string.Empty,GUIStyle.none)){
								iSkillType = 0;
								skillDes = pet.universalSkill[i].strDes;
								skillTex  = pet.universalSkill[i].icon;
								skillName = pet.universalSkill[i].strName;
								GUIEvent(8);	
							}
						}
						GUI.Label(universalSkillNameRect[i],pet.universalSkill[i].strName,CommonText.str18middleStyles[14]);
					}
				}
			}	
			
			if(GUI.Button(skillGuiRes.rects[69],"技能库",CommonStyle.buttonGreenStyle2)) {
				GUIEvent(304);
			}						
		}else{			
			GUI.Button(skillGuiRes.rects[45],"洗炼",CommonStyle.buttonGrayStyle2);
			GUI.Button(skillGuiRes.rects[76],"洗炼",CommonStyle.buttonGrayStyle2);	
			GUI.Button(skillGuiRes.rects[69],"技能库",CommonStyle.buttonGrayStyle2);
			
			GUI.Label(skillGuiRes.rects[81],"洗练石",CommonText.str14middleStyles[2]);				
			GUI.Label(skillGuiRes.rects[56],"1/0",CommonText.str14middleStyles[2]);
			
			GUI.Label(skillGuiRes.rects[62],"洗练石",CommonText.str14middleStyles[2]);	
			GUI.Label(skillGuiRes.rects[79],"1/0",CommonText.str14middleStyles[2]);			
		}
		
		//不管存不存在技能数据，总要初始化一个带底色的技能框
		if(!hasInBornSkill){
			for(int i=0;i<inBornSkillRect.Length;i++){			
				GUI.DrawTexture(inBornSkillRect[i],skillGuiRes.images[11]);
				GUI.DrawTexture(inBornSkillRect[i],skillGuiRes.images[47]);	
				GUI.DrawTexture(inBornSkillNameBgRect[i],skillGuiRes.images[121]);
			}
		}
		if(!hasPassSkill){
			for(int i=0;i<passSkillRect.Length;i++){
				GUI.DrawTexture(passSkillRect[i],skillGuiRes.images[11]);
				GUI.DrawTexture(passSkillRect[i],skillGuiRes.images[47]);
				GUI.DrawTexture(passSkillNameBgRect[i],skillGuiRes.images[121]);
			}
		}
		if(!hasUniversalSkill){
			for(int i=0;i<universalSkillRect.Length;i++){							
				GUI.DrawTexture(universalSkillRect[i],skillGuiRes.images[11]);
				GUI.DrawTexture(universalSkillRect[i],skillGuiRes.images[47]);	
				GUI.DrawTexture(universalSkillNameBgRect[i],skillGuiRes.images[121]);
			}
		}
	}
	
	/// <summary>
	/// Refreshes the selected pet from the shared list after a server update. The bound check
	/// guards against a shorter list and against an index of -1.
	/// </summary>
	public void ModifyCurrPetInfo(bool resetCulture=false) {
		// The Count check also covers an index left stale by a list that shrank since the
		// selection was made.
		if(PetManager.allPets != null && iSelectedPetIndex >= 0 && PetManager.allPets.Count > iSelectedPetIndex) {
			SetCurrPetInfo(PetManager.allPets[iSelectedPetIndex],iSelectedPetIndex);
		}
		if(resetCulture){
			iCulteValue=1;
		}
	}
	
	/// <summary>
	/// Write-only; it lets other code set the amount fed by the next culture request, which
	/// DrawCultureTab also shows.
	/// </summary>
	public int CultureValue
	{
		set{ this.iCulteValue=value;}		
	}
	/// <summary>
	/// Copies the pet's values into the cached fields and makes index the selection. The slider
	/// range is updated first, so it changes even when pet is null; pending potential is cleared,
	/// and the bars and culture limits are recomputed.
	/// </summary>
	public void SetCurrPetInfo(Pet pet,int index) {
		petSlide.MaxLength = attrGuiRes.rects[1].height * PetManager.allPets.Count;
		if(pet == null) return;
		
		this.strName = pet.strName;
		this.iSurProficiency = pet.iProficiency;
		
		this.iRealHpProficiency = pet.iBaseHP;
		this.iRealHpReProficiency = pet.iBaseHpRecovery;
		this.iRealAttackProficiency = pet.iBaseAttack;
		this.iRealDefenseProficiency = pet.iBaseDefense;
		this.iRealHitProficiency = pet.iBaseHit;
		this.iRealDodgeProficiency = pet.iBaseDodge;
		this.iRealCritProficiency = pet.iBaseCrit;
		this.iRealPofangProficiency = pet.iBasePoFang;
		
		this.iCurrHpProficiency = pet.iBaseHP;
		this.iCurrHpReProficiency = pet.iBaseHpRecovery;
		this.iCurrAttackProficiency = pet.iBaseAttack;
		this.iCurrDefenseProficiency = pet.iBaseDefense;
		this.iCurrHitProficiency = pet.iBaseHit;
		this.iCurrDodgeProficiency = pet.iBaseDodge;
		this.iCurrCritProficiency = pet.iBaseCrit;
		this.iCurrPofangProficiency = pet.iBasePoFang;
		this.iWakenWhenFree = pet.iFreeWakan;
		
		this.iAddHitProficiency = 0;
		this.iAddHpReProficiency = 0;
		this.iAddHpProficiency = 0;
		this.iAddDodgeProficiency = 0;
		this.iAddDefenseProficiency = 0;
		this.iAddAttackProficiency = 0;
		this.iAddCritProficiency = 0;
		this.iAddPofangProficiency = 0;
		
		this.iFighting = pet.iFighting;
		this.iQuality = pet.iQuality;
		this.iCurrExp = pet.iCurExpe;
		this.iUpExp = pet.iUpdateExpe;
		this.iSelectedGuid = pet.iRealId;
		this.isSelectedPetLocked = pet.isLocked;
		this.iSelectedPetQuality = pet.iQuality;
		
		// Bar width is the full width times the ratio. For example, with width 200 and 30 of 120
		// experience, the bar is 50 wide. Both widths are clamped to the full width below.
		expRect.width = attrGuiRes.rects[57].width * ((float)pet.iCurExpe / (float)pet.iUpdateExpe);
		cultRect.width = cultureGuiRes.rects[57].width * ((float)pet.iCulture / (float)pet.iUpOrderCult);
		// The most culture that can still be fed, capped at the player's balance. For example,
		// with 500 needed, 320 held and 100 iLingLi, the cap is 100.
		this.iMaxCulteValue = pet.iUpOrderCult - pet.iCulture;
		if(this.iMaxCulteValue > PlayerManager.player.iLingLi){
			this.iMaxCulteValue = PlayerManager.player.iLingLi;
		}
		
		expRect.width = Mathf.Clamp(expRect.width,0,attrGuiRes.rects[57].width);
		cultRect.width = Mathf.Clamp(cultRect.width,0,cultureGuiRes.rects[57].width);
		modelView.SetModel(pet.modelShow);
		this.iSelectedPetIndex = index;
		this.enoughCulte = (pet.iCulture >= pet.iUpOrderCult);
		// Upgrade needs full culture, a pet level at least iUpOrderLevel and gold at least
		// iUpOrderGold; a required item, when set, is also checked against the pack.
		this.canUpdateOrder = enoughCulte && !(pet.iLevel < pet.iUpOrderLevel);
		this.canUpdateOrder = this.canUpdateOrder && !(PlayerManager.player.iGold < pet.iUpOrderGold);
		if(pet.upOrderGoods != null){		
			int haveGoods = Control.packageManager.GetPropsNumByID(pet.upOrderGoods.iGoods,1);
			this.hadUpOrderGoods = haveGoods>=pet.upOrderGoods.iNeedCount;
			this.canUpdateOrder = this.canUpdateOrder && this.hadUpOrderGoods;
		}
		
		// The loyalty warning set in Init is shown once, the first time the pet is selected, and
		// the flag is then cleared.
		if(pet.needToShowLoyaltyTips){
			SetShowTips(true);
			pet.needToShowLoyaltyTips = false;
		}else{
			SetShowTips(false);
		}
	}
	
	private void DrawActionTab() {
	}
	
	/// <summary>
	/// Replaces the displayed model only when the model belongs to the selected index; models for
	/// other entries are ignored.
	/// </summary>
	public void SetModel(int index,GameObject model) {
		if(index == iSelectedPetIndex) {
			this.modelView.SetModel(model);
		}
	}
	
	/// <summary>
	/// When the argument matches the selected pet's id, the selection moves to the first list
	/// entry, or is cleared when the list is empty so that pet actions are skipped.
	/// </summary>
	public void ReleasePet(int index) {
		if(this.iSelectedGuid == index) {
			if(PetManager.allPets != null && PetManager.allPets.Count > 0) {
				this.SetCurrPetInfo(PetManager.allPets[0],0);
			}else{
				this.iSelectedPetIndex = -1;
				this.iSelectedGuid = 0;
				this.modelView.SetModel(null);
			}			
		}		
	}
	
	public GuiData GetGUIData() {
		return this.guiData;
	}
	
	/// <summary>
	/// Runs the action for a numeric event code. A set filterEvent blocks other codes, and an
	/// unfocused window records the code but does nothing. Codes above 100 are refused outside a
	/// scene; pet actions need iSelectedGuid above 0.
	/// </summary>
	public void GUIEvent(int eventType) {
		
		// This check runs before the filter, so a rest click turns the guide off even when the
		// event is then filtered out.
		if(Control.guideManager.GetState() && eventType == 4){
			 Control.guideManager.Disable();			
		}
		
		if(guiData.filterEvent != -1 && guiData.filterEvent != eventType) {
			return;
		}
		Control.guiManager.currentGUIStatusType = eventType;
		if (guiData.isFocus == false) return;
		
		if(PlayerManager.isInScene == false && eventType>100) {
			Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"在副本中无法进行该操作!"));	
			return;
		}
				
		switch(eventType) {
		case 0:
			Control.guiManager.CloseGUI();
			break;
		// Deploy (state 1) is refused while any pet is summoned.
		case 1:
			if(iSelectedGuid>0){
				if(PetManager.currRealAttr!=null){
					Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"请先收回被召唤的宠物!"));
				}else{
					PlayerManager.petManager.HandleSetState(true,this.iSelectedGuid,1,null);				
				}				
			}				
			break;
		// Release is refused for a locked pet or for the currently summoned pet. Otherwise a
		// confirmation shows the pet's quality, name and the amount gained.
		case 2:
			if(iSelectedGuid>0){
				if(isSelectedPetLocked){
					Control.guiManager.OpenGUI(new ShowInfoGUI(false,"该宠物已经上锁,请先进行解锁操作!","提醒"));
				}else {
					if(PetManager.currRealAttr!=null && PetManager.currRealAttr.iTemplateId == iSelectedGuid){
						Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"该宠物已被召唤,请先收回!"));
					}else{
						PetActionQuestion paq = new PetActionQuestion(iSelectedGuid,PetAction.ERelease,true);
						string strInfo = string.Format("放生将永远失去<color=red>{0}星{1}</color>并获得<color=yellow>灵力X{2}</color> ,是否继续?",iSelectedPetQuality,strName,iWakenWhenFree);
						Control.guiManager.OpenGUI(new QuestionGUI(strInfo,paq));
					}
				}				
			}				
			break;			
		// Opens the number pad for the culture amount, with iMaxCulteValue as the limit passed to
		// the input object.
		case 404:
			NumberPadGUI npg = new NumberPadGUI(new InputPetCultureNum(iMaxCulteValue,1),"请输入灵力值:");
			Control.guiManager.OpenGUI(npg);
			break;
		case 3:
			Control.guiManager.OpenGUI(PickUpSettingGUI.Instance());			
			break;
		// Rest (state 0) is refused when the selected pet is the summoned one.
		case 4:						
			if(iSelectedGuid>0){			
				if(PetManager.currRealAttr!=null && PetManager.currRealAttr.iTemplateId == iSelectedGuid){
					Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"该宠物已被召唤,请先收回!"));
				}else{
					PlayerManager.petManager.HandleSetState(true,this.iSelectedGuid,0,null);
				}
			}				
			break;
		case 5:
			if(iSelectedGuid>0){
				PlayerManager.petManager.HandleChangeName(true,iSelectedGuid,strName,null);
			}	
			break;
		// When a loyalty item is configured, an owned count at least the needed count leads to a
		// confirmation, and a lower count offers a trip to the pet NPC. With no item configured,
		// the request is sent directly.
		case 6:
			if(iSelectedGuid>0){
				
				if(PetManager.imprLoyaltyGoods!=null){
					int haveGoods = Control.packageManager.GetPropsNumByID(PetManager.imprLoyaltyGoods.iGoods,1);
					if(haveGoods >= PetManager.imprLoyaltyGoods.iNeedCount){
						PetActionQuestion paq = new PetActionQuestion(iSelectedGuid,PetAction.EImprLoyaltyGoods,(haveGoods>=PetManager.imprLoyaltyGoods.iNeedCount));
						string strInfo = string.Format("提高忠诚度将消耗 {0}X{1}(当前拥有X{2}),是否继续?",PetManager.imprLoyaltyGoods.strName,PetManager.imprLoyaltyGoods.iNeedCount,haveGoods);
						Control.guiManager.OpenGUI(new QuestionGUI(strInfo,paq));
					}else{
						PetActionQuestion paq = new PetActionQuestion(iNpcID,PetAction.EGotoNpc,true);
						string strInfo = string.Format("提高忠诚度所需<color=yellow>{0}X{1}</color>数量不足(当前拥有<color=red>X{2}</color>),是否前往购买?",PetManager.imprLoyaltyGoods.strName,PetManager.imprLoyaltyGoods.iNeedCount,haveGoods);
						Control.guiManager.OpenGUI(new QuestionGUI(strInfo,paq));
					}	
				}else{
					PlayerManager.petManager.HandleImproveLoyalty(true,iSelectedGuid,null);
				}
			}	
			break;
		// Shares the selected pet into chat and opens the chat window.
		case 7:
			if(iSelectedGuid>0){
				Pet currPet = PetManager.allPets[iSelectedPetIndex];
				if(currPet!=null){					
					ChatSystemGUI.AddPetInfo(currPet.strName,(int)PlayerManager.player.id,currPet.iRealId,currPet.iQuality);
					ChatSystemGUI.ShowMainWindow = true;
				}
			}
			break;
		case 8:
			ShowDesGUI sdg = new ShowDesGUI(skillTex,skillName,iSkillType,skillDes);
			Control.guiManager.OpenGUI(sdg);
			break;
		// The prompt text depends on the current lock state, and the question requests the
		// opposite state for the snapshotted pet.
		case 9:
			string message=string.Format("上锁后,你的宠物将无法进行放生操作!\n确定要锁定<color=red>{0}星 {1}</color>",iLockPetQuality,strLockPetName);
			if(isClickPetLock){					
				message=string.Format("解锁后,可以对宠物进行放生操作!\n确定要解锁<color=red>{0}星 {1}</color>",iLockPetQuality,strLockPetName);
			}
			QuestionGUI qg = new QuestionGUI(message,new PetLockQuestion(this.iLockPetId,!this.isClickPetLock));
			Control.guiManager.OpenGUI(qg);
			break;	
		// Repeats the level check from the tab, then follows the same item flow as event 6 with
		// backZeroGoods.
		case 101:
			if(iSelectedGuid>0){
				if(PetManager.allPets[iSelectedPetIndex] == null 
					|| PetManager.allPets[iSelectedPetIndex].iLevel <= 1){
					Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"等级大于1的宠物才可以进行归原!"));
					return;
				}
				if(PetManager.backZeroGoods != null){
					int haveGoods = Control.packageManager.GetPropsNumByID(PetManager.backZeroGoods.iGoods,1);
					if(haveGoods >= PetManager.backZeroGoods.iNeedCount){
						PetActionQuestion paq = new PetActionQuestion(iSelectedGuid,PetAction.EBackZero,(haveGoods>=PetManager.backZeroGoods.iNeedCount));
						string strInfo = string.Format("归原将消耗{0}X{1}(当前拥有X{2}),是否继续?",PetManager.backZeroGoods.strName,PetManager.backZeroGoods.iNeedCount,haveGoods);
						Control.guiManager.OpenGUI(new QuestionGUI(strInfo,paq));
					}else{
						PetActionQuestion paq = new PetActionQuestion(iNpcID,PetAction.EGotoNpc,true);
						string strInfo = string.Format("归原所需<color=yellow>{0}X{1}</color>数量不足(当前拥有<color=red>X{2}</color>),是否前往购买?",PetManager.backZeroGoods.strName,PetManager.backZeroGoods.iNeedCount,haveGoods);
						Control.guiManager.OpenGUI(new QuestionGUI(strInfo,paq));
					}					
				}else{
					PlayerManager.petManager.HandleBackZero(true,iSelectedGuid,null);
				}				
			}	
			break;
		// Sends the pending per-stat amounts together with the remaining potential.
		case 102:
			if(iSelectedGuid>0){
				PlayerManager.petManager.HandleSaveAttribute(true,iSelectedGuid,iAddHpProficiency,iAddHpReProficiency,iAddAttackProficiency,
				iAddDefenseProficiency,iAddPofangProficiency,iAddHitProficiency,iAddDodgeProficiency,iAddCritProficiency,iSurProficiency,null);
			}	
			break;
		// Picks the stat's title for the prompt; the input object gets the stat and the current
		// unspent potential.
		case 103:
			string title = string.Empty;
			switch(this.currInputProficiencyType){
				case InputPetProficiency.InputType.EBaseHp:
					title = "基础生命";
					break;
				case InputPetProficiency.InputType.EBaseRecovery:
					title = "基础恢复";
					break;
				case InputPetProficiency.InputType.EBaseAttack:
					title = "基础攻击";
					break;
				case InputPetProficiency.InputType.EBaseDefense:
					title = "基础防御";
					break;
				case InputPetProficiency.InputType.EBaseHit:
					title = "基础命中";
					break;
				case InputPetProficiency.InputType.EBaseDodge:
					title = "基础闪避";
					break;
				case InputPetProficiency.InputType.EBaseCrit:
					title = "基础暴击";
					break;
				case InputPetProficiency.InputType.EBasePofang:
					title = "基础破防";
					break;				
			}
			
			NumberPadGUI np=new NumberPadGUI(new InputPetProficiency(this.currInputProficiencyType,iSurProficiency),string.Format("请输入添加到{0}的潜能值:",title));
			Control.guiManager.OpenGUI(np);
			break;
		// Opens the inheritance window, and setting toClose makes ShowWindow close this one on the
		// next frame.
		case 104:		
			toClose = true;
			Control.guiManager.OpenGUI(PetInheritGUI.Instance(iSelectedGuid));
			break;
		// Compares the owned count with the need: too few offers the NPC trip, and enough sends
		// the reset.
		case 201:
			if(iSelectedGuid>0) {
				int haveGoods = Control.packageManager.GetPropsNumByID(PetManager.resetAptitudeGoods.iGoods,1);					
				if(haveGoods < PetManager.resetAptitudeGoods.iNeedCount) {
					PetActionQuestion paq = new PetActionQuestion(iNpcID,PetAction.EGotoNpc,true);
					string strInfo = string.Format("洗练所需<color=yellow>{0}X{1}</color>数量不足(当前拥有<color=red>X{2}</color>),是否前往购买?",PetManager.resetAptitudeGoods.strName,PetManager.resetAptitudeGoods.iNeedCount,haveGoods);
					Control.guiManager.OpenGUI(new QuestionGUI(strInfo,paq));					
				}else{
					PlayerManager.petManager.HandleResetAptitude(true,iSelectedGuid,null);						
				}
			}	
			break;
		// The choice between buying and resetting depends only on the captured iCountColor: a
		// value of 9 leads to the purchase prompt. Type 1 is the inborn reset, and event 303 sends
		// type 2 for the universal reset.
		case 302:
			if(iSelectedGuid>0 && resetNeed != null) {					
				if(resetNeed.iCountColor == 9) {
					PetActionQuestion paq = new PetActionQuestion(iNpcID,PetAction.EGotoNpc,true);
					string strInfo = string.Format("洗练天生技能所需<color=yellow>{0}X{1}</color>数量不足(当前拥有<color=red>X{2}</color>),是否前往购买?",resetNeed.strName,resetNeed.iNeedCount,resetNeed.HaveCount);			
					Control.guiManager.OpenGUI(new QuestionGUI(strInfo,paq));					
				}else{					
					PlayerManager.petManager.HandleResetSkill(true,iSelectedGuid,1,null);
				}
			}	
			break;
		case 303:
			if(iSelectedGuid>0 && resetNeed != null) {
					
				if(resetNeed.iCountColor == 9) {
					PetActionQuestion paq = new PetActionQuestion(iNpcID,PetAction.EGotoNpc,true);
					string strInfo = string.Format("洗练通用技能所需<color=yellow>{0}X{1}</color>数量不足(当前拥有<color=red>X{2}</color>),是否前往购买?",resetNeed.strName,resetNeed.iNeedCount,resetNeed.HaveCount);			
					Control.guiManager.OpenGUI(new QuestionGUI(strInfo,paq));					
				}else{
					PlayerManager.petManager.HandleResetSkill(true,iSelectedGuid,2,null);
				}
			}	
			break;
		case 304:		
			toClose = true;
			Control.guiManager.OpenGUI(PetSkillDataGUI.Instance(0));
			break;
		case 401:
			if(iSelectedGuid>0) {
				PlayerManager.petManager.HandleFeed(true,iSelectedGuid,iCulteValue,null);
			}
			break;
		case 402:
			if(iSelectedGuid>0) {
				PlayerManager.petManager.HandleGrowUp(true,iSelectedGuid,null);
			}			
			break;
		case 403:	
			Control.guiManager.OpenGUI(new ShowInfoGUI(false,"可通过副本或者放生宠物获得灵力","温馨提示"));
			break;	
			
		// Closes this window and starts tracking the pet NPC, but only if one was found in Init.
		case 501:
			if(iNpcID>0){
				Control.guiManager.CloseGUI(guiData.id);
				Control.npcManager.TrackNPC(iNpcID);
			}
			break;
		}
	}
	
	/// <summary>
	/// Sets the focus flag that ShowWindow, GUIEvent and Action all check.
	/// </summary>
	public void SetFoucs(bool ok) {
		guiData.isFocus = ok;
	}
	
	/// <summary>
	/// Per-frame update while focused: advances the model view and the slider, and animates and
	/// times out the warning.
	/// </summary>
	public void Action() {
		if (guiData == null || !guiData.isFocus) return;
		if(this.modelView != null) {
			this.modelView.Update();
		}
		if(showTipInfo){
			// The tint alpha moves with a sine wave between 0.6 and 1.4. For example, sin = -1
			// gives 0.6 and sin = 1 gives 1.4.
			effectMaterials.SetColor("_TintColor",new Color(1f,1f,1f,0.6f+(Mathf.Sin(Time.time*7)+1)*0.4f));
			fTipsDuration-=Time.deltaTime;
			if(fTipsDuration<0){
				SetShowTips(false);
			}
		}
		petSlide.Update();
	}
	
	
	public int CurrentClickButton()
	{ return -1;}
	
	public void DrawHintBox(Rect targetposition, bool showme, HintType type) {
	}
	
	/// <summary>
	/// Sets the pending points for one stat to num. The shown value becomes base plus num, and the
	/// remaining potential changes by the difference from the previous shown value. Each call
	/// replaces the earlier entry rather than adding to it.
	/// </summary>
	public void SetPetProficiency(InputPetProficiency.InputType type,int num){
		int old=0;
		switch(type){
		case InputPetProficiency.InputType.EBaseHp:
			old = this.iCurrHpProficiency;
			this.iCurrHpProficiency = this.iRealHpProficiency + num;
			old -= this.iCurrHpProficiency;
			this.iAddHpProficiency = num;
			break;
		case InputPetProficiency.InputType.EBaseRecovery:
			old =  this.iCurrHpReProficiency;
			this.iCurrHpReProficiency = this.iRealHpReProficiency + num;
			old -= this.iCurrHpReProficiency;
			this.iAddHpReProficiency = num;
			break;
		case InputPetProficiency.InputType.EBaseAttack:
			old = this.iCurrAttackProficiency;
			this.iCurrAttackProficiency= this.iRealAttackProficiency + num;
			old -= this.iCurrAttackProficiency;
			this.iAddAttackProficiency = num;
			break;
		case InputPetProficiency.InputType.EBaseDefense:
			old = this.iCurrDefenseProficiency;
			this.iCurrDefenseProficiency = this.iRealDefenseProficiency + num;
			old -= this.iCurrDefenseProficiency;
			this.iAddDefenseProficiency = num;
			break;
		case InputPetProficiency.InputType.EBaseHit:
			old = this.iCurrHitProficiency;
			this.iCurrHitProficiency = this.iRealHitProficiency + num;
			old -= this.iCurrHitProficiency;
			this.iAddHitProficiency = num;
			break;
		case InputPetProficiency.InputType.EBaseDodge:
			old = this.iCurrDodgeProficiency;
			this.iCurrDodgeProficiency = this.iRealDodgeProficiency + num;		
			old -= this.iCurrDodgeProficiency;
			this.iAddDodgeProficiency = num;
			break;
		case InputPetProficiency.InputType.EBaseCrit:
			old = this.iCurrCritProficiency;
			this.iCurrCritProficiency = this.iRealCritProficiency + num;
			old -= this.iCurrCritProficiency;
			this.iAddCritProficiency = num;
			break;
		case InputPetProficiency.InputType.EBasePofang:
			old = this.iCurrPofangProficiency;
			this.iCurrPofangProficiency = this.iRealPofangProficiency + num;
			old -= this.iCurrPofangProficiency;
			this.iAddPofangProficiency = num;
			break;
		}
		// Worked example: with base 50, shown 50 and 20 unspent, entering 10 gives old = 50 - 60 =
		// -10, leaving 10 unspent. Entering 4 next gives old = 60 - 54 = 6, leaving 16 unspent
		// with 4 pending.
		this.iSurProficiency += old;
		
	}
}
