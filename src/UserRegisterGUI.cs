/*
 * Runs the account registration screen. While the window is shown and focused, Action re-validates
 * the account, password and confirmation through Utils every frame. ShowMainWindow uses those
 * results to draw a tick or a cross and a hint beside each field. The confirm button sends a
 * register request through GUIEvent only when all three checks passed, storing the account and
 * plain password in PlayerManager first. The close button returns to a fresh login screen, and the
 * line under the fields opens the service terms.
 */
using System;
using UnityEngine;

public class UserRegisterGUI : IGUI 
{
	private GUIResource guiRes;
    private GuiData gdata;

    // 账号
	private string username = string.Empty;
    // 密码
	private string firstpassword = string.Empty;
	private string secondpassword = string.Empty;
	
	/// <summary>
	/// Hint texts shown beside a field whose check failed.
	/// </summary>
	private string usernameTips = "账号只允许6-12位英文和数字.不区分大小写.";
	private string firstPWDTips = "密码只允许6-12位英文和数字.不区分大小写.";
	private string secondPWDTips = "再次输入密码要和密码一致.";

	/// <summary>
	/// Validation results set in Action and read by GUIEvent, so a click is judged on the state
	/// from the last update.
	/// </summary>
	private bool isUsernameTrue = false;
	private bool isFirstPWDTrue = false;
	private bool isSecondPWDTrue = false;
    
