/*
 * Shows a facility's upgrade requirements and a 3D preview of the upgraded model, and starts the
 * upgrade. Instance, InitAttribute and Init must run before Open: InitAttribute sets the facility
 * ids and the requirement data, and Init builds the window, the preview view and the slot
 * rectangles. ShowWindow draws the window each frame from that data and sends clicks to GUIEvent.
 * GUIEvent acts only when the window has focus and the input manager's state allows it. Free
 * releases the preview and the icons and clears the singleton, so the next Instance call returns a
 * new object that needs the same setup again.
 */
using System;
using UnityEngine;

public class FacilityLevelUpGUI : IGUI
{
	private const int EVENT_CLOSE = 0;

	private const int EVENT_LEVELUP = 1;

	private const int EVENT_CLICK_ITEM = 2;

	private ModelView modelView;

	private GuiData guiData;

	private GUIResource guiRes;

	/// <summary>
	/// Lazily created by Instance and set back to null by Free.
	/// </summary>
	private static FacilityLevelUpGUI facilityLevelUpGUI;

	private FacilityNeed need;

	private Rect[] upPropIconRect;

	private Rect[] upPropNumberRect;

	private int iGuid;

	private int iTemplate;

	private string strNewModel;

	private GameObject newModel;

	private bool isWarehouseTrigger;

	private int iSelectedPropsId;

	private FacilityLevelUpGUI()
	{
	}

	public static FacilityLevelUpGUI Instance()
	{
		if (facilityLevelUpGUI == null)
		{
			facilityLevelUpGUI = new FacilityLevelUpGUI();
		}
		return facilityLevelUpGUI;
	}

	/// <summary>
	/// Returns the singleton so a caller can chain Init or Open. The temporary Facility of type
	/// ELevelUp carries only the model name into the homeland manager's born queue. The requirement
	/// is kept as the value returned by FacilityNeed.Clone, not nd itself, and ComputeNeed and
	/// LoadIcon(false) then fill it through ref. Free calls LoadIcon with true on the same object.
	/// </summary>
	public FacilityLevelUpGUI InitAttribute(int guid, int template, string model, FacilityNeed nd, bool trigger = false)
	{
		iGuid = guid;
		iTemplate = template;
		isWarehouseTrigger = trigger;

		Facility tmpFacility = new Facility ();
		tmpFacility.strModel = model;
		tmpFacility.strName = "levelup";
		tmpFacility.iType = EFacilityType.ELevelUp;

		Control.homelandManager.SetFacilityBornQueue(tmpFacility, false);

		need = FacilityNeed.Clone (nd);
		FacilityNeed.ComputeNeed (ref need);
		FacilityNeed.LoadIcon (ref need, false);
		return facilityLevelUpGUI;
	}

	public void Init ()
	{
		guiRes = new GUIResource ("FacilityLevelUpGUI", true, -1, -1);
		guiData = new GuiData ();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_FacilityLevelUpGUI;
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;
		guiData.isSingleUI = true;

		// The preview rectangle is shifted by the window origin before it goes to ModelView.
		// ShowWindow later draws the render target at the unshifted rect 48.
		Rect tmpRect = guiRes.rects [48];
		tmpRect.x += guiData.x;
		tmpRect.y += guiData.y;
		modelView = new ModelView (tmpRect, null, 12.0f, ViewMode.RenderBufferMode, 0.7f);
		modelView.SetModelHeight (-3.0f);

		// There are only three prop slots. ShowWindow stops at index 3, so a fourth or later
		// required prop is never drawn.
		upPropIconRect = new Rect[3];
		upPropNumberRect = new Rect[3];
		upPropIconRect [0] = guiRes.rects [61];
		upPropIconRect [1] = guiRes.rects [64];
		upPropIconRect [2] = guiRes.rects [67];
		upPropNumberRect [0] = guiRes.rects [63];
		upPropNumberRect [1] = guiRes.rects [66];
		upPropNumberRect [2] = guiRes.rects [69];
	}

