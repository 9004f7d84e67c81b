/*
 * Runs a fete panel: accepting the task, starting the escort, finishing it at once for a cost, and
 * viewing the altar. The constructor asks Control.feteManager to initialize and fetch activity
 * info unless the static flags show this was already done. Each frame Action turns the timer's
 * remaining seconds into hours, minutes and seconds, and Window shows them. FeteManager.has_jie
 * decides which buttons are live and which are drawn with the gray style. Presses are sent to
 * GUIEvent by number.
 */
using UnityEngine;

public class FeteReceiveGUI : IGUI {
	private GuiData gdata;
	private GUIResource guiRes;
	
	private int hour;
	private int min;
	private int sec;
	
	private GUIStyle btnStyle;
	private GUIStyle btnGrayStyle;
	
	private int currentclientbtnIndex = -1;
	
	/// <summary>
	/// Each request is made only while its static FeteManager flag is false, so opening the panel
	/// again does not repeat it.
	/// </summary>
	public FeteReceiveGUI() {
		if(!FeteManager.isInit){
			Control.feteManager.Init(true,null);
		}
		if(!FeteManager.isGetActiviteInfo){
			Control.feteManager.GetActiviteInfo(true,null);
		}
	}

	public void Open() {
		gdata.isShow = true;
	}
	
