/*
 * Lets the player pick which of seven item qualities a pet auto-picks up. The choice is held as a
 * bitmask, one bit per quality from 0x1 to 0x40. Init copies PetManager.iPickUp into a local
 * working mask, and MainWindow flips bits as checkboxes are clicked. The mask is written back to
 * PetManager only by the save event. The window is a lazily created singleton, and Close calls
 * Free, which drops the instance, so the next Instance() builds a fresh one that must be
 * initialised again.
 */
using System;
using UnityEngine;

/// <summary>
/// 宠物自动拾取设置界面
/// 包括各品质装备的自动拾取设置
/// </summary>
public class PickUpSettingGUI : IGUI
{
	private GUIResource guiRes = null;		// GUI资源
	private GuiData gdata;					// GUI 数据
	private static PickUpSettingGUI pickUp = null;		// 这个界面的单件实例
	/// <summary>
	/// Checkbox rects for the seven qualities, matched by index to the bit in values.
	/// </summary>
	private Rect[] rects = null;
    private int[] values = null;
    /// <summary>
    /// Working copy of the pickup mask; edits stay here until saved.
    /// </summary>
    private int iPickUp;
	
	private PickUpSettingGUI()
	{
	}
	
	/// <summary>
	/// 获得这个界面的单件实例
	/// </summary>
	/// <returns>
	/// 返回这个界面的单件实例
	/// </returns>
	public static PickUpSettingGUI Instance() 
	{
		if (pickUp == null)
		{
			pickUp = new PickUpSettingGUI();
		}
		return pickUp;
	}
	
	/// <summary>
	/// 打开界面,实现GUI接口的Open方法
	/// </summary>
	public void Open() 
	{
		gdata.isShow = true;
	}
	
	/// <summary>
	/// 关闭界面并且清理一些变量
	/// </summary>
	public void Close() 
	{
		Free();
	}

	/// <summary>
	/// 界面组件的初始化
	/// </summary>
	public void Init ()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_PickUpSettingGUI;
		guiRes = new GUIResource ("PickUpSettingGUI", true, 0, 0);
		
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		
		// Centres the window; e.g. a 1280-wide screen and a 400-wide window give x = 440.
		gdata.x = (Screen.width - gdata.width)/2;
		gdata.y = (Screen.height - gdata.height)/2;

		gdata.isSingleUI = true;
		rects = new Rect[7];
		rects[0] = guiRes.rects[129];
		rects[1] = guiRes.rects[7];
		rects[2] = guiRes.rects[10];
		rects[3] = guiRes.rects[15];
		rects[4] = guiRes.rects[18];
		rects[5] = guiRes.rects[20];
		rects[6] = guiRes.rects[22];
		