    public UserRegisterGUI() 
    {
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
	public void Init() {
	    gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_UserRegisterGUI;

        guiRes = new GUIResource("UserRegisterGUI");
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width  = guiRes.width;
		gdata.height = guiRes.height;
	}
	
    /// <summary>
    /// 释放
    /// </summary>
	private void Free() {
        // Fields become null here. Draw stops once gdata is null, so ShowMainWindow does not read
        // them afterwards.
        gdata = null;
        
        if (guiRes != null) {
            guiRes.Free();
            guiRes = null;
        }
		username = null;
		firstpassword = null;
		secondpassword = null;
		usernameTips= null;
		firstPWDTips= null;
		secondPWDTips= null;
	}

    /// <summary>
    /// 每帧处理
    /// </summary>
	public void Action() 
    {
        //没有关闭,并拥有焦点
		if(gdata != null && gdata.isShow && gdata.isFocus) 
        {
            // Checks run only while the window is shown and focused, so results freeze while
            // another window is on top.
            isUsernameTrue = Utils.CheckUserName(username);
            isFirstPWDTrue = Utils.CheckPassword(firstpassword);          
            isSecondPWDTrue = Utils.CheckSecondPassword(firstpassword, secondpassword);
        }
	}
	
	/// <summary>
	/// 绘制
	/// </summary>
	public void Draw() 
    {	
        if (gdata != null && gdata.isShow) 
		{
            // The position is recomputed from the screen and resource sizes every frame, so the
            // window stays centred; gdata.x and gdata.y from Init do not place it.
            GUI.Window(gdata.id, new Rect((Screen.width - guiRes.width)/2, (Screen.height - guiRes.height)/2, guiRes.width, guiRes.height), ShowMainWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    private void ShowMainWindow(int windowID) {
        //背景
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        //水印
        GUI.DrawTexture(guiRes.rects[27], guiRes.images[27]);
        GUI.DrawTexture(guiRes.rects[28], guiRes.images[28]);
        GUI.DrawTexture(guiRes.rects[29], guiRes.images[29]);
        GUI.DrawTexture(guiRes.rects[30], guiRes.images[30]);

        //火龙珠
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.Label(guiRes.rects[17], "账号注册", CommonText.str22middleStyles[0]);

        GUI.Label(guiRes.rects[3], "账号", CommonText.str18middleStyles[2]);
        GUI.DrawTexture(guiRes.rects[21], guiRes.images[21]);
        if (gdata != null && gdata.isFocus) 
        {
            username = GUI.TextArea(guiRes.rects[16], username, 12, CommonText.str18leftStyles[0]);
		}
		// Each field has three states: an empty field shows a prompt, a passing check shows
		// images[13], and a failing check shows images[8] with the tip.
		if (username.Length == 0)
        {			
            GUI.Label(guiRes.rects[16], "请输入6-12位英文和数字.", CommonText.str18leftStyles[12]);
		} 
        else if (isUsernameTrue) //正确
        {
			GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);
		}
        else //错误
        {
			GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
            GUI.Label(guiRes.rects[24], usernameTips, CommonText.str18leftStyles[9]);
		}

        GUI.Label(guiRes.rects[4], "密码", CommonText.str18middleStyles[2]);
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[21]);
        if (gdata != null && gdata.isFocus) 
        {
            firstpassword = Utils.GUIPasswordField(guiRes.rects[18],firstpassword, '*', 12, CommonText.str18leftStyles[0]);            
        }
        if (firstpassword.Length == 0)
        {
            GUI.Label(guiRes.rects[18], "请输入6-12位英文和数字.", CommonText.str18leftStyles[12]);
        } 
        else if (isFirstPWDTrue) 
        {
            // The password rows reuse the account row's tick and cross images at their own
            // positions.
            GUI.DrawTexture(guiRes.rects[11], guiRes.images[13]);
        } 
        else 
        {
            GUI.DrawTexture(guiRes.rects[10], guiRes.images[8]);
            GUI.Label(guiRes.rects[25], firstPWDTips, CommonText.str18leftStyles[9]);
        }

        GUI.Label(guiRes.rects[2], "确认密码", CommonText.str18middleStyles[2]);
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[21]);
        if (gdata != null && gdata.isFocus) {
            secondpassword = Utils.GUIPasswordField(guiRes.rects[19], secondpassword, '*', 12, CommonText.str18leftStyles[0]);
		}

        if (secondpassword.Length == 0)
        {
		    GUI.Label(guiRes.rects[19], "请再次输入密码.", CommonText.str18leftStyles[12]);
		} 
        else if (isSecondPWDTrue) 
        {
			GUI.DrawTexture(guiRes.rects[14], guiRes.images[13]);
		} 
        else 
        {
			GUI.DrawTexture(guiRes.rects[12], guiRes.images[8]);
            GUI.Label(guiRes.rects[26], secondPWDTips, CommonText.str18leftStyles[9]);
        }
        
        GUI.Label(guiRes.rects[20], "注册即同意《星河服务条款》。", CommonText.str18leftStyles[8]);
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);
        // A transparent button over the drawn image makes the terms line clickable.
        if (GUI.Button(guiRes.rects[22], string.Empty, CommonStyle.rectEmptyButtonStyle)) 
        {
            GUIEvent(3);
        }
        
        
        if (GUI.Button(guiRes.rects[9], "确定注册", CommonStyle.buttonStyle2)) 
        {
			GUIEvent(2);
		}
        
        if (GUI.Button(guiRes.rects[15], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(1);
		}
	}

    public void DrawHintBox(Rect targetposition, bool showme, HintType type) 
    {
	}

    /// <summary>
    /// 获取界面数据
    /// </summary>
    /// <returns></returns>
    public GuiData GetGUIData() {
		return gdata;
	}

    public int CurrentClickButton()
    {
        return 0;
    }

    /// <summary>
	/// 根据事件类型做出相应的处理
	/// </summary>
	/// <param name="eventType"></param>
    public void GUIEvent(int eventType) {
        // Set before the focus check, so ignored clicks still update the status type.
        Control.guiManager.currentGUIStatusType = eventType;

        //没有开启,或者没有获得焦点
        if (!gdata.isFocus) 
        {
            return;
        }

        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        Control.audioManager.PlayUISound("ui/sg_yx_dianji");

        if (eventType == 1) 
        {
            // Closing returns to a new login screen; its parameterless constructor makes it read
            // saved Config values.
            Control.guiManager.CloseAllGUI();
            UserLoginGUI loginGUI = new UserLoginGUI();
		    Control.guiManager.OpenGUI(loginGUI);
		} 
        //注册帐号
        else if (eventType == 2) 
        {
			// All three flags must be true; otherwise a tip box reports that the form is wrong and
			// nothing is sent.
			if (isUsernameTrue && isFirstPWDTrue && isSecondPWDTrue) 
            {
                PlayerManager.strLoginAccount = username;
                PlayerManager.strLoginPwd = firstpassword;

                // Only the encrypted password goes to the message handler; the plain one stays in
                // PlayerManager.
                Control.messageHandler.Register(username, Utils.SimpleEncrypt(firstpassword));
            }
            else 
            {
                TipsInfoGUI tips = new TipsInfoGUI(1, 2, "信息填写不正确！", false);
                Control.guiManager.OpenGUI(tips);
		    }
		}
        //打开服务条款页面
        else if (eventType == 3)
        {
            QuabeVelServiceGUI EZGUI = new QuabeVelServiceGUI();
            Control.guiManager.OpenGUI(EZGUI);
        }
    }

    /// <summary>
    /// 设置界面焦点
    /// </summary>
    /// <param name="ok"></param>
	public void SetFoucs(bool ok) {
		gdata.isFocus = ok;
	}	

	public string GetUsername(){return this.username;}
	
	/// <summary>
	/// Resets the fields to empty strings rather than null, so the Length checks in ShowMainWindow
	/// keep working.
	/// </summary>
	public void ClearEditContent()
	{
		this.username = string.Empty;
		this.firstpassword = string.Empty;
		this.secondpassword = string.Empty;
	}
}
