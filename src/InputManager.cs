/*
 * Reads mouse or touch input each frame and turns it into shared static state that other code
 * polls. Every press position is flipped to a top-left origin with Screen.height minus y, so it
 * can be tested against the rectangles built in Start, which scale fixed sizes by Utils.scaleX and
 * Utils.scaleY. A press is first checked against blocked areas (chat, joystick, skill panel, HP/MP
 * panel), then against the camera-rotation rectangle. Two fingers that both start inside a zoom
 * rectangle drive a pinch zoom. The public wrappers pass Unity input through, and most of them
 * return nothing while isEnable is false.
 */
using System;
using System.Collections;
using UnityEngine;
public class InputManager:MonoBehaviour
{
 //加载的摇杆
 public static GameObject joySticks=null;
 public static Joystick moveJoystick;
 /// <summary>
 /// Set to false when a right click or any new touch starts outside rectRotateCamera; set back to
 /// true when the last finger lifts.
 /// </summary>
 public static bool isCanRotateCamera=true;//能否旋转镜头
 //区域
 public static Rect rectJoyStick,rectSkillShow,rectHMP,rectZoomCamera_A,rectZoomCamera_B,rectRotateCamera;
 //绘制旋转镜头区域时是否可以旋转
 public static bool isFirstTouchCanRotate=false,isSecondTouchCanRotate=false;

 /// <summary>
 /// Stops Update and most of the wrapper queries below; SetEnable and SetOpenOrClose both write it.
 /// </summary>
 private bool isEnable=true;

 //双手指触屏时的两个屏幕坐标和计数距离
 private Vector2 firstTouchPosition=new Vector2();//v2[0]
 private Vector2 secondTouchPosition=new Vector2();//v2[1]
 private Vector2 touchPosition=new Vector2();//触屏开始位置
 private float distance=0;
 private float storeDistance=0;
 /// <summary>
 /// Press times that GetMouseButtonUpToMove compares against; they are only recorded while Update
 /// runs.
 /// </summary>
 private float timeMouseDown=0;	
 private float timeTouchDown=0;
 private float timeTouchCount=0;//触控持续时间
 
 //点下屏幕时的初始位置
 private Vector2 firstStartPosition= Vector2.zero;
 private Vector2 secondStartPosition= Vector2.zero;
 /// <summary>
 /// True while the current press began on a blocked UI area; the mouse path rewrites it on every
 /// left click, the touch path clears it only when the last finger lifts.
 /// </summary>
 public static bool isInLimitArea=false;//是否在禁止区域

 private void Awake(){		
	 }	

 /// <summary>
 /// The rectangles use a top-left origin to match the flipped press positions; for example, with
 /// scaleX 1 on a 1280x720 screen, rectSkillShow is (1040, 480, 240, 240), the bottom-right corner.
 /// </summary>
 private void Start()
 {
  //设置允许屏幕绘制摇杆的区域
	rectJoyStick=new Rect(0,Screen.height-195*Utils.scaleX,200*Utils.scaleX,195*Utils.scaleX);
	rectSkillShow=new Rect(Screen.width-240*Utils.scaleX,Screen.height-240*Utils.scaleX,240*Utils.scaleX,240*Utils.scaleX);
	rectHMP=new Rect(0,0,212*Utils.scaleX,104*Utils.scaleX);

  //设置允许屏幕缩放镜头的矩形区域
  rectZoomCamera_A=new Rect(150*Utils.scaleX,129*Utils.scaleY,446*Utils.scaleX,166*Utils.scaleY);
  rectZoomCamera_B=new Rect(200*Utils.scaleX,100*Utils.scaleY,360*Utils.scaleX,268*Utils.scaleY);
  //设置允许旋转镜头的矩形区域
  rectRotateCamera=new Rect((Screen.width-250*Utils.scaleX)/2,(Screen.height-268*Utils.scaleY)/2,250*Utils.scaleX,268*Utils.scaleY);
 }

