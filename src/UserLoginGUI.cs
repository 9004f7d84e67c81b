/*
 * Runs the account login screen. The user types an account and a masked password, toggles a
 * remember flag, and picks login, register, quick entry or settings. Each button in ShowMainWindow
 * calls GUIEvent with a code from 0 to 4. Before acting, GUIEvent checks focus and input state,
 * closes any tip box and plays a click sound. Login sends the account and an encrypted password to
 * the message handler and keeps the plain values in PlayerManager. Action uses PlayerManager's
 * stored values to log in automatically once a quick registration reports success.
 */
using System;
using UnityEngine;
/// <summary>
/// 用户登录界面
/// </summary>
public class UserLoginGUI : IGUI 
{
    private GUIResource guiRes;
    private GuiData gdata;

    private GUIStyle setBtnStyle;
    private GUIStyle str18middleStyle;
    // 用户名
    private string username = string.Empty;
    // 密码
    private string password = string.Empty;
    // 记住密码标记
    private bool isRememberPWD;
    /// <summary>
    /// When true, Init fills the fields and the remember flag from saved Config values; the
    /// parameterless constructor sets it to true.
    /// </summary>
    private bool isReadConfig;

    public UserLoginGUI()
    {
        isReadConfig = true;
    }

    public UserLoginGUI(bool isReadConfig)
    {
        this.isReadConfig = isReadConfig;
    }

    /// <summary>
    /// 开启
    /// </summary>
    public void Open() 
    {
        gdata.isShow = true;
	}	
	
    /// <summary>
    /// 关闭
    /// </summary>
	public void Close() 
    {
		Free();
	}


    /// <summary>
    /// 初始化
    /// </summary>
    public void Init() 
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_UserLoginGUI;

		guiRes = new GUIResource("UserLoginGUI", true, -1, -1);
		// The origin from the resource is overwritten a few lines below, so the window always ends
		// up centred on the screen.
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width  = guiRes.width;
		gdata.height = guiRes.height;
		gdata.x = (Screen.width  - gdata.width ) / 2;
		gdata.y = (Screen.height - gdata.height) / 2;

        if (isReadConfig)
        {
            username = Config.GetUsernameString();
            password = Config.GetPasswordString();
            isRememberPWD = Config.GetRememberPwdFlag();
        }

        setBtnStyle = new GUIStyle();
        setBtnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_shezhi_up", typeof(Texture2D));
        setBtnStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_shezhi_down", typeof(Texture2D));

