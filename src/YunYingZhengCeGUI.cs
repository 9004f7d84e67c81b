/*
 * Shows the terms-of-use and privacy texts side by side, with buttons that open the full versions
 * outside the game. Init builds the layout, the two texts and a slider over the terms area. Action
 * reads the slider each frame into sliderY1, and Window uses that value to scroll the terms label.
 * When isforce is set, the user must press both agree buttons, which set left_btn and right_btn,
 * before CloseGUI closes the window and moves the game to the logo status. Otherwise only a close
 * button is shown.
 */
using UnityEngine;

public class YunYingZhengCeGUI : IGUI {

    GuiData gdata;
    GUIResource guiRes;
    SliderControl sliderControl1;
    
    float sliderY1;
    float sideHeight1;
    bool left_btn;
    bool right_btn;
    /// <summary>
    /// Set by the constructor. It switches Window between the two agree buttons and the close
    /// button, and decides whether CloseGUI also updates the game status and Config.
    /// </summary>
    public bool isforce;
    Rect rect_1;
    string shiyongxieyi;
    string shouquanshu;
    
    public YunYingZhengCeGUI(bool beforce) {
      isforce = beforce;
    }

    public void Init() {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_YunYingZhengCeGUI;
        guiRes = new GUIResource("YunYingZhengCeGUI", true, -1, -1);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        // The window position comes straight from the layout's ox and oy instead of being centred
        // on the screen.
        gdata.x = (int) guiRes.ox;
        gdata.y = (int) guiRes.oy;
        // Same size as rects[8] but placed at the origin, because the label is drawn inside groups
        // whose origin is already rects[8].
        rect_1 = new Rect(0,0,guiRes.rects[8].width,guiRes.rects[8].height);
        shiyongxieyi ="예시게임즈 모바일 서비스를 이용해 주셔서 대단히 감사합니다.\n\n"
                      +"이 약관은 예시게임즈에서 제공하는 예시 모바일서비스의 이용과 관련하여 "
				      +"사용자와 예시게임즈 간의 권리, 의무 및 필요한 제반 사항을 정하고 있습니다. "
				      +"즉, 이 약관은 이용자가 예시게임즈 모바일 서비스를 사용하기 위한 신청 과정과 "
				      +"이용자의 권리와 의무, 예시게임즈의 권리와 의무, 건전하고 즐겁게 예시게임즈 모바일 서"
				      +"비스를 이용하기 위하여 지켜야 할 규칙과 준수사항 및 이를 위반하는 경우에 따"
				      +"른 불가피한 제재 사항 및 기준 등을 정하고 있습니다. 따라서 예시게임즈 "
				      +"모바일 서비스 이용 전에 이 약관의 내용을 주의 깊게 읽어 주시기 바랍니다.\n\n"
				      +"예시게임즈는 항상 양질의 모바일 서비스를 제공하고 소비자의 권익을 보호하기 위"
				      +"하여 최선의 노력을 다하고 있으며, 안전하고 건전한 예시게임즈 모바일 서비스 이용을 "
				      +"위하여 이 약관의 내용을 잘 읽어 보시고 적극적이고 능동적인 협조를 부탁 드립니다.\n\n"
				      +"이 약관의 내용 및 예시게임즈 모바일 서비스의 이용과 관련해 궁금하신 점이 있으시면 언"
				      +"제라도 이 약관에 기재되어 있는 바에 따라 예시게임즈에 연락을 주시면 성실히 답변해 드리도"
				      +"록 하겠습니다.\n\n"
				      +"예시게임즈 모바일 서비스 이용을 통하여 항상 즐거움이 가득하시길 기원합니다.";
		  shouquanshu ="예시게임즈는 양질의 모바일 서비스를 제공하기 위하여 필요 최소한의 범위 내"
							+"에서 이용자의 개인정보를 포함한 일련의 정보를 수집, 이용함에 있어서 "
							+"관련 법령에 따라 개인 정보의 수집 및 이용에 관한 사항을 이용자에게 "
							+"알리고 동의를 구하고 있습니다.\n\n예시게임즈는 이용자의 소중한 개인정보를 "
							+"보호하기 위하여 항상 최선의 노력을 다하고 있으며, 이에 예시게임즈는 개인"
							+"정보와 관련된 법률, 규정, 기준 등을 철저히 준수하고 있습니다."
							+"\n\n예시게임즈는 관련 법령 등에서 정하는 바에 따라 이용자의 개인정보 수집을 위하여 필요한 사"
							+"항을 고지하거나 동의를 받고 있으며, 예시게임즈가 수집, 이용하는 개인"
							+"정보에 대한 관리 사항은 예시게임즈의 개인정보 취급방침에 상세히 기재"
							+"되어 있습니다. 예시게임즈의 개인정보 취급방침은 게임 내에서 언제든지 "
							+"확인이 가능합니다.\n\n"
							+"예시게임즈 모바일 서비스 이용을 통하여 항상 즐거움이 가득하시길 기원"
							+"합니다.";
						
        // The slider works in screen coordinates, so rects[8] is shifted by the window position;
        // Window removes that shift again when it draws the bar.
        sliderControl1 = new SliderControl(new Rect(guiRes.rects[8].x + gdata.x,guiRes.rects[8].y + gdata.y,guiRes.rects[8].width,guiRes.rects[8].height), Control.inputManager, 12f, SliderControl.SlidingDirection_UpDown);
        // This is the scroll range in pixels; with a font size of 14 it would be 420.
        sideHeight1 = CommonText.str14upperleftStyles[2].fontSize * 30;//共30行
    }

