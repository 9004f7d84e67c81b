/// <summary>
/// Builds and releases the shared IMGUI GUIStyle objects used to draw buttons, tabs, frames and a
/// slider bar, each kept in a public static field. Every loader takes one flag. True creates a new
/// style from textures in the UI3 resources folder, colors from CommonText.textColors and the font
/// from CommonFont; false sets the field back to null. Load passes one flag to every loader, and
/// runs the Tencent loader only on the QQ channel, so one Load(true) fills the set and one
/// Load(false) clears it. CommonText and CommonFont must be ready before Load(true), because their
/// values are read at that moment.
/// </summary>
public class CommonStyle {
	/// <summary>
	/// Like every field here, this is null before its loader runs with true and again after it runs
	/// with false.
	/// </summary>
	public static UnityEngine.GUIStyle buttonStyle2;

	public static UnityEngine.GUIStyle buttonGrayStyle2;

	public static UnityEngine.GUIStyle buttonGreenStyle2;

	public static UnityEngine.GUIStyle downButtonStyle2;

	public static UnityEngine.GUIStyle closeButtonStyle2;

	public static UnityEngine.GUIStyle selectionGridStyle2;

	public static UnityEngine.GUIStyle leftPageButtonStyle2;

	public static UnityEngine.GUIStyle rightPageButtonStyle2;

	/// <summary>
	/// Has no normal background, so it draws only its text until it is pressed or switched on, when
	/// the selection frame texture appears.
	/// </summary>
	public static UnityEngine.GUIStyle rectEmptyButtonStyle;

	/// <summary>
	/// Gets a background only in the pressed state.
	/// </summary>
	public static UnityEngine.GUIStyle circleEmptyButtonStyle;

	public static UnityEngine.GUIStyle returnButtonStyle2;

	public static UnityEngine.GUIStyle leaveButtonStyle2;

	public static UnityEngine.GUIStyle addButtonStyle2;

	public static UnityEngine.GUIStyle addButtonGrayStyle2;

	public static UnityEngine.GUIStyle reduceButtonStyle2;

	public static UnityEngine.GUIStyle reduceButtonGrayStyle2;

	public static UnityEngine.GUIStyle skillButtonStyle2;

	/// <summary>
	/// This field and weixinButtonStyle are only set when Config.CHANNEL_PAY equals
	/// Config.CHANNEL_QQ at the moment Load runs. Otherwise they stay null.
	/// </summary>
	public static UnityEngine.GUIStyle QQButtonStyle;

	public static UnityEngine.GUIStyle weixinButtonStyle;

	/// <summary>
	/// Uses the same texture as the pressed state of rectEmptyButtonStyle, but puts it in the
	/// normal state, so the frame shows at all times.
	/// </summary>
	public static UnityEngine.GUIStyle rectSelectFrameStyle2;

	public static UnityEngine.GUIStyle sliderBarStyle2;