	/// <summary>
	/// Destroys the model handed in through SetModel, if there is one. It also releases the need
	/// icons loaded in InitAttribute and clears the singleton.
	/// </summary>
	public void Free ()
	{
		modelView.Free ();
		if (newModel != null) {
			UnityEngine.Object.DestroyImmediate (newModel);
		}

		FacilityNeed.LoadIcon (ref need, true);

		facilityLevelUpGUI = null;
	}

	public void Open ()
	{
		guiData.isShow = true;
	}

	/// <summary>
	/// Free runs before the warehouse check. The warehouse window is re-enabled only when this
	/// window was opened with trigger true and the GUI with id 1902 is still open.
	/// </summary>
	public void Close ()
	{
		guiData.isShow = false;
		Free ();

		if (isWarehouseTrigger && Control.guiManager.FindGUI (1902) != null) {
			FacilityWarehouseGUI.Instance().SetEnable(true);
		}
	}

	public void Draw ()
	{
		if (guiData != null && guiData.isShow) {
			// The window is pushed to the front every frame while it is shown.
			GUI.Window (guiData.id, new Rect (guiData.x, guiData.y, guiData.width, guiData.height), ShowWindow, string.Empty, GUIStyle.none);
			GUI.BringWindowToFront (guiData.id);
		}
	}

	private void ShowWindow (int iWindowID)
	{
		GUI.DrawTexture (guiRes.rects [24], guiRes.images [24]);
		GUI.DrawTexture (guiRes.rects [129], guiRes.images [129]);
		GUI.DrawTexture (guiRes.rects [14], guiRes.images [14]);
		GUI.Label (guiRes.rects [130], "升级需求", CommonText.str18middleStyles [14]);

		GUI.DrawTexture (guiRes.rects [131], guiRes.images [131]);
		GUI.DrawTexture (guiRes.rects [132], guiRes.images [131]);

		GUI.DrawTexture (guiRes.rects [133], guiRes.images [14]);

		GUI.DrawTexture (guiRes.rects [3], guiRes.images [3]);
		GUI.DrawTexture (guiRes.rects [4], guiRes.images [4]);
		GUI.DrawTexture (guiRes.rects [8], guiRes.images [8]);
		GUI.DrawTexture (guiRes.rects [39], guiRes.images [39]);
		GUI.DrawTexture (guiRes.rects [40], guiRes.images [40]);
		GUI.DrawTexture (guiRes.rects [41], guiRes.images [14]);
		GUI.DrawTexture (guiRes.rects [45], guiRes.images [45]);
		GUI.DrawTexture (guiRes.rects [46], guiRes.images [46]);

		GUI.DrawTexture (guiRes.rects [43], guiRes.images [129]);
		GUI.DrawTexture (guiRes.rects [44], guiRes.images [44]);

		GUI.DrawTexture (guiRes.rects [56], guiRes.images [129]);
		GUI.DrawTexture (guiRes.rects [57], guiRes.images [57]);
		GUI.DrawTexture (guiRes.rects [61], guiRes.images [61]);
		GUI.DrawTexture (guiRes.rects [64], guiRes.images [61]);
		GUI.DrawTexture (guiRes.rects [67], guiRes.images [61]);
		GUI.Label (guiRes.rects [70], "道具：", CommonText.str18leftStyles [14]);
        
		// With no requirement data, both costs show 0 and a gray button is drawn whose click
		// result is ignored, so the upgrade cannot start.
		if (need == null) {
			GUI.Label (guiRes.rects [55], "0", CommonText.str18rightStyles [2]);
			GUI.Label (guiRes.rects [60], "0", CommonText.str18rightStyles [2]);
			GUI.Button (guiRes.rects [75], "升级", CommonStyle.buttonGrayStyle2);
		} else {
			if (!need.IsGoldenIngot) {
				GUI.DrawTexture (guiRes.rects [1], guiRes.images [1]);
			}

			// Each cost picks its text style by the colour index stored in the requirement.
			GUI.Label (guiRes.rects [55], "" + need.iMoney, CommonText.str18rightStyles [need.iMoneyColor]);
			GUI.Label (guiRes.rects [60], "" + need.Ingot, CommonText.str18rightStyles [need.iIngotColor]);

			if (need.props != null) {
				for (int i = 0; i < need.props.Length; i++) {
					if (i >= 3) break;
					// A null entry leaves its slot empty. The slots after it keep their own index
					// positions.
					if (need.props [i] == null) continue;

					if (need.props [i].icon != null) {
						GUI.DrawTexture (upPropIconRect [i], need.props [i].icon);
					}
					GUI.Label (upPropNumberRect [i], string.Empty + need.props [i].iNeedCount, CommonText.str14rightStyles [need.props [i].iColor]);

					// 点击道具弹出框
					if (GUI.Button (upPropIconRect [i], string.Empty, GUIStyle.none)) {
						iSelectedPropsId = need.props [i].iProp;
						GUIEvent (EVENT_CLICK_ITEM);
					}
				}
			}

			// The live upgrade button is drawn only when the requirement is satisfied. Otherwise
			// it is a gray button whose click does nothing.
			if (need.isSatisfy) {

				if (GUI.Button (guiRes.rects [75], "升级", CommonStyle.buttonStyle2)) {
					GUIEvent (EVENT_LEVELUP);					
				}
			} else {
				GUI.Button (guiRes.rects [75], "升级", CommonStyle.buttonGrayStyle2);
			}
		}
		modelView.Show ();
		if (modelView.RenderTarget) {
			GUI.DrawTexture (guiRes.rects [48], modelView.RenderTarget);
		}
		GUI.DrawTexture (guiRes.rects [42], guiRes.images [42]);
		GUI.Label (guiRes.rects [47], "下级效果", CommonText.str18middleStyles [0]);

		if (GUI.Button (guiRes.rects [29], string.Empty, CommonStyle.closeButtonStyle2)) {
			GUIEvent (EVENT_CLOSE);
		}
	}