    public void Close() {
        Free();
    }

    private void Free() {
        if (guiRes != null) {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
        sliderControl1 = null;
    }

    public void Action() {
        // Depends on sliderControl1 from Init. The returned offset is only used by the next Window
        // call.
        sliderY1 = sliderControl1.SliderUpDown(sideHeight1, 0, false);
    }

    public void Draw() {
        if (gdata != null && gdata.isShow) {
            gdata.OnStatus();
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Window,string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    private void Window(int windowID) {

      GUI.DrawTexture(guiRes.rects[10],guiRes.images[10]);
      
      GUI.DrawTexture(guiRes.rects[3],guiRes.images[3]);
      GUI.DrawTexture(guiRes.rects[11],guiRes.images[11]);
      GUI.DrawTexture(guiRes.rects[12],guiRes.images[12]);
      GUI.DrawTexture(guiRes.rects[13],guiRes.images[13]);
      GUI.DrawTexture(guiRes.rects[18],guiRes.images[18]);
      GUI.DrawTexture(guiRes.rects[19],guiRes.images[19]);
      GUI.DrawTexture(guiRes.rects[20],guiRes.images[20]);
      GUI.DrawTexture(guiRes.rects[22],guiRes.images[22]);
      GUI.DrawTexture(guiRes.rects[23],guiRes.images[23]);
      
      GUI.DrawTexture(guiRes.rects[1],guiRes.images[3]);
      GUI.DrawTexture(guiRes.rects[46],guiRes.images[23]);
      
      GUI.Label(guiRes.rects[21],"게임 이용약관", CommonText.str22middleStyles[0]);
      GUI.Label(guiRes.rects[24],"개인정보 취급방침", CommonText.str22middleStyles[0]);
	  
	  // The outer group clips to the terms area. The inner group moves the content by sliderY1 and
	  // is taller by sideHeight1, so text below the visible area can scroll into view.
	  GUI.BeginGroup(guiRes.rects[8]); 
	  GUI.BeginGroup(new Rect(0,sliderY1,guiRes.rects[8].width,guiRes.rects[8].height+sideHeight1));
	  GUI.Label(rect_1,shiyongxieyi, CommonText.str14upperleftStyles[2]);
	  GUI.EndGroup();
	  GUI.EndGroup();
	  // The privacy text is a plain label with no scrolling.
	  GUI.Label(guiRes.rects[9],shouquanshu,CommonText.str14upperleftStyles[2]);
	  
	  
	  if (GUI.Button(guiRes.rects[4],"전문보기 ",CommonStyle.buttonStyle2)) {
		GUIEvent(1)	; return;
	  }
	  
	  
	  if (GUI.Button(guiRes.rects[6],"전문보기 ",CommonStyle.buttonStyle2)) {
		GUIEvent(3)	; return;
	  }
     // Once an agree flag is set, its button is drawn in gray and its click result is not read, so
     // each agreement counts only once.
     if (isforce) {
	if (!left_btn) {
	  if (GUI.Button(guiRes.rects[5],"동의",CommonStyle.buttonStyle2)) {
        GUIEvent(2)	; return;
      }
      }
      else if (left_btn) {
        GUI.Button(guiRes.rects[5],"동의",CommonStyle.buttonGrayStyle2);
      }
	
      if (!right_btn) {
	    if (GUI.Button(guiRes.rects[7],"동의",CommonStyle.buttonStyle2)) {
          GUIEvent(4)	; return;
        }
      }
      else if (right_btn) {
        GUI.Button(guiRes.rects[7],"동의",CommonStyle.buttonGrayStyle2);
      }
     }
     else if (!isforce) {
      if (GUI.Button(guiRes.rects[28], string.Empty, CommonStyle.closeButtonStyle2)) {
        GUIEvent(GuiEventID.CLOSE);  return;
      }
     }
	  if (sliderControl1.IsNeedDrawBar) {
        // The bar's screen rect is turned back into window-local coordinates by subtracting
        // gdata.x and gdata.y, then moved 6 pixels right.
        GUI.Label(new Rect(sliderControl1.SliderBarRect().x - gdata.x+6, sliderControl1.SliderBarRect().y - gdata.y, sliderControl1.SliderBarRect().width, sliderControl1.SliderBarRect().height), string.Empty, CommonStyle.sliderBarStyle2);
      }
    }

    public void Open() {
        gdata.isShow = true;
    }

    public int CurrentClickButton() {
        return 0;
    }

    public void GUIEvent(int eventType) {
      // The code is recorded before the focus and input check, so a click that is then ignored
      // still changes currentGUIStatusType.
      Control.guiManager.currentGUIStatusType = eventType;
      if (!gdata.isFocus || !Control.inputManager.GetState()) return;
        Control.guiManager.CloseGUI(GUIDef.GUI_StoreBusinessGUI);
        Control.audioManager.PlayUISound(CommonSound.UI_BUTTON,false);
       
	   // Codes 1 and 3 open the full terms and privacy pages outside the game; 2 and 4 record an
	   // agreement and then try to close.
	   if (eventType ==1)
	   {
            Application.OpenURL ("http://m.service-portal.example/terms.html"); //게임 이용약관
       }
	    else if (eventType ==2)
	   {
		    left_btn= true;
	        CloseGUI();
       }
	    else if (eventType ==3)
	   {
            Application.OpenURL ("http://m.service-portal.example/privacy.html");//개인정보 취급방침	   
       }
	    else if (eventType ==4)
	   {   
		    right_btn = true;
	        CloseGUI();
       }
       else if (eventType == GuiEventID.CLOSE)//关闭
       {
          Control.guiManager.CloseGUI(GUIDef.GUI_YunYingZhengCeGUI);
       }
    }
    
    private void CloseGUI()
    {
      // Closes only after both agreements; with just one flag set, nothing happens and the window
      // stays open. In forced mode it also sets IsYunyingzhengce in Config and switches the game
      // status to STATUS_LOGO before closing.
      if (left_btn && right_btn)
      {
		if(isforce){
            Control.gameStatus = Control.STATUS_LOGO;
            Config.IsYunyingzhengce = true;
        }
	    Control.guiManager.CloseGUI(GUIDef.GUI_YunYingZhengCeGUI);
      }
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type) {
    }

    public GuiData GetGUIData() {
        return gdata;
    }

    public void SetFoucs(bool ok) {
        if (ok)
            this.gdata.isFocus = true;
        else
            this.gdata.isFocus = false;
    }


}