	/// <summary>
	/// Every loader builds a fresh GUIStyle on each true call, so repeated calls reload the
	/// textures and drop the previous style object instead of updating it.
	/// </summary>
	public static void LoadButtonStyle2(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.buttonStyle2 = new UnityEngine.GUIStyle();
			// The normal state is idle and the active state is pressed. Both use text color index
			// 0, so a press changes only the background.
			CommonStyle.buttonStyle2.normal.textColor = CommonText.textColors[0];
			// Resources.Load returns null for a path it cannot find, and the as cast turns a wrong
			// asset type into null. Either way this state is left with no background and no
			// exception.
			CommonStyle.buttonStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_button_up", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.buttonStyle2.active.textColor = CommonText.textColors[0];
			CommonStyle.buttonStyle2.active.background = (UnityEngine.Resources.Load("UI3/sys1_button_down", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.buttonStyle2.alignment = UnityEngine.TextAnchor.MiddleCenter;
			// The font reference and size are copied now, so a later reassignment in CommonFont
			// takes effect only after the next Load(true).
			CommonStyle.buttonStyle2.font = CommonFont.commonFont;
			CommonStyle.buttonStyle2.fontSize = CommonFont.normalSize;
		}
		else
		{
			CommonStyle.buttonStyle2 = null;
		}
	}

	public static void LoadDownButtonStyle2(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.downButtonStyle2 = new UnityEngine.GUIStyle();
			CommonStyle.downButtonStyle2.normal.textColor = CommonText.textColors[0];
			// Same layout as buttonStyle2; only the two textures differ.
			CommonStyle.downButtonStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_xiadian_up", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.downButtonStyle2.active.textColor = CommonText.textColors[0];
			CommonStyle.downButtonStyle2.active.background = (UnityEngine.Resources.Load("UI3/sys1_xiadian_down", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.downButtonStyle2.alignment = UnityEngine.TextAnchor.MiddleCenter;
			CommonStyle.downButtonStyle2.font = CommonFont.commonFont;
			CommonStyle.downButtonStyle2.fontSize = CommonFont.normalSize;
		}
		else
		{
			CommonStyle.downButtonStyle2 = null;
		}
	}

	public static void LoadButtonGrayStyle2(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.buttonGrayStyle2 = new UnityEngine.GUIStyle();
			// Index 1 instead of 0 gives the disabled look its own text color in both states.
			CommonStyle.buttonGrayStyle2.normal.textColor = CommonText.textColors[1];
			CommonStyle.buttonGrayStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_button_disable", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.buttonGrayStyle2.active.textColor = CommonText.textColors[1];
			// The pressed state loads the same disabled texture, so clicking causes no visible
			// change.
			CommonStyle.buttonGrayStyle2.active.background = (UnityEngine.Resources.Load("UI3/sys1_button_disable", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.buttonGrayStyle2.alignment = UnityEngine.TextAnchor.MiddleCenter;
			CommonStyle.buttonGrayStyle2.font = CommonFont.commonFont;
			CommonStyle.buttonGrayStyle2.fontSize = CommonFont.normalSize;
		}
		else
		{
			CommonStyle.buttonGrayStyle2 = null;
		}
	}

	public static void LoadButtonGreenStyle2(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.buttonGreenStyle2 = new UnityEngine.GUIStyle();
			CommonStyle.buttonGreenStyle2.normal.textColor = CommonText.textColors[0];
			// Same layout as buttonStyle2, with its own up and down textures.
			CommonStyle.buttonGreenStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_button_lv_up", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.buttonGreenStyle2.active.textColor = CommonText.textColors[0];
			CommonStyle.buttonGreenStyle2.active.background = (UnityEngine.Resources.Load("UI3/sys1_button_lv_down", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.buttonGreenStyle2.alignment = UnityEngine.TextAnchor.MiddleCenter;
			CommonStyle.buttonGreenStyle2.font = CommonFont.commonFont;
			CommonStyle.buttonGreenStyle2.fontSize = CommonFont.normalSize;
		}
		else
		{
			CommonStyle.buttonGreenStyle2 = null;
		}
	}

	public static void LoadCloseButtonStyle2(bool isLoad)
	{
		if (isLoad)
		{
			// Image only: no text color, font or alignment is set, so any label drawn with it uses
			// GUIStyle defaults.
			CommonStyle.closeButtonStyle2 = new UnityEngine.GUIStyle();
			CommonStyle.closeButtonStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_guanbi_up", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.closeButtonStyle2.active.background = (UnityEngine.Resources.Load("UI3/sys1_guanbi_down", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		}
		else
		{
			CommonStyle.closeButtonStyle2 = null;
		}
	}

	public static void LoadSelectionGridStyle2(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.selectionGridStyle2 = new UnityEngine.GUIStyle();
			CommonStyle.selectionGridStyle2.normal.textColor = CommonText.textColors[0];
			CommonStyle.selectionGridStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_biaoqianye_up", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			// A selection grid draws its chosen cell with onNormal. The selected tab therefore
			// shows the down texture in color index 13, while the other tabs show the up texture
			// in color index 0.
			CommonStyle.selectionGridStyle2.onNormal.textColor = CommonText.textColors[13];
			CommonStyle.selectionGridStyle2.onNormal.background = (UnityEngine.Resources.Load("UI3/sys1_biaoqianye_down", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			// Pressing any tab shows the selected look straight away, before the selection
			// changes.
			CommonStyle.selectionGridStyle2.active.textColor = CommonText.textColors[13];
			CommonStyle.selectionGridStyle2.active.background = (UnityEngine.Resources.Load("UI3/sys1_biaoqianye_down", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.selectionGridStyle2.alignment = UnityEngine.TextAnchor.MiddleCenter;
			CommonStyle.selectionGridStyle2.font = CommonFont.commonFont;
			CommonStyle.selectionGridStyle2.fontSize = CommonFont.normalSize;
		}
		else
		{
			CommonStyle.selectionGridStyle2 = null;
		}
	}

	public static void LoadLeftPageButtonStyle2(bool isLoad)
	{
		if (isLoad)
		{
			// The page-turn buttons are image only, like the close button.
			CommonStyle.leftPageButtonStyle2 = new UnityEngine.GUIStyle();
			CommonStyle.leftPageButtonStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_zuofanye_up", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.leftPageButtonStyle2.active.background = (UnityEngine.Resources.Load("UI3/sys1_zuofanye_down", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		}
		else
		{
			CommonStyle.leftPageButtonStyle2 = null;
		}
	}

	public static void LoadRightPageButtonStyle2(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.rightPageButtonStyle2 = new UnityEngine.GUIStyle();
			CommonStyle.rightPageButtonStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_youfanye_up", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.rightPageButtonStyle2.active.background = (UnityEngine.Resources.Load("UI3/sys1_youfanye_down", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		}
		else
		{
			CommonStyle.rightPageButtonStyle2 = null;
		}
	}

	public static void LoadRectEmptyButtonStyle(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.rectEmptyButtonStyle = new UnityEngine.GUIStyle();
			// The 10-pixel border keeps each edge of the frame unstretched. For example, a
			// 64-pixel-wide texture drawn 100 wide keeps 10 pixels at each side and stretches the
			// middle 44 to 80.
			CommonStyle.rectEmptyButtonStyle.border = new UnityEngine.RectOffset(10, 10, 10, 10);
			// Text color index 10 serves both idle and pressed text.
			CommonStyle.rectEmptyButtonStyle.normal.textColor = CommonText.textColors[10];
			CommonStyle.rectEmptyButtonStyle.active.textColor = CommonText.textColors[10];
			UnityEngine.Texture2D background;
			// The texture is loaded once and shared by the pressed state and the on state.
			CommonStyle.rectEmptyButtonStyle.active.background = (background = (UnityEngine.Resources.Load("UI3/sys1_wupinkuang_xuanze", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D));
			CommonStyle.rectEmptyButtonStyle.onNormal.background = background;
			CommonStyle.rectEmptyButtonStyle.alignment = UnityEngine.TextAnchor.MiddleCenter;
			CommonStyle.rectEmptyButtonStyle.font = CommonFont.commonFont;
			CommonStyle.rectEmptyButtonStyle.fontSize = CommonFont.normalSize;
		}
		else
		{
			CommonStyle.rectEmptyButtonStyle = null;
		}
	}

	public static void LoadRectSelectFrameStyle(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.rectSelectFrameStyle2 = new UnityEngine.GUIStyle();
			CommonStyle.rectSelectFrameStyle2.border = new UnityEngine.RectOffset(10, 10, 10, 10);
			// Put in the normal state, so the frame is drawn whenever this style is used.
			CommonStyle.rectSelectFrameStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_wupinkuang_xuanze", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.rectSelectFrameStyle2.alignment = UnityEngine.TextAnchor.MiddleCenter;
			CommonStyle.rectSelectFrameStyle2.font = CommonFont.commonFont;
			CommonStyle.rectSelectFrameStyle2.fontSize = CommonFont.normalSize;
		}
		else
		{
			CommonStyle.rectSelectFrameStyle2 = null;
		}
	}

	public static void LoadSliderBarStyle(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.sliderBarStyle2 = new UnityEngine.GUIStyle();
			// Left and right are 0, so the whole width stretches. The top 4 pixels and bottom 5
			// pixels stay fixed as the bar grows taller.
			CommonStyle.sliderBarStyle2.border = new UnityEngine.RectOffset(0, 0, 4, 5);
			CommonStyle.sliderBarStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_gundongtiao", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		}
		else
		{
			CommonStyle.sliderBarStyle2 = null;
		}
	}

	public static void LoadCircleEmptyButtonStyle(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.circleEmptyButtonStyle = new UnityEngine.GUIStyle();
			// Only the pressed state has an image; the normal state draws no background.
			CommonStyle.circleEmptyButtonStyle.active.background = (UnityEngine.Resources.Load("UI3/sys1_tubiao_xuanze", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.circleEmptyButtonStyle.alignment = UnityEngine.TextAnchor.MiddleCenter;
			CommonStyle.circleEmptyButtonStyle.font = CommonFont.commonFont;
			CommonStyle.circleEmptyButtonStyle.fontSize = CommonFont.normalSize;
		}
		else
		{
			CommonStyle.circleEmptyButtonStyle = null;
		}
	}

	public static void LoadReturnButtonStyle2(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.returnButtonStyle2 = new UnityEngine.GUIStyle();
			// Image only, with separate up and down textures.
			CommonStyle.returnButtonStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_fanhui_up", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.returnButtonStyle2.active.background = (UnityEngine.Resources.Load("UI3/sys1_fanhui_down", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		}
		else
		{
			CommonStyle.returnButtonStyle2 = null;
		}
	}

	public static void LoadLeaveButtonStyle2(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.leaveButtonStyle2 = new UnityEngine.GUIStyle();
			// Image only; the pressed texture is the same name with a down suffix.
			CommonStyle.leaveButtonStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_fuben_likai", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.leaveButtonStyle2.active.background = (UnityEngine.Resources.Load("UI3/sys1_fuben_likai_down", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		}
		else
		{
			CommonStyle.leaveButtonStyle2 = null;
		}
	}

	public static void LoadAddButtonStyle2(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.addButtonStyle2 = new UnityEngine.GUIStyle();
			// Image only, like the page-turn buttons.
			CommonStyle.addButtonStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_+_up", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.addButtonStyle2.active.background = (UnityEngine.Resources.Load("UI3/sys1_+_down", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		}
		else
		{
			CommonStyle.addButtonStyle2 = null;
		}
	}

	public static void LoadAddButtonGrayStyle2(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.addButtonGrayStyle2 = new UnityEngine.GUIStyle();
			// Both states share the disabled texture, as in the gray reduce style, so a press does
			// not change the look.
			CommonStyle.addButtonGrayStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_+_dis", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.addButtonGrayStyle2.active.background = (UnityEngine.Resources.Load("UI3/sys1_+_dis", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		}
		else
		{
			CommonStyle.addButtonGrayStyle2 = null;
		}
	}

	public static void LoadReduceButtonStyle2(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.reduceButtonStyle2 = new UnityEngine.GUIStyle();
			CommonStyle.reduceButtonStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_-_up", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.reduceButtonStyle2.active.background = (UnityEngine.Resources.Load("UI3/sys1_-_down", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		}
		else
		{
			CommonStyle.reduceButtonStyle2 = null;
		}
	}

	public static void LoadReduceButtonGrayStyle2(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.reduceButtonGrayStyle2 = new UnityEngine.GUIStyle();
			CommonStyle.reduceButtonGrayStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_-_dis", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.reduceButtonGrayStyle2.active.background = (UnityEngine.Resources.Load("UI3/sys1_-_dis", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		}
		else
		{
			CommonStyle.reduceButtonGrayStyle2 = null;
		}
	}

	public static void LoadSkillButtonStyle2(bool isLoad)
	{
		if (isLoad)
		{
			CommonStyle.skillButtonStyle2 = new UnityEngine.GUIStyle();
			CommonStyle.skillButtonStyle2.normal.background = (UnityEngine.Resources.Load("UI3/sys1_zhujiemian_jineng_up", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.skillButtonStyle2.active.background = (UnityEngine.Resources.Load("UI3/sys1_zhujiemian_jineng_down", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		}
		else
		{
			CommonStyle.skillButtonStyle2 = null;
		}
	}

	public static void LoadTencentButtonStyle(bool isLoad)
	{
		if (isLoad)
		{
			// One call sets or clears both social button styles together.
			CommonStyle.QQButtonStyle = new UnityEngine.GUIStyle();
			CommonStyle.QQButtonStyle.normal.background = (UnityEngine.Resources.Load("UI3/QQ_up", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.QQButtonStyle.active.background = (UnityEngine.Resources.Load("UI3/QQ_down", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.weixinButtonStyle = new UnityEngine.GUIStyle();
			CommonStyle.weixinButtonStyle.normal.background = (UnityEngine.Resources.Load("UI3/weixin_up", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			CommonStyle.weixinButtonStyle.active.background = (UnityEngine.Resources.Load("UI3/weixin_down", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		}
		else
		{
			CommonStyle.QQButtonStyle = null;
			CommonStyle.weixinButtonStyle = null;
		}
	}

	/// <summary>
	/// Loads or releases the whole set with one flag.
	/// </summary>
	public static void Load(bool isLoad)
	{
		// The order does not matter, because no loader reads another loader's field.
		CommonStyle.LoadButtonStyle2(isLoad);
		CommonStyle.LoadButtonGrayStyle2(isLoad);
		CommonStyle.LoadButtonGreenStyle2(isLoad);
		CommonStyle.LoadCloseButtonStyle2(isLoad);
		CommonStyle.LoadSelectionGridStyle2(isLoad);
		CommonStyle.LoadDownButtonStyle2(isLoad);
		CommonStyle.LoadLeftPageButtonStyle2(isLoad);
		CommonStyle.LoadRightPageButtonStyle2(isLoad);
		CommonStyle.LoadRectEmptyButtonStyle(isLoad);
		CommonStyle.LoadRectSelectFrameStyle(isLoad);
		CommonStyle.LoadSliderBarStyle(isLoad);
		CommonStyle.LoadCircleEmptyButtonStyle(isLoad);
		CommonStyle.LoadReturnButtonStyle2(isLoad);
		CommonStyle.LoadLeaveButtonStyle2(isLoad);
		CommonStyle.LoadAddButtonStyle2(isLoad);
		CommonStyle.LoadAddButtonGrayStyle2(isLoad);
		CommonStyle.LoadReduceButtonStyle2(isLoad);
		CommonStyle.LoadReduceButtonGrayStyle2(isLoad);
		CommonStyle.LoadSkillButtonStyle2(isLoad);
		// The same check guards Load(false), so the Tencent styles are cleared only when the
		// channel matches at that call.
		if (Config.CHANNEL_PAY == Config.CHANNEL_QQ)
		{
			CommonStyle.LoadTencentButtonStyle(isLoad);
		}
	}
}