 private void Update()
 {

	
  // While disabled or in STATUS_INSTALL, no flags change and no zoom happens.
  if(!isEnable||Control.gameStatus==Control.STATUS_INSTALL)
   return;
  //监听触屏
  if(Input.touchCount<=0)
  {
   // The mouse path runs only when there are no touches, so touch devices never go through it.
   if(Input.GetMouseButtonDown(0))
   {
    //记录当前时间
    timeMouseDown=Time.time;
    touchPosition=new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y);	   
    if(IsStartPosInLimitArea(touchPosition))
    {			     
	  isInLimitArea = true;
	}
	else
	{
	  isInLimitArea = false;
	}	   
   }
   // Only the right button decides camera rotation on desktop, by whether the click starts inside
   // rectRotateCamera.
   if(Input.GetMouseButtonDown(1))
   {
    touchPosition=new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y);
	if(rectRotateCamera.Contains(touchPosition))
	  isCanRotateCamera=true;
	else
	  isCanRotateCamera=false;
   }
  }
  else
  {

   for(int i=0;i<Input.touchCount;i++)
   {
	//触屏开始
	if(Input.GetTouch(i).phase==TouchPhase.Began)
	{
	 // The tap timer is recorded only when this is the sole touch, so a second finger landing does
	 // not restart it.
	 if(Input.touchCount==1)
	  timeTouchDown=Time.time;
	 touchPosition=Input.GetTouch(i).position;
	 touchPosition.y=Screen.height-touchPosition.y;
 	 if(IsStartPosInLimitArea(touchPosition))
	 {
	  isInLimitArea=true;
	 }
	 //按下位置
	 if(i==0)
	  firstStartPosition=touchPosition;
	 else if(i==1)
	  secondStartPosition=touchPosition;

	 //判断是否需要旋转镜头
	 if(!rectRotateCamera.Contains(touchPosition))
	 {
	  isCanRotateCamera=false;
	 }
	 //首,次触控是否在缩放镜头的矩形区域,或处于自由旋转镜头状态
	if(i==0)
	{
	 if(rectRotateCamera.Contains(touchPosition))
	 {
	  isFirstTouchCanRotate=true;
	 }
	}
	else if(i==1)
	{
	 if(rectRotateCamera.Contains(touchPosition))
	 {
	  isSecondTouchCanRotate=true;
	 }
	}
	}
	if(Input.GetTouch(i).phase==TouchPhase.Ended)
	{
	 // The ending touch still counts here, so touchCount 1 means the last finger is lifting, which
	 // restores the default flags.
	 if(Input.touchCount<=1)
	 {
	  isInLimitArea=false;
	  isCanRotateCamera=true;
	 }
	 //判断按下时间
	 if(Input.touchCount==1)
	  timeTouchCount=Time.time-timeTouchDown;
	 //不在缩放镜头的矩形区域
	 if(i==0)
	  isFirstTouchCanRotate=false;
	 else if(i==1)
	  isSecondTouchCanRotate=false;
	}

   //触屏在中间位置移动	
	if(Input.GetTouch(i).phase==TouchPhase.Moved)
	{
     //首,次触控是否在缩放镜头的矩形区域
	 if(i==0)
	 {
	  firstTouchPosition=Input.GetTouch(i).position;
	  firstTouchPosition.y=Screen.height-firstTouchPosition.y;
	 }
	 else if(i==1)
	 {
	  secondTouchPosition=Input.GetTouch(i).position;
	  secondTouchPosition.y=Screen.height-secondTouchPosition.y;
	 }
	}

    //根据双指点击的位置判断是否缩放镜头
    if(Input.touchCount>1&&PlayerManager.playerState!=null&&Control.sceneManager.mainCameraScript!=null&&
     PlayerManager.playerState.CurrState!=2&&PlayerManager.playerState.CurrState!=1)
    {
     // The pinch needs both recorded start positions inside zone A or B and is skipped while the
     // player state is 1 or 2.
     if(rectZoomCamera_A.Contains(firstStartPosition)||rectZoomCamera_B.Contains(firstStartPosition))
     {
      if(rectZoomCamera_A.Contains(secondStartPosition)||rectZoomCamera_B.Contains(secondStartPosition))
      {
       //计算触屏间距
       distance=Vector2.Distance(firstTouchPosition,secondTouchPosition);
       // Example: the fingers were 100 apart last time and are 120 apart now, so the difference is
       // positive and ZoomDistance gets -0.5; moving closer gives +0.5; no change gives no call.
       if((distance-storeDistance)>0)
       {
        Control.sceneManager.mainCameraScript.ZoomDistance(-0.5f);
        //缩小距离
       }
       if((distance-storeDistance)<0)
       {
        Control.sceneManager.mainCameraScript.ZoomDistance(0.5f);
        //增加距离
       }
       //后一次的触屏间距数值改变
       storeDistance=distance;
      }
     }
    }
   }
  }
 }

 //设置屏幕输入管理是否开启或关闭
 public void SetEnable(bool ok)
 {
  isEnable=ok;
 }

 private bool IsStartPosInLimitArea(Vector2 start)//禁止区域
 {
  // Chat-provided rectangles are checked first, then the three fixed panels; the first hit returns
  // true.
  ArrayList chatArea=ChatSystemGUI.TouchRect();
  if(chatArea!=null)
  {
    for(int i=0;i<chatArea.Count;i++)
    {
      if(((Rect)chatArea[i]).Contains(start))
      {
        return true;
      }
    }  
  }
  if(InputManager.rectJoyStick.Contains(start)||InputManager.rectSkillShow.Contains(start)||InputManager.rectHMP.Contains(start))
  {  
    return true;
  }
  return	 false;
 }
 //设置是否加载摇杆
 public void SetJoystickObject(bool load)
 {
  if(load==false)
   return ;
  //摇杆实例化
  joySticks=GameObject.Instantiate(Resource.GetPrefab("DualJoysticks"),Vector3.zero,Quaternion.identity) as GameObject;
  // The path is built from the instance's own name, so it finds the child under the clone just
  // created; if that child is absent, moveJoystick keeps its old value.
  GameObject go=GameObject.Find("/"+joySticks.name+"/Left/LeftJoystick");
  if(go)
  {
   moveJoystick = go.GetComponent<Joystick>();
  }
 }
 //开启或关闭输入管理
 public void SetOpenOrClose(bool oc)
 {
  isEnable=oc;
 }
 //获取输入管理状态
 public bool GetState()
 {
  return isEnable;
 }
 //获取触控的数量
 public int GetTouchCount()
 {
  if(isEnable)
   return Input.touchCount;
  return 0;
 }
 //获取触控
 public Touch GetTouch(int index)
 {
  return Input.GetTouch(index);
 }
 //获取触控的屏幕坐标
 public Vector2 GetTouchPos(int index)
 {
  return Input.GetTouch(index).position;
 }
 //获取触控的状态 开始,移动,结束,静止
 public TouchPhase GetTouchStatus(int index)
 {
  // Canceled is the result when there are no touches at all, instead of indexing an empty touch
  // list.
  if(Input.touchCount>0)
   return Input.GetTouch(index).phase;
  return TouchPhase.Canceled;
 }
 //获取鼠标按下的位置
 public Vector2 GetPosition()
 {
  //使用相对坐标，不是手机的屏幕坐标
  return new Vector2(Input.mousePosition.x-GUIManager.ox,Screen.height-Input.mousePosition.y-GUIManager.oy);
 }

 //返回非相对坐标位置
 public Vector2 GetTruePosition()
 {
  // Same flip as GetPosition, but without subtracting the GUIManager.ox and GUIManager.oy offsets.
  return new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y);
 }

 //获取触控的移动数据
 public Vector2 GetDeltaPos(int index)
 {
  return Input.GetTouch(index).deltaPosition;
 }
 //鼠标按下是否
 public bool GetMouseButtonDown(int type)
 {
  if(isEnable)
  {
   if(Input.GetMouseButtonDown(type))
	return true;
  }
  return false;
 }
 //鼠标是否在按下状态
 public bool GetMouseButton(int type)
 {
  if(isEnable)
  {
   if(Input.GetMouseButton(type))
	return true;
  }
  return false;
 }
 //鼠标弹起
 public bool GetMouseButtonUp(int type)
 {
  if(isEnable)
   return Input.GetMouseButtonUp(type);
  return false;
 }

 //鼠标弹起移动，处理点击可攻击目标后自动移动时间太长的问题
  public bool GetMouseButtonUpToMove()
  {
  if(isEnable)
  {
     //鼠标触控
     if(Input.touchCount==0)
     {
         bool mouseButtonUp=Input.GetMouseButtonUp(0);;
         // True only for a quick tap: pressed at 10.0 and released at 10.2 gives 0.2 < 0.3, so
         // true; a hold to 10.5 gives false.
         if(mouseButtonUp&&(Time.time-timeMouseDown<0.3))
            return true;
     }
     else if(Input.touchCount==1)
     {
         if(Input.GetTouch(0).phase==TouchPhase.Ended&&(Time.time-timeTouchDown<0.3))
             return true;
     }

  }
  return false;
 }

 /// <summary>
 /// 屏幕截图并保存，默认为全屏
 /// </summary>
 /// <param name="width"></param>
 /// <param name="height"></param>
 /// <param name="x">原点坐标x</param>
 /// <param name="y">原点坐标y</param>
 /// <param name="hideJoystick">是否隐藏摇杆</param>
 public void PrintScreen(int width,int height,int x=0,int y=0,bool hideJoystick=false)
 {
     // Runs as a coroutine on this component, so the capture spans frames and stops if the object
     // is disabled or destroyed.
     StartCoroutine(Utils.PrintScreen(width,height,x,y,hideJoystick));
 }

 public void HideJoystickTex(bool ok)
 {
     if(joySticks!=null)
     {
         // Does nothing before SetJoystickObject has loaded the prefab; otherwise it toggles every
         // GUITexture under it.
         GUITexture[] gts=joySticks.GetComponentsInChildren<GUITexture>();

         foreach(GUITexture gt in gts)
         {
             gt.enabled=ok;
         }
     }
 }
}