		values = new int[]{0x1,0x2,0x4,0x8,0x10,0x20,0x40};
        iPickUp = PetManager.iPickUp;
	}
	
	/// <summary>
	/// 清理不需要的引用
	/// </summary>
	private void Free()
	{
		if (guiRes != null) 
		{
			guiRes.Free ();
			guiRes = null;
		}
		// Clearing the static instance means Instance() will build a new object, whose Init
		// reloads the mask from PetManager, so unsaved toggles are lost.
		gdata = null;
		pickUp = null;
	}

	/// <summary>
	/// 界面输入方法
	/// </summary>
	public void Action ()
	{
	}
	/// <summary>
	/// 界面绘画方法
	/// </summary>
	public void Draw ()
	{
		if (gdata != null && gdata.isShow) 
		{
			GUI.Window(gdata.id, new Rect (gdata.x, gdata.y, gdata.width, gdata.height), MainWindow, string.Empty, GUIStyle.none);
			
			GUI.BringWindowToFront (gdata.id);//确保本界面置于所有GUI界面的最前方
		}
	}
	
	/// <summary>
	/// GUI界面的绘制方法
	/// </summary>
	/// <param name='windowID'>
	/// 界面ID
	/// </param>
	private void MainWindow(int windowID) 
	{
		GUI.DrawTexture (guiRes.rects[31],guiRes.images[31]);
		GUI.DrawTexture (guiRes.rects[32],guiRes.images[32]);
		GUI.DrawTexture (guiRes.rects[33],guiRes.images[33]);
		GUI.DrawTexture (guiRes.rects[34],guiRes.images[34]);
		GUI.DrawTexture (guiRes.rects[35],guiRes.images[35]);
		GUI.DrawTexture (guiRes.rects[36],guiRes.images[36]);
		GUI.DrawTexture (guiRes.rects[37],guiRes.images[37]);
		GUI.DrawTexture (guiRes.rects[38],guiRes.images[38]);
		GUI.DrawTexture (guiRes.rects[39],guiRes.images[39]);
		GUI.DrawTexture (guiRes.rects[14],guiRes.images[14]);
		
		GUI.Label (guiRes.rects[17],"自动拾取",CommonText.str18middleStyles[12]);
		GUI.Label (guiRes.rects[4],"全部选中",CommonText.str18leftStyles[9]);
		
		GUI.Label(guiRes.rects[6] , "灰色品质",CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[8] , "白色品质",CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[11] , "绿色品质",CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[16] , "蓝色品质",CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[19] , "紫色品质",CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[21] , "橙色品质",CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[23] , "金色品质",CommonText.str18leftStyles[2]);
		
		GUI.DrawTexture (guiRes.rects[12], guiRes.images[12]);
		GUI.Label (guiRes.rects[13],"说明：背包满时将无法自动拾取。",CommonText.str18middleStyles[12]);
        // 0x7f has all seven bits set and shows "select all" as checked with no button, so that
        // box cannot clear everything. Clicking it while unchecked sets every bit.
        if(iPickUp == 0x7f)
        {
            GUI.DrawTexture(guiRes.rects[3], guiRes.images[2]);
        }
        else
        {
            GUI.DrawTexture(guiRes.rects[3], guiRes.images[1]);
            if(GUI.Button(guiRes.rects[3] , string.Empty , GUIStyle.none))
            {
                iPickUp = 0x7f;
            }
        }
		for(int i=0;i< rects.Length ;i ++)
		{
			// Each box removes its bit if set and adds it if clear. Because the bit's state is
			// checked first, this acts as a toggle; e.g. mask 0x05 clicking value 0x4 gives 0x01.
			if((iPickUp & values[i]) != 0)
			{
				GUI.DrawTexture (rects[i], guiRes.images[2]);
				if(GUI.Button(rects[i] , string.Empty , GUIStyle.none))
	            {
	                iPickUp -= values[i];
	            }
			}
			else 
			{
				GUI.DrawTexture (rects[i], guiRes.images[1]);
				if(GUI.Button(rects[i] , string.Empty , GUIStyle.none))
	            {
	                iPickUp += values[i];
	            }
			}
		}
		if(GUI.Button(guiRes.rects[52], "保存配置", CommonStyle.buttonStyle2))
		{
			// Returns after saving so the close button is not handled in the same frame after the
			// window may already be closed.
			GUIEvent(2);
			return;
		}
		if(GUI.Button(guiRes.rects[9],string.Empty,CommonStyle.closeButtonStyle2))
		{
			GUIEvent(1);
		}
	}
	
	/// <summary>
	/// 获取当前按下的button编号,例如界面上有3个按钮,按下了2号按钮,则返回) 
	/// 为什么会有这个方法?而不是让GUIEvent方法来获取?
	/// 因为点击界面上的任何按钮都会导致GUIEvent方法被调用,除了编号和eventType之外
	/// 没有其他标志能区分这些不同的事件,我必须新建一个针对不同结果的方法,而不是EventID.
	/// </summary>
	/// <returns>
	/// 被按下的按钮编号
	/// </returns>
	public int CurrentClickButton()
	{
		return 0;
	}
	
	/// <summary>
	/// 使提示框显示,在制定3D目标对象头顶,因为是2D的提示框,需要得到目标在屏幕坐标的位置
	/// </summary>
	/// <param name='targetposition'>
	/// Vector3类型的位置,表示目标对象,一般都是传入transformz.position信息,
	/// 根据摄像机的位置计算出2D屏幕坐标,如果不是,则出错.
	/// </param>
	/// <param name='showme'>
	/// 是否要显示,true显示,false则不显示,但是要记得最后绘制出来，同样配置布局要在XML文件配置
	/// 都会导致比如String 例子:DrawHintBox(Vector3(target.transform.position.x, 
	/// target.transform.position.y + height, target.transform.position.z),true);
	/// HintType type 传入信息的种类
	/// </param>
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
		// 没有Hint
	}
	
	/// <summary>
	/// 获取GUIData数据
	/// </summary>
	public GuiData GetGUIData()
	{
		return gdata;
	}
	
	/// <summary>
	/// GUI事件消息的总入口,可以用这个方法来同意处理GUI界面的多个消息,并且做出相应
	/// 的反馈,但是不能处理一些单个消息,因为不知道单个消息由哪个按钮产生,也就是没
	/// 有GUI的ID信息,可以用固定的EventType值区分不同的按钮.
	/// </summary>
	/// <param name='eventType'>
	/// Event type.事件类型是一个整数
	/// </param>
    public void GUIEvent(int eventType)
    {
        // The event number is recorded in the GUI manager before the focus and input check, so it
        // is stored even when the event is then ignored.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState())
            return;

        switch (eventType)
        {
            // Event 1 closes the window without writing back, so unsaved toggles are discarded.
            case 1:
                Control.guiManager.CloseGUI(gdata.id);
                break;
			case 2:
				// Event 2 commits the working mask to PetManager before closing.
				PetManager.iPickUp = iPickUp;
                Control.guiManager.CloseGUI(gdata.id);
				break;
        }
    }
	
	/// <summary>
	/// 这个方法是每个界面都必须实现,但是不一定都要做一些什么事,这个方法由专门处理
	/// GUI的管理器使用,有些界面如果这个GUI组件实效了,界面还是要做一些合适的反应,
	/// 比如隐藏一些东西或者显示出来让用户知道这件事
	/// </summary>
	/// <param name='ok'>
	/// 如果有效则传入true,否则传入false.
	/// </param>
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}
}