        str18middleStyle = new GUIStyle();
        str18middleStyle.font = CommonFont.commonFont;
        str18middleStyle.fontSize = CommonFont.normalSize;
        str18middleStyle.normal.textColor = new Color(50 / 255.0f, 12 / 255.0f, 0.0f);
        str18middleStyle.alignment = TextAnchor.MiddleCenter;
        str18middleStyle.wordWrap = true;
	}

    private void Free() 
    {
		username = null;
		password = null;
        gdata = null;
	}

    public void Action() 
    {
        // Both flags are cleared before Login is sent, so the automatic login fires once per
        // successful quick registration.
        if (gdata != null && gdata.isFocus && MessageEvents.isQuickRegister && MessageEvents.isRegisterSuccess) 
        {
            MessageEvents.isQuickRegister = false;
            MessageEvents.isRegisterSuccess = false;
            Control.messageHandler.Login(PlayerManager.strLoginAccount,Utils.SimpleEncrypt( PlayerManager.strLoginPwd));
        }
    }

    /// <summary>
    /// 绘制
    /// </summary>
	public void Draw() 
    {	
        if (gdata != null && gdata.isShow && guiRes != null) 
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowMainWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
		}
	}

    private void ShowMainWindow(int windowID) 
    {
        GUI.Label(guiRes.rects[3], "账号", str18middleStyle);
        GUI.DrawTexture(guiRes.rects[21], guiRes.images[21]);
        if(gdata == null)
            return;
        if (gdata.isFocus) 
        {
            // Input is capped at 12 characters. An unfocused window draws no input field, only the
            // placeholder when the text is empty.
            username = GUI.TextArea(guiRes.rects[16], username, 12, CommonText.str18leftStyles[0]);
        }
        // Placeholder text drawn over the empty field; it disappears as soon as one character is
        // typed.
        if (username.Length == 0)
        {
            GUI.Label(guiRes.rects[16], "点击输入账号.", CommonText.str18leftStyles[12]);
        }

        GUI.Label(guiRes.rects[4], "密码", str18middleStyle);
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[21]);
        if (gdata == null)
            return;
        if (gdata.isFocus) 
        {
            password = Utils.GUIPasswordField(guiRes.rects[18], password, '*', 12, CommonText.str18leftStyles[0]);
        }
        if(password.Length == 0)
        {
            GUI.Label(guiRes.rects[18], "点击输入密码.", CommonText.str18leftStyles[12]);
        }        

        // The checkbox shows image 6 while remembering and image 1 otherwise. The invisible button
        // over rects[19] toggles it through event 0.
        if (isRememberPWD) 
        {
            GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
        } 
        else 
        {
            GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        }
        GUI.Label(guiRes.rects[8], "记住密码", str18middleStyle);
        if (GUI.Button(guiRes.rects[19], string.Empty, string.Empty))
        {
            GUIEvent(0);
        }
        
        if (GUI.Button(guiRes.rects[11], "注册", CommonStyle.buttonStyle2)) 
        {
            GUIEvent(1);
            // Returning right after a button dispatches an event skips the rest of this frame's
            // drawing, since the event may replace this screen.
            return;
		}       
        // 登录
        if (GUI.Button(guiRes.rects[53], "登录", CommonStyle.buttonGreenStyle2))
        {
            GUIEvent(2);
            return;
		}
        //快速进入
        if (GUI.Button(guiRes.rects[9], "快速进入", CommonStyle.buttonStyle2 )) 
        {
            GUIEvent(3);
            return;
		}
        // 设置
        if (GUI.Button(guiRes.rects[7], string.Empty, setBtnStyle)) 
        {
            GUIEvent(4);
            return;
		}
        // When another window holds focus and the manager requests a mask, the whole screen is
        // dimmed.
        if (gdata != null && !gdata.isFocus && Control.guiManager.maskFlag) 
        {
            FadeInOut.DrawAlpha(new Rect(0f, 0f, Screen.width, Screen.height), -1f);
		}
	}

    public void DrawHintBox(Rect targetposition, bool showme, HintType type) 
    {
    }

    /// <summary>
    /// 获取界面数据
    /// </summary>
    /// <returns></returns>
    public GuiData GetGUIData() 
    {
        return gdata;
    }

    public int CurrentClickButton()
    {
        return 0;
    }

    public void GUIEvent(int eventType)
    {
        // Set before the focus check, so ignored clicks still update the status type.
        Control.guiManager.currentGUIStatusType = eventType;

        //没有开启,或者没有获得焦点
        if (!gdata.isFocus || !Control.inputManager.GetState()) 
        {
            return;
        }

        Control.sceneManager.GetCamera();
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        Control.audioManager.PlayUISound("ui/sg_yx_dianji");
        if (eventType == 0) 
        {
            //记住密码
	        if(isRememberPWD)
            {
                isRememberPWD = false;
	        }
            else
            {
                isRememberPWD = true;
	        }
		}
        //注册帐号
        else if (eventType == 1)
        {
            // This screen hides itself, and all GUIs are closed, before the registration screen
            // opens.
            gdata.isShow = false;
            Control.guiManager.CloseAllGUI();
            UserRegisterGUI registerGUI = new UserRegisterGUI();
            Control.guiManager.OpenGUI(registerGUI);
		}
        //用户登录
        else if (eventType == 2) 
        {
	        // The account is checked first, so with both fields empty only the account prompt
	        // appears.
	        if (username == string.Empty) 
            {
                TipsInfoGUI tips = new TipsInfoGUI(1,2,"请输入您的账号！", false);
                Control.guiManager.OpenGUI(tips);
		} 
            else if (password == string.Empty) 
            {
                TipsInfoGUI tips = new TipsInfoGUI(1, 2, "请输入您的密码！", false);
                Control.guiManager.OpenGUI(tips);
            }
            else 
            {
                // The password is sent through Utils.SimpleEncrypt, while the plain text is kept
                // in PlayerManager for the automatic login in Action.
                Control.messageHandler.Login(username, Utils.SimpleEncrypt(password));

                PlayerManager.strLoginAccount = username;
                PlayerManager.strLoginPwd = password;

                //保存用户名和密码
                Config.SetRememberPwdFlag(isRememberPWD);
	        }
		}
        //快速进入
        else if (eventType ==3)
        {
            QuickRegisterGUI quickGUI = new QuickRegisterGUI();
            Control.guiManager.OpenGUI(quickGUI);
        }
        //打开设置界面
        else if (eventType == 4)
        {
            OutSystemSetupGUI setupGUI = new OutSystemSetupGUI();
            Control.guiManager.OpenGUI(setupGUI);
		}
	}

    /// <summary>
    /// 设置界面焦点
    /// </summary>
    /// <param name="ok"></param>
    public void SetFoucs(bool ok) {
		gdata.isFocus = ok;
	}

	/// <summary>
	/// Lets other code prefill the fields; no length limit is applied, unlike the 12-character
	/// input fields.
	/// </summary>
	public void SetPassWord(string pwd)
    { 
         this.password = pwd;
	}

	public void SetUserName(string user) 
    {
		this.username = user;
	}


}