	private void DrawActionTab ()
	{

	}

	public GuiData GetGUIData ()
	{
		return guiData;
	}

	public void GUIEvent (int eventType)
	{
		// The status type is recorded even when the event is then ignored because of focus or
		// input state.
		Control.guiManager.currentGUIStatusType = eventType;
		if (!guiData.isFocus || !Control.inputManager.GetState ()) {
			return;
		}

		switch (eventType) {
		case EVENT_CLOSE:
			Control.guiManager.CloseGUI (guiData.id);
			break;
		case EVENT_LEVELUP:
			// Golden-ingot upgrades first open a confirmation question that carries the guid and
			// template. Other upgrades go straight to the homeland manager.
			if (need != null && need.IsGoldenIngot) {
				object[] con = new object[] { iGuid, iTemplate };
				ConsumeIngotInHomelandQuestion question = new ConsumeIngotInHomelandQuestion (EIngotConsInHomeland.EUpFacility, con);
				QuestionGUI gui = new QuestionGUI (string.Format("确认消耗<color=yellow>金元宝X{0}</color>升级该设施?", need.Ingot), question);
				Control.guiManager.OpenGUI (gui);
			} else {
				Control.homelandManager.HandleLevelUpFacility (true, iGuid, iTemplate);
			}
			break;
		case EVENT_CLICK_ITEM:

			// A zero or negative id opens nothing.
			if (iSelectedPropsId > 0)
				Control.guiManager.OpenGUI(new PropsInfoGUI(iSelectedPropsId));

			break;
		}
	}

	public void SetFoucs (bool ok)
	{
		guiData.isFocus = ok;
	}

	/// <summary>
	/// The preview model is updated only while the window has focus.
	/// </summary>
	public void Action ()
	{
		if (guiData == null || !guiData.isFocus) {
			return;
		}

		if (modelView != null) {
			modelView.Update ();
		}
	}

	public int CurrentClickButton ()
	{
		return -1;
	}

	public void DrawHintBox (Rect targetposition, bool showme, HintType type)
	{
	}

	/// <summary>
	/// Keeping the reference lets Free destroy this model when the window closes.
	/// </summary>
	public void SetModel (GameObject model)
	{
		newModel = model;
		modelView.SetModel (model);
	}
}