	public void Init() {
		gdata = new GuiData();
		gdata.id = GUIDef.GUI_FeteReceiveGUI;
		
		guiRes = new GUIResource("FeteReceiveGUI");
		gdata.x = (int) guiRes.ox;
		gdata.y = (int) guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		
		
		//设置样式表.
		btnStyle = new GUIStyle();
		btnStyle.normal.textColor = Color.white;
		btnStyle.alignment = TextAnchor.MiddleCenter;
		btnStyle.font = CommonFont.commonFont;
		btnStyle.fontSize = CommonFont.bigSize;
		
		btnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D));
		btnStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D));
		
		//设置样式表
		btnGrayStyle = new GUIStyle();
		
		btnGrayStyle.normal.textColor = Color.gray;
		btnGrayStyle.alignment = TextAnchor.MiddleCenter;
		btnGrayStyle.font = CommonFont.commonFont;
		btnGrayStyle.fontSize = CommonFont.bigSize;
		btnGrayStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_gray", typeof(Texture2D));
		
	}
	
	/// <summary>
	/// Dereferences btnStyle and btnGrayStyle, so it expects Init to have run.
	/// </summary>
	public void Close() {
		gdata = null;
		if(guiRes != null){
			guiRes.Free();
			guiRes = null;
		}
		Resources.UnloadAsset(btnStyle.normal.background);
		Resources.UnloadAsset(btnStyle.active.background);
		btnStyle = null;
		
		Resources.UnloadAsset(btnGrayStyle.normal.background);
		btnGrayStyle = null;
	}
	
	public void Action() {
		if(Control.feteManager.faTimer != null){
			// Converts the remaining seconds; for example, 3725 gives hour 1, min 2, sec 5. When
			// faTimer is null, the fields keep their last values.
			hour = Control.feteManager.faTimer.GetSurplusTime() / 3600;
			min = (Control.feteManager.faTimer.GetSurplusTime() / 60) % 60;
			sec = Control.feteManager.faTimer.GetSurplusTime() % 60;			
		}
	}
	
	public void Draw() {
		if(gdata != null && gdata.isShow){
			GUI.Window(gdata.id, new Rect(gdata.x,gdata.y,gdata.width,gdata.height), Window, string.Empty, GUIStyle.none);
		}
	}
	
	private void Window(int windowID) {
		//背景图
		GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
		
		//第一个头像
		GUI.DrawTexture(guiRes.rects[46], guiRes.images[31]);
		//右侧描述
		GUI.DrawTexture(guiRes.rects[47], guiRes.images[47]);
		//右侧时间描述
		GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);
		//立即完成 描述区域
		GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);
		
		//左侧描述
		GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);
		//左侧进度条
		GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);
		
		GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
		GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
		GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);
		
		//左侧描述
		GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
		GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
		GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
		GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
		GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
		GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
		GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
		GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
		
		//进度时间的显示
		if(FeteManager.isGetActiviteInfo){
			// Pads each part to two digits, so the example above shows 01:02:05.
			GUI.Label(guiRes.rects[22], string.Format("{0:00}", hour) + ":" + string.Format("{0:00}", min) + ":" + string.Format("{0:00}", sec), CommonText.str22middleStyles[(int)WordColor.Green]);	
		}else{
			GUI.Label(guiRes.rects[22], "活动未开始", CommonText.str22middleStyles[(int)WordColor.Red]);	
		}
		
		
		if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2)) {
			GUIEvent(1);
			return;
		}

		// The accept button is live only when has_jie is 0. Otherwise the gray copy is drawn and
		// its click result is ignored.
		if(FeteManager.has_jie == 0){
			if (GUI.Button(guiRes.rects[1], "接取圣香", btnStyle)) {
				GUIEvent(2);
			}
		}else{
			GUI.Button(guiRes.rects[1], "接取圣香", btnGrayStyle);
		}
		
		// The start and instant-finish buttons are live only when has_jie is 1.
		if (FeteManager.has_jie == 1) {
			if (GUI.Button(guiRes.rects[2], "开始护送", btnStyle)) {
				GUIEvent(3);
				return;
			}
		}else{
			GUI.Button(guiRes.rects[2], "开始护送", btnGrayStyle);
		}
		
		if (FeteManager.has_jie == 1) {
			if (GUI.Button(guiRes.rects[4], "立即完成护送", btnStyle)) {
				GUIEvent(4);
			}
		}else{
			GUI.Button(guiRes.rects[4], "立即完成护送", btnGrayStyle);
		}
		
		
		
		if (GUI.Button(guiRes.rects[6], "查看圣坛", btnStyle)) {
			GUIEvent(5);
			return;
		}
		
		GUI.Label(guiRes.rects[8], "花费                元宝", CommonText.str18middleStyles[(int)WordColor.Yellow2]);
		GUI.Label(guiRes.rects[11], FeteManager.wanchengXuqiuYuanbao.ToString(), CommonText.str18middleStyles[(int)WordColor.White0]);

		GUI.Label(guiRes.rects[18], "今日祭祀次数：", CommonText.str18rightStyles[(int)WordColor.Yellow2]);
		GUI.DrawTexture(guiRes.rects[23], guiRes.images[23]);
		// Shows the used count (total minus remaining) followed by the total in lime rich text;
		// for example, total 5 with 3 remaining gives 2/5.
		GUI.Label(guiRes.rects[19], (FeteManager.jie_zong_cishu - FeteManager.jie_shengyu_cishu).ToString() + "<color=lime>/"+ FeteManager.jie_zong_cishu +"</color>", CommonText.str18middleStyles[(int)WordColor.White0]);

		GUI.Label(guiRes.rects[21], "我的虔诚度：", CommonText.str18rightStyles[(int)WordColor.Yellow2]);
		GUI.DrawTexture(guiRes.rects[12], guiRes.images[23]);
		GUI.Label(guiRes.rects[24], PlayerManager.player.iQianCheng.ToString(), CommonText.str18middleStyles[(int)WordColor.White0]);
		
		
		Graphics.DrawFlyString();			
	}
	
	/// <summary>
	/// Always returns -1, because nothing assigns the field.
	/// </summary>
	public int CurrentClickButton() {
		return currentclientbtnIndex;
	}
	
	public void DrawHintBox(Rect targetposition, bool showme, HintType type) {
	}
	
	public GuiData GetGUIData() {
		return gdata;
	}
	
	/// <summary>
	/// The status type is recorded before the focus check, so an unfocused panel still updates it
	/// but ignores the press.
	/// </summary>
	public void GUIEvent(int eventType) {
		
		Control.guiManager.currentGUIStatusType = eventType;
		
		if (!gdata.isFocus) {
			return;
		}
		
		switch (eventType) {
		case 1: // 点右上角的叉叉关闭面板
			Control.guiManager.CloseGUI();
			break;
			
		case 2: // 接圣香
			Control.feteManager.JieTask(true,null);
			break;
		case 3://护送圣香
			FeteManager.TrackFeteNPC(1);
			Control.guiManager.CloseGUI();
			break;
		// Opens a confirmation window that uses SpeedFinishFeteQuestion and leaves this panel
		// open.
		case 4:
			Control.guiManager.OpenGUI(new QuestionGUI(string.Format("立即完成需要花费<color=lime>{0}</color>银元宝！如不足，扣除等值金元宝。", FeteManager.wanchengXuqiuYuanbao), new SpeedFinishFeteQuestion()));			
			break;
		case 5://查看圣坛-打开大祭祀的面板
			// Closes this panel first and then opens the altar panel with arguments 1 and 0.
			Control.guiManager.CloseGUI();
			Control.guiManager.OpenGUI(new FeteSubmitGUI(1,0));//1为大祭祀界面
			break;
		default:
			break;
		}
	}
	
	public void SetFoucs(bool ok) {
		gdata.isFocus = ok;
	}
	
	/// <summary>
	/// Queues a reward string to fly relative to this window; the DrawFlyString call at the end of
	/// Window draws it.
	/// </summary>
	public void FlyGetRewardString(string strInfo) {
		Graphics.AddStringReadyToFly(strInfo,gdata,new Rect(0,0,0,0),2,0,CommonText.str18middleStyles[10]);
	}
}
