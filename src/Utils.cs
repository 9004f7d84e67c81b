/*
 * Static helpers for a Unity client. They cover clock readings and time formatting, decimal and
 * binary digit access, child lookup in the scene graph, camera visibility and projecting world
 * points to GUI rects, regex and length checks on account input, easing curves, screenshots, file
 * hashing, feature-switch checks and a touch-keyboard password field. Most methods are stateless.
 * The shared static state is small: the click-window fields used by ControlClickTime, and the FPS
 * accumulators, which StartFPS should prime before DoFPS runs each frame. InitScreenScale must set
 * the scale factors before CalcRectScaleFromW/H read them, and the keyboard/rect pair links
 * GUIPasswordField calls across frames.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

public class Utils
{
	/// <summary>
	/// Captured once, when the class's static fields are first initialized.
	/// </summary>
	public static	DateTime gameTime = DateTime.Now;
	/// <summary>
	/// The click window: isFirstClick marks an open window, firstClickTime is its start in
	/// milliseconds, and clickCount is the number of calls counted inside it.
	/// </summary>
	private static  bool	isFirstClick = false;
	private static  long	firstClickTime = 0;
	private static  int		clickCount = 0;	
	/// <summary>
	/// Appended to screenshot file names so that two shots taken in the same second get different
	/// names.
	/// </summary>
	private static  int		iScreenPrintCount = 0;
	/// <summary>
	/// Patterns for the Check* validators: an 11-digit number starting with 1, ASCII letters and
	/// digits only, and a dotted local part and domain. CheckCDKey and CheckActiveKey reuse the
	/// username pattern.
	/// </summary>
	private static  string	phonenumberRule = "^1\\d{10}$";
	private static  string	usernameRule = "^[A-Za-z0-9]+$";
	private static  string	passwordRule = "^[A-Za-z0-9]+$";
	private static  string	emailRule = "^[\\w-]+(\\.[\\w-]+)*@[\\w-]+(\\.[\\w-]+)+$";
	/// <summary>
	/// Rotation and translation applied by CoordinateConversion; sine and cosine are computed once
	/// here.
	/// </summary>
	private static  float	angle = 0.21f;
	private static  float	sinf = (float)Math.Sin(angle);
	private static  float	cosf = (float)Math.Cos(angle);
	private static  float	xTrans = 27.1f;
	private static  float	yTrans = 31.4f;
	/// <summary>
	/// scaleX/scaleY are written by InitScreenScale and read by CalcRectScaleFromW/H;
	/// imageScaleX/imageScaleY are written by InitImageScale.
	/// </summary>
	public static float scaleX;
	public static float scaleY;
	public static float imageScaleX;
	public static float imageScaleY;

	/// <summary>
	/// DoFPS reports one averaged figure per interval of this many seconds.
	/// </summary>
	private static float updateInterval = 0.5f;
	private static float accum = 0; // FPS accumulated over the interval
	private static int frames = 0; // Frames drawn over the interval
	/// <summary>
	/// Stays 0 until StartFPS runs, so without that call the first DoFPS report comes after a
	/// single frame.
	/// </summary>
	private static float timeleft; // Left time for current interval
	
	/// <summary>
	/// The open on-screen keyboard and the rect of the field that opened it; the (-1,-1,-1,-1) rect
	/// means no field owns the keyboard.
	/// </summary>
	private static TouchScreenKeyboard KeyBoard = null;
	private static Rect InputingStringRect = new Rect(-1,-1,-1,-1);
	
	//获取当前系统时间毫秒
	public static long GetSystemMillisecond()
	{
		// Parsing the UTC epoch yields it as a local time, so the difference from DateTime.Now is
		// the number of milliseconds since the Unix epoch.
		DateTime dtStart = DateTime.Parse("1970-01-01T00:00Z");
		return (long)(DateTime.Now - dtStart).TotalMilliseconds;
	}
	
	//自1970 的秒（s）
	public static long GetSystemSecond()
	{
		// Integer division drops the partial second.
		return GetSystemMillisecond() / 1000;
	}
	
	public static long GetMatchTime()
	{
		// Adds the real time since application start, in whole milliseconds, to
		// MessageHandler.clientTime and NetManager.offsetTime.
		return MessageHandler.clientTime + (long)(Time.realtimeSinceStartup * 1000)  + NetManager.offsetTime;
	}
	// 验证1s内的多次相同点击次数验证
	public static bool ControlClickTime(int count)
	{
		// Returns true only on the call that closes a window of at least 1000 ms, and only if more
		// than count calls were counted in it. With count 3 and calls at 0, 200, 400 and 600 ms,
		// clickCount reaches 4; a call at 1100 ms closes the window and returns true.
		if(!isFirstClick)
		{
			isFirstClick = true;
			firstClickTime = Utils.GetSystemMillisecond();
			clickCount = 0;
		}
		// Also runs on the call that just opened the window, where the elapsed time is 0.
		if(isFirstClick)
		{
			if(Utils.GetSystemMillisecond() - firstClickTime >= 1000)
			{
				isFirstClick = false;
				
				if(clickCount > count)
				{
					return true;
				}
			}
		}
		
		// When a window closes without exceeding count, this increment is discarded, because the
		// next call reopens the window and resets the count to 0.
		clickCount ++;
		return false;
	}
	
	public static void StartFPS()
	{
		// Must run before the first DoFPS so the first interval lasts the full updateInterval.
		timeleft = updateInterval;
	}
	
	// 显示FPS
	public static void DoFPS(GUIText guiText)
	{
		timeleft -= Time.deltaTime;
		// Adds the instantaneous frame rate, scaled by timeScale; dividing by frames at the end of
		// the interval gives the mean.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);				
			guiText.text = format;
			
			// Below 10 FPS shows red, below 30 yellow, otherwise green.
			if(fps < 10)
			{
				guiText.material.color = Color.red;
			}
			else if(fps < 30)
			{
				guiText.material.color = Color.yellow;
			}
			else
			{
				guiText.material.color = Color.green;
			}

			// Resets all three accumulators so each interval is averaged on its own.
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
	
	// 判断某个整型值某个位上的值
	public static int GetBitValue(int value, int bit)
	{	
		// Stores decimal digits from the right at 1-based indices, so value 305 gives [1]=5,
		// [2]=0, [3]=3. Index 0 and any position past the top digit stay 0, and value 0 returns 0.
		int[] saveValue = new int[20];
		
		int count = 1;
		int cur = value;
		while(value != 0)
		{
			cur = cur % 10;
			value /= 10;
			saveValue[count] = cur;
			cur = value;
			count++;
		}

		return saveValue[bit];
	}
	
	// 判断某个整型值某个位上的值2
	public static int GetBitValue2(int v, int bit)
	{
		// Drops bit-1 digits and returns the last one: 305 with bit 2 becomes 30, then 0. A bit of
		// 1 or less returns the units digit, and negative input gives a negative digit because C#
		// remainder takes the sign of the dividend.
		for (int i = 1; i < bit; i++)
		{
			v /= 10;
		}
		return v%10;
	}
	
	// 二进制设置
	public static int SetBit(int v, int bit, int s)
	{
		// Bits are 1-based and clamped up to 1. s=1 sets the bit and s=0 clears it; any other s
		// returns v unchanged. v=5 (101) with bit 2 and s=1 gives 7; with bit 1 and s=0 it gives
		// 4.
		if (bit < 1)
		{
			bit = 1;
		}

		if (s == 1)
		{
			s <<= (bit-1);
			return v = v | s;
		}
		else if (s == 0)
		{
			s = 1;
			s <<= (bit-1);
			s = ~s;
			return v = v & s;
		}
		return v;
	}
	
	// 二进制下获取 1
	public static int GetBit(int v, int bit)
	{
		// Masks the 1-based bit and shifts it down to position 0: v=6 with bit 2 gives (6&2)>>1 =
		// 1.
		int s = 1;
		if (bit < 1)
		{
			bit = 1;
		}
		s <<= bit-1;
		return (v & s) >> (bit-1);
	}

	// 二进制下获取 0 或 1 的数量
	public static int GetBitCount(int v, int bit)
	{
		int count = 0;
		// Tests all 32 positions through GetBit and counts those equal to bit.
		for (int i = 1; i <= 32; i++)
		{
			if (GetBit(v, i) == bit){
				count++;
			}
		}
		return count;
	}
	
	// 十进制下获取 从右数第几个数字
	public static int GetDecimal(int num,int index)
	{
		// Clamps index to 1..10, the most digits an int can have, then reads the 0-based digit
		// array: num 4172 with index 2 gives 7. Positions past the top digit, and num 0, give 0.
		if(index < 1)
		{
			index = 1;
		}
		
		if(index > 10)
		{
			index = 10;
		}

		int[] number = new int[10];
		int count = 0;
		int cur = num;
		while(num != 0)
		{
			cur = cur % 10;
			num /= 10;
			number[count] = cur;
			cur = num;
			count++;
		}

		return number[index - 1];
	}
	
	// 把字符串分割成单字节插入数组
	public static string[] Str2Array(string s)
	{
		int len = s.Length;
		string[] str = new string[len];
		for (int i =0;i<len;i++)
		{
			// Takes one UTF-16 unit at a time, so a surrogate pair becomes two entries.
			str[i] = s.Substring(i,1);
		}
		return str;
	}
	
	// 获取一个节点的骨骼
	public static GameObject GetBodyBone(GameObject go,string name)
	{
		if(go == null)
		{
			return null;
		}
		// The array includes go's own transform, so go itself can match.
		Transform[] objs = go.GetComponentsInChildren<Transform>();
		if(objs == null)
		{
			return null;
		}
		
		// An exact-name pass runs first, so an exact match wins over an earlier partial match.
		// Only if none is found does the substring pass below run.
		foreach(Transform tr in objs)
		{
			if(tr.name == name)
			{
				return tr.gameObject;
			}
		}

		foreach(Transform tr in objs)
		{
			if(tr.name.Contains(name))
			{
				return tr.gameObject;
			}
		}
		return null;
	}

	public static GameObject GetChildrenGameObject(GameObject go,string name)
	{
		if(go == null)
		{
			return null;
		}
		if(name == null || name == string.Empty)
		{
			return null;
		}
		Transform[] objs = go.GetComponentsInChildren<Transform>();
		if(objs == null)
		{
			return null;
		}
		
		// Exact name only, at any depth, including go itself.
		foreach(Transform tr in objs)
		{
			if(tr.name == name)
			{
				return tr.gameObject;
			}
		}
		return null;
	}

	public static GameObject GetTopChildrenGameObject(GameObject go,string name)
	{
		if(go == null)
		{
			return null;
		}
		if(name == null || name == string.Empty)
		{
			return null;
		}

		// Looks only at direct children, never deeper, and returns the first child with that name.
		Transform transform = go.transform;
		for(int i = 0 ; i < transform.childCount;++i)
		{
			GameObject child = transform.GetChild(i).gameObject;
			if(child.name == name)
			{
				return child;
			}
		}
		return null;
	}
	
	// 获取顶级节点
	public static GameObject[] GetTopChildrenGameObjects(GameObject go)
	{
		// Returns null rather than an empty array when go has no children.
		if(go == null || go.transform.childCount <= 0)
		{
			return null;
		}
		
		GameObject[] children = new GameObject[go.transform.childCount];
		
		Transform transform = go.transform;
		for(int i = 0 ; i < transform.childCount;++i)
		{
			children[i] = transform.GetChild(i).gameObject;
		}
		return children;
	}

	
	// 获取一个节点的武器
	public static Renderer GetWeaponRenderer(GameObject go)
	{
		if(go == null)
		{
			return null;
		}
		Transform[] objs = go.GetComponentsInChildren<Transform>();
		if(objs == null)
		{
			return null;
		}
		
		foreach(Transform tr in objs)
		{
			// Returns the Renderer on the first transform whose name contains "wuqi". The result
			// is null if that object has no Renderer, even when a later match has one.
			if(tr.name.Contains("wuqi"))
			{
				return (tr.gameObject.GetComponent<Renderer>());
			}
		}
		return null;
	}

	// 是否在场景中显示
	public static bool IsVisibleFromCamera(Renderer renderer, Camera camera)
	{
		// True when the world-space bounds are even partly inside the camera frustum.
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
		return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}

	// 是否在场景中显示
	public static bool IsVisibleFromCamera(Vector3 position, Camera camera)
	{
		if(camera == null)
		{
			return false;
		}
		
		Vector3 pos = camera.WorldToViewportPoint(position);
		
		// z>0 means the point is in front of the camera. The strict 0..1 bounds count points
		// exactly on the viewport edge as not visible.
		if(pos.z > 0 && pos.x > 0 && pos.x < 1 && pos.y > 0 && pos.y < 1)
		{
			return true;
		}

		return false;
	}
	

	// 获取时间
	public static string GetTime(float time)
	{
		// Truncates to whole seconds. Zero days, hours and minutes are left out, but seconds are
		// always appended for non-negative time: 3725 gives "1小时2分钟5秒".
		int day = (int)time / 86400;
		int hour = (int)time / 3600 % 24;
		int min = (int)time / 60 % 60;
		int second = (int)time % 60;

		string str = day > 0 ? day + "天":string.Empty;
		str += hour > 0 ? hour + "小时":string.Empty;
		str += min > 0 ? min + "分钟":string.Empty;
		str += second >= 0 ? second + "秒":string.Empty;
		
		return str;
	}

	// 获取时间
	public static string GetTimeFormat(float time)
	{
		int day = 	(int)time / 86400;
		int hour = 	(int)time / 3600 % 24;
		int min  = 	(int)time / 60 % 60;
		int second =(int)time % 60;
		
		// Shows dd:hh:mm:ss when there are days and hh:mm:ss when there are hours. Otherwise the
		// last field is hundredths of a second: 75.25 gives "01:15:25".
		if(day > 0)
		{
			return string.Format("{0:00}:{1:00}:{2:00}:{3:00}",day,hour,min,second);
		}
		else if(hour > 0)
		{
			return string.Format("{0:00}:{1:00}:{2:00}",hour,min,second);
		}
		int fen = (int)(time * 100) % 100;
		return string.Format("{0:00}:{1:00}:{2:00}",min,second,fen);
	}

	public static bool GetTerrainPos( ref Vector3 pos )
	{
		// Casts down 1000 units from the scene's absoluteHeight above pos, against layer mask 1
		// (layer 0 only).
		Vector3 posTemp = new Vector3( pos.x, Control.sceneManager.absoluteHeight, pos.z );
		NavMeshHit navMeshHit;
		RaycastHit[] allHits = Physics.RaycastAll( posTemp, Vector3.down, 1000, 1 );
		//按照高度从大到小排序，优先返回最高点
		Array.Sort( allHits, ( RaycastHit r1, RaycastHit r2 ) => { return r2.point.y.CompareTo( r1.point.y ); } );
		if( allHits != null && allHits.Length > 0 )
		{
			for( int i = 0; i < allHits.Length; i++ )
			{
				pos = allHits[ i ].point;
				// The first hit with nav mesh within 2 units wins, and pos keeps the hit point
				// rather than the nav mesh position. If no hit qualifies, the highest hit is used.
				if( NavMesh.SamplePosition( pos, out navMeshHit, 2f, -1 ) )
				{
					return true;
				}
			}
			pos = allHits[ 0 ].point;
			return true;
		}

		// When nothing is hit, pos snaps to nav mesh within 10 units, then within 1000. It returns
		// false, with pos unchanged, only when both searches fail.
		if( NavMesh.SamplePosition( pos, out navMeshHit, 10, -1 ) )
		{
			pos = navMeshHit.position;
			return true;
		}
		
		//声明障碍物周围一定半径内是否有合法位置
		if( NavMesh.SamplePosition( pos, out navMeshHit, 1000, -1 ) )
		{
			pos = navMeshHit.position;
			return true;
		}

		return false;
	}

	public static long GetTimeDiff( long curTime )
	{
		return 0;
	}	

	//获取char形式的字符串的长度
	public static Rect GetStringRect(string name, Camera cam, Vector3 position, GUIStyle style)
	{
		if(cam == null)
		{
			return new Rect(0, 0, 0, 0);
		}

		// Measures the text in the given style and centres a rect of that size on the projected
		// point.
		Vector2 strSize = style.CalcSize (new GUIContent(name));

		return GetRect (strSize.x,strSize.y, cam, position);
	}

	public static Vector2 GetStringRect(string name, GUIStyle style)
	{
		Vector2 strSize = style.CalcSize(new GUIContent(name));
		return strSize;
	}


	/// <summary>
	/// 获取战斗数字
	/// </summary>
	/// <returns>The battle number rect.</returns>
	/// <param name="value">Value.</param>
	/// <param name="cam">Cam.</param>
	/// <param name="position">Position.</param>
	public static Rect GetBattleNumberRect(int value,Camera cam, Vector3 position)
	{
		Rect rect = new Rect ();

		if (value >= 0) 
		{
			// A non-negative value is as wide as its digit count times one digit texture: 250 is
			// three digits wide. It is then shifted horizontally at random by up to half a digit
			// width.
			string str = string.Empty + Mathf.Abs(value);
			float weigth = str.Length * Resource.battleNumberTexWidth;

			rect = GetRect (weigth, Resource.battleNumberTexHeight, cam, position);

			rect.x += UnityEngine.Random.Range(-0.5F,0.5F) * Resource.battleNumberTexWidth;
		} 
		else 
		{
			// Negative values get the fixed size of the special number texture.
			rect = GetRect (Resource.specialNumberTexWidth, Resource.specialNumberTexHeight, cam, position);
		}
		return rect;
	}

	public static Rect GetRect(float width,float height,Camera cam, Vector3 position)
	{
		if(cam == null)
		{
			return new Rect(0, 0, 0, 0);
		}

		Vector3 scenePos = cam.WorldToScreenPoint(position);
		// Screen points have a bottom-left origin and GUI rects a top-left one. Flipping y and
		// subtracting height puts the rect's bottom edge at the projected point.
		scenePos.y = Screen.height - scenePos.y - height;
		return new Rect(scenePos.x - width / 2, scenePos.y, width, height);
	}

	/// <summary>
	/// 获取字符串的宽度
	/// </summary>
	/// <returns>The text length.</returns>
	/// <param name="txt">Text.</param>
	public static float GetTextLength(string txt)
	{
		if (txt == null)
		{
			return 0;
		}

		float length = 0;
		for(int i = 0; i < txt.Length; ++i)
		{
			int code = (int)txt[i];
			// Codes up to 126 count as half a unit, except uppercase A-Z, which count as 1; every
			// higher code counts as 1. "Ab1" gives 1+0.5+0.5 = 2 after rounding up.
			if(code <= 126)
			{
				if(code >= 65 && code <= 90)
				{
					length += 1;
				}
				else
				{
					length += 0.5f;
				}
			}
			else
			{
				length += 1;
			}
		}
		return Mathf.Ceil(length);
	}

	public static Texture2D Color2Gray(Texture2D tex)
	{
		if(tex == null)
		{
			return null;
		}
		Color[] pixels =  tex.GetPixels(0,0,tex.width,tex.height);
		
		for(int i = 0; i < pixels.Length; i++)
		{
			// Averages r, g and b equally and leaves alpha as is. The result goes into a new
			// texture, so the source is not modified.
			float v = (pixels[i].r + pixels[i].g + pixels[i].b) / 3;
			pixels[i].r = v;
			pixels[i].g = v;
			pixels[i].b = v;
		}
		Texture2D t = new Texture2D(tex.width,tex.height);
		t.SetPixels(pixels);
		t.Apply();
		pixels = null;
		
		return t;
	}
	
	// 验证用户名
	public static bool CheckUserName(string usernameEdit)
	{
		if(usernameEdit == null || usernameEdit == string.Empty)
		{
			return false;
		}

		// A new Regex is built on every call. Valid names are 6 to 12 ASCII letters or digits.
		Regex ObjReg = new Regex(usernameRule);
		bool result = ObjReg.IsMatch(usernameEdit);

		if(usernameEdit.Length >= 6 && usernameEdit.Length <= 12 && result)
		{
			return true;
		}
		return false;
	}
	
	// 验证密码
	public static bool CheckPassword(string pwdEdit)
	{
		if(pwdEdit == null)
		{
			return false;
		}
		
		// An empty password passes the null check but fails the length test.
		Regex ObjReg = new Regex(passwordRule);
		bool result = ObjReg.IsMatch(pwdEdit);

		if(pwdEdit.Length >= 6 && pwdEdit.Length <= 12 && result)
		{
			return true;
		}

		return false;
	}

	// 验证二级密码
	public static bool CheckSecondPassword(string firstpassword, string secondpassword)
	{
		if(firstpassword == null || secondpassword == null)
		{
			return false;
		}
		
		Regex ObjReg = new Regex(passwordRule);
		// Requires only that the second entry equals the first and is alphanumeric; no length is
		// checked here.
		bool result = ObjReg.IsMatch(secondpassword);

		if(secondpassword == firstpassword && result)
		{
			return true;
		}
		
		return false;
	}
	
	// 验证手机号
	public static bool CheckPhonenum(string phonenumEdit)
	{
		if(phonenumEdit == null)
		{
			return false;
		}
		
		Regex ObjReg = new Regex(phonenumberRule);
		bool result = ObjReg.IsMatch(phonenumEdit);

		if(result)
		{
			return true;
		}
		
		return false;
	}
	

	// 验证邮箱
	public static bool CheckEamil(string emailEdit)
	{
		if(emailEdit == null)
		{
			return false;
		}
		
		Regex ObjReg = new Regex(emailRule);
		// The whole string must match; a null string returns false before the regex runs.
		bool result = ObjReg.IsMatch(emailEdit);

		if(result)
		{
			return true;
		}

		return false;
	}
	
	// 验证角色名
	public static bool CheckRoleName(string rolenameToEdit)
	{
		if(rolenameToEdit == null)
		{
			return false;
		}

		int len = 0;
		for(int i = 0 ; i < rolenameToEdit.Length;i++)
		{
			// Characters above 0xFF count 2 and others count 1; the total must be 1 to 12, so six
			// CJK characters pass and seven fail. An empty name totals 0 and fails.
			if(rolenameToEdit[i] > 0xff)
			{
				len+=2;
			}
			else
			{
				len+=1;
			}

			// Rejects an ASCII space or a full-width space anywhere in the name.
			if(rolenameToEdit[i].ToString() == " " || rolenameToEdit[i].ToString() == "　")
			{
				return false;
			}

			// Rejects any character that measures zero width in CommonText.str18leftStyles[0].
			if(CommonText.str18leftStyles[0].CalcSize( new GUIContent(rolenameToEdit[i].ToString())).x == 0)
			{
				return false;
			}
		}

		if(len >= 1 && len <= 12)
		{
			return true;
		}

		return false;
	} 	

	// 验证CDKEY
	public static bool CheckCDKey(string cdkeyEdit)
	{
		if(cdkeyEdit == null)
		{
			return false;
		}

		Regex ObjReg = new Regex(usernameRule);
		bool result = ObjReg.IsMatch(cdkeyEdit);
		
		// A CD key must be exactly 10 ASCII letters or digits.
		if(cdkeyEdit.Length == 10 && result)
		{
			return true;
		}
		return false;
	}

	// CD KEY
	public static bool CheckActiveKey(string code)
	{
		if (code == null) 
		{
			return false;
		}
		Regex ObjReg = new Regex(usernameRule);
		// Any non-empty alphanumeric string passes, because the pattern's + needs at least one
		// character.
		return ObjReg.IsMatch(code);

	}
	
	// 处理字符串
	public static string HandleCutString(string content,int len)
	{
		int length = 0;
		string str = string.Empty;

		for(int i = 0 ; i < content.Length;i++)
		{
			// Uses the same width rule as CheckRoleName: above 0xFF counts 2, others 1. It returns
			// the prefix before the first character that would exceed len, so "ab中文" with len 4
			// gives "ab中". If everything fits, the original string is returned.
			if(content[i] > 0xff)
			{
				length += 2;
				if(length > len)
				{
					return str;
				}

				str += content[i];
			}
			else
			{
				length++;
				
				if(length > len)
				{
					return str;
				}
				str += content[i];
			}
			
		}

		return content;
	}
	
	public static void InitScreenScale(float w, float h)
	{
		// Ratios of the current screen to the given design size, used later by
		// CalcRectScaleFromW/H.
		scaleX =  Screen.width / w;
		scaleY =  Screen.height / h;
	}	
	
	public static void InitImageScale()
	{
		// Ratios to a fixed 1280x720 reference.
		imageScaleX =  Screen.width / 1280.0f;
		imageScaleY =  Screen.height / 720.0f;
	}			
	
	/// <summary>
	/// 动态调整明暗度
	/// </summary>
	/// <param name="v"></param>
	public static void AmbientLight(float v)
	{
		// Clamps v to 0..1 and sets a grey ambient colour of that brightness.
		if (v < 0){v = 0;}
		if (v > 1){v = 1;}
		RenderSettings.ambientLight = new Color(v, v, v, 1);
	}
	
	// Unity RGB颜色值 转换成 Hex颜色值	
	public static string ColorToHex(Color clr)
	{
       // Each channel is scaled to 0..255 and truncated, and the low byte is always FF: pure red
       // gives "#ff0000ff".
       uint ret = ((uint)(byte)(clr.r * 255.0f) << 24)
            | ((uint)(byte)(clr.g * 255.0f) << 16)
            | ((uint)(byte)(clr.b * 255.0f) << 8)
            | 0xFF;

       return string.Format("#{0:x8}", ret);
	}
	
	/// <summary>
	/// 时间转换
	/// </summary>
	/// <returns></returns>
	public static string TimeFormate(int iSecond, bool bForceShowH = false)
	{
	    // Hours are shown when forced or when the time is at least 3600, and are not wrapped at
	    // 24. 3725 gives "01:02:05"; 125 gives "02:05".
	    int iS = iSecond % 60;
        int imm = iSecond / 60;
        int ihh = imm / 60;
        imm %= 60;

		return (bForceShowH || iSecond >= 3600 ? string.Format("{0:D2}:", ihh) : string.Empty) + string.Format("{0:D2}:",imm) + string.Format("{0:D2}",iSecond % 60);
    }

    /// <summary>
    /// 整数模式的时间格式转化
    /// </summary>
    /// <param name="iSecond"></param>
    /// <returns></returns>
    public static string IntTimeFormate(int iSecond)
    {
        // The last two decimal digits become the final field and the leading digits are seconds:
        // 12345 gives leading 123, which is 2:03, so the result is "2:03:45".
        if (iSecond <= 0) return string.Empty;
        if (iSecond <= 99) return "0:00:" + iSecond;

        string sTime = iSecond.ToString();
        iSecond = int.Parse(sTime.Substring(0, sTime.Length - 2));
        
        int imm = iSecond / 60;
        int iss = iSecond % 60;
        int imi = int.Parse(sTime.Substring(sTime.Length - 2, 2));
        
        return imm + ":" + string.Format("{0:D2}:", iss) + string.Format("{0:D2}", imi);
    }

    /// <summary>
    /// 时间转换为 dd天 HH小时 mm:ss
    /// </summary>
    /// <param name="iSecond"></param>
    /// <returns></returns>
    public static string TimeFormateToSMHD(int iSecond)
    {
        // Subtracts whole days, then hours, then minutes: 90061 gives 1 day, 1 hour, 1 minute and
        // 1 second.
        int iday= iSecond / (24 * 3600);
        int ihh = (iSecond - iday * 24 * 3600) / 3600;
        int imm = (iSecond - iday * 24 * 3600 - ihh * 3600) / 60;
        int iss = iSecond - iday * 24 * 3600 - ihh * 3600 - imm * 60;

        return string.Format("{0}天{1}小时{2}分{3}秒", iday, ihh, imm, iss);
    }
    
    /// <summary>
    /// 时间转换成 30S 或 10分钟 或 2小时  输出S,分 输出H
    /// </summary>
    /// <param name="iSecond"></param>
    /// <returns></returns>
    public static string TimeFormateToSMH(int iSecond)
    {
        // Truncates to the largest unit: 60 gives "60s", 61 gives "1m", 3600 gives "60m" and 3601
        // gives "1h".
        if (iSecond <= 60)
            return iSecond + "s";
        else if (iSecond > 60 && iSecond <= 3600)
            return (iSecond / 60) +"m";
        else
            return (iSecond / 3600) + "h";
    }
    
    /// <summary>
    /// 时间转换成 30S 或 10分钟 或 2小时  输出S,分 输出H
    /// </summary>
    /// <param name="iSecond"></param>
    /// <returns></returns>
    public static string TimeFormateToSMHch(int iSecond)
    {
        // Same boundaries as TimeFormateToSMH, with Chinese unit suffixes.
        if (iSecond <= 60)
            return iSecond + "秒";
        else if (iSecond > 60 && iSecond <= 3600)
            return (iSecond / 60) + "分钟";
        else
            return (iSecond / 3600) + "小时";
    }

    /// <summary>
    /// 时间(服务器时间) 转成 日期时间(本地)
    /// </summary>
    /// <param name="iSecond"></param>
    /// <param name="format"></param>
    /// <returns></returns>
    public static string TimeFormatToDate(int iSecond, string format = null)
    {
        System.DateTime startTime = new System.DateTime(1970, 1, 1);
        // The epoch DateTime has an unspecified kind, which ToLocalTime treats as UTC, so the
        // seconds are read as a Unix timestamp.
        startTime = startTime.AddSeconds(iSecond).ToLocalTime();

        if (format == null) return startTime.ToString("yyyy-MM-dd HH:mm:ss");
        return startTime.ToString(format);
    }
	
	/// <summary>
	/// rect的尺寸以宽度为基准进行适配屏幕缩放
	/// </summary>
	/// <param name="rect"></param>
	/// <returns></returns>
	public static Rect CalcRectScaleFromW(Rect rect)
	{
		float width = rect.width;
		// Keeps the width and scales the height by scaleX/scaleY, then re-centres on the original
		// centre. A 100x100 rect with scaleX 1.5 and scaleY 1.2 becomes 125 high and moves up by
		// 12.5.
		float height = rect.height / scaleY * scaleX;
		
		float xoff = (rect.width - width) * 0.5f + rect.x;
		float yoff = (rect.height - height) * 0.5f + rect.y;
		return new Rect(xoff, yoff, width, height);
	}

	/// <summary>
	/// rect的尺寸以高度为基准进行适配屏幕缩放
	/// </summary>
	/// <param name="rect"></param>
	/// <returns></returns>
	public static Rect CalcRectScaleFromH(Rect rect)
	{
		// Mirror of CalcRectScaleFromW: keeps the height, scales the width by scaleY/scaleX and
		// re-centres horizontally.
		float width = rect.width / scaleX * scaleY;
		float height = rect.height;
		
		float xoff = (rect.width - width) * 0.5f + rect.x;
		float yoff = (rect.height - height) * 0.5f + rect.y;
		return new Rect(xoff, yoff, width, height);
	}
	
	/// <summary>
	/// 截图 - 只对指定区域有效
	/// UI不会被影响 - 像玩家头顶的字体就不会被截到
	/// </summary>
	/// <param name="width"></param>
	/// <param name="height"></param>
	/// <param name="x">x起始坐标 默认0 -- 左下角 </param>
	/// <param name="y">y起始坐标 默认0 -- 左下角 </param>
	/// <param name="hideJoystick">是否隐藏2个虚拟摇杆</param>
	/// <returns></returns>
	public static IEnumerator PrintScreen(int width, int height, float x = 0, float y=0, bool hideJoystick = false)
	{
		//如果截图界面已存在则先关闭
		PrintScreenGUI printScreen = (PrintScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_PrintScreenGUI);
		// Hides the screenshot GUI, and the joysticks if asked, so they are not in the captured
		// frame.
		if(printScreen != null)
		{
			printScreen.SetActive(false);
		}
	    
	    //藏起摇杆          
	    if (hideJoystick && InputManager.joySticks != null)
	    {          
	        InputManager.joySticks.SetActive(false);                  
	    }        
	    		
		// Capture waits for the end of the frame so ReadPixels reads the fully rendered image.
		yield return new WaitForEndOfFrame();
		
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(x,
								y , 
								width,
								height), 0, 0);
		tex.Apply();		
		
		iScreenPrintCount++;
		// Names the file with the local timestamp plus the running counter, for example a name
		// ending in _3.
		string name = System.DateTime.Now.ToString("yyyyMMddHHmmss") +"_"+ iScreenPrintCount;
		
		try
		{
			File.WriteAllBytes(Resource.I_DIR + name + ".png" , tex.EncodeToPNG());
		
			//飘窗提醒
			TipsInfoGUI tipGUI = new TipsInfoGUI((int)LANGUAGEIDS.SUCCESSFULLY1, (int)LANGUAGEIDS.SUCCESSFULLY2, "拍照成功");
			Control.guiManager.OpenGUI(tipGUI);
		}
		catch (Exception)
		{
			string path = Resource.I_DIR;
			path = path.Replace("/image/" , string.Empty);			
			//弹出提醒需要手动创建文件夹
			ShowInfoGUI showInfoGUI = new ShowInfoGUI(false, string.Format("保存失败,请在{0}文件夹下手动创建image文件夹", path));
			Control.guiManager.OpenGUI(showInfoGUI);
			Control.guiManager.CloseGUI(GUIDef.GUI_PrintScreenGUI);
		}

		tex = null;
		
		// Looked up again because the catch block may have closed the GUI.
		printScreen = (PrintScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_PrintScreenGUI);
		if(printScreen != null)
		{
			printScreen.SetActive(true);
		}
		//截图完成显示摇杆
		if (hideJoystick && InputManager.joySticks != null)
		{
		    InputManager.joySticks.SetActive(true);
		}
	}

	/// <summary>
	/// 动画效果酱油
	/// </summary>
	/// <returns>The elastic ease out.</returns>
	/// <param name="t">十分之T秒效果</param>
	public static float TweenElasticEaseOut(float t, float p = 0.3f, float a = 1)
	{
		// t=1 returns exactly 1. An amplitude below 1 is forced to 1 with a quarter-period phase,
		// so t=0 gives sin(-π/2)+1 = 0. The curve then overshoots and settles toward 1.
		if((t /= 1) == 1)  return 1;
		if(p == 0f) p = 0.3f;
		float s = 0;
		if(a == 0f || a < 1)
		{
			a = 1;
			s = p / 4;
		}
		else
		{
			s = (float)(p / (2 * Math.PI) * Mathf.Asin (1 / a));
		}
		return (float)(a * Mathf.Pow(2, -10 * t) * Mathf.Sin ((t - s) * (2 * Mathf.PI) / p) + 1);
	}

	public static float TweenBackEaseOut(float t)
	{
		float overshoot = 1.70158f;
		// Shifts t to t-1: t=0 gives -1·(-2.70158+1.70158)+1 = 0 and t=1 gives 1. Values in
		// between rise above 1 before settling back.
		return 1*((t=t/1-1)*t*((overshoot+1)*t + overshoot) + 1) + 0;
	}

	public static float TweenBounceEaseOut (float t)
	{
		// Four parabolic segments, each reaching a higher floor: at t=1 the last one gives
		// 7.5625·(1/22)²+0.984375 = 1.
		if ((t /= 1) < (1/2.75f)) 
		{
			return 1*(7.5625f*t*t) + 0;
		} 
		else if (t < (2/2.75f)) 
		{
			return 1*(7.5625f*(t-=(1.5f/2.75f))*t + 0.75f) + 0;
		} 
		else if (t < (2.5f/2.75f)) 
		{
			return 1*(7.5625f*(t-=(2.25f/2.75f))*t + 0.9375f) + 0;
		} 
		else 
		{
			return 1*(7.5625f*(t-=(2.625f/2.75f))*t + 0.984375f) + 0;
		}
	}
	
	public static float TweenExpoEaseOut(float t)
	{
		// t=0 gives 0, but t=1 gives 1-2⁻¹⁰, just under 1, not exactly 1.
		return 1 * (-Mathf.Pow (2,-10*t / 1) + 1) + 0;
	}

	/// <summary>
	/// 航向角偏移
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <param name="destX"></param>
	/// <param name="destY"></param>
	public static void CoordinateConversion(float x, float y,out float destX, out float destY)
	{
		// Rotates (x, y) by the fixed angle and then adds the fixed translation.
		destX =  cosf * x - sinf * y + xTrans;
		destY = cosf *y + sinf *x + yTrans;
	}

	/// <summary>
	/// 获取文件的MD5
	/// </summary>
	/// <param name="fileName"></param>
	/// <returns></returns>
	public static string GetFileMD5(string fileName)
	{
		try
		{
			// Any exception, such as a missing file, leads to the empty catch and a null return.
			FileStream fs = new FileStream(fileName, FileMode.Open);
			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] retVal = md5.ComputeHash(fs);
			fs.Close();
		
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < retVal.Length; i++)
			{
				// Produces the 16-byte digest as 32 lowercase hex characters.
				sb.Append(retVal[i].ToString("x2"));
			}
			retVal = null;
			md5 = null;

			return sb.ToString();
		}
		catch (Exception)
		{
		}
		return null;
	}

	// 开关配置启用
	public static bool CheckEnable(int id)
	{
		Switcher switcher = null;
		
		// An id with no switcher is disabled. Channel, platform and version each match either the
		// wildcard -1 or the current value, compared as strings. The switch is on only when all
		// three match and enable is 1.
		if(Control.fightGUI.switchers.TryGetValue(id, out switcher))
		{
			if((switcher.channel == -1 || string.Equals(switcher.channel.ToString(),Config.CHANNEL)) &&
				(switcher.platform == -1 || string.Equals(switcher.platform.ToString(),((int)Application.platform).ToString())) &&
				(switcher.version == "-1" || string.Equals(switcher.version,Config.VERSION)))
			{
				if(switcher.enable == 1)
				{
					return true;
				}
				return false;
			}
		}
		return false;
	}

	// 简单加密算法
	public static string SimpleEncrypt(string src)
  	{
    	// Builds a 256-entry table and replaces each byte of the source, in the system default
    	// encoding, with the table entry at that byte's value. The output is decoded back with the
    	// same encoding.
    	byte[] srcBytes = System.Text.Encoding.Default.GetBytes(src);
    	System.Text.StringBuilder chars = new System.Text.StringBuilder();
    	for(int i = 0; i < 256; ++i)
		{
      		chars.Append((char) i);
		}

		string newChar = "%;ANjW&M#D>3ync?*]l[R/{)v4Iq9@Ff^dzxVQo.H'b_=+216Pwp$YZBJXSg<\"5s!Gi(7}\\mOrtE`Ck|a:~,U0K8Tuh-Le";
    	
		// The table is characters 0 to 32 unchanged, then the literal string, then characters from
		// 127 onward.
		string str = chars.ToString().Substring(0, 33) + newChar + chars.ToString().Substring(127);
		
    	byte[] bytes = new byte[srcBytes.Length];
    	for(int i = 0; i < srcBytes.Length; ++i)
    	{
      		bytes[i] = (byte)str[srcBytes[i]];
    	}

    	string destStr = System.Text.Encoding.Default.GetString(bytes);
    	return destStr;
 	}
	
	/// <summary>
	/// 密码编辑框实现 -- 安卓不支持
	/// </summary>
	/// <param name="position"></param>
	/// <param name="password"></param>
	/// <param name="maskChar"></param>
	/// <param name="maxLength"></param>
	/// <param name="style"></param>
	/// <returns></returns>
	public static string GUIPasswordField (Rect position, string password, char maskChar, int maxLength, GUIStyle style)
	{
		// Draws one asterisk per character over the field.
		GUI.Label( position, new String('*',password.Length), style );
		
		if (KeyBoard == null)
		{
			// An invisible button opens the keyboard, but only when no field holds it. The rect is
			// stored so later frames know which field owns the keyboard.
			if (GUI.Button(position, string.Empty, GUIStyle.none))
			{
				KeyBoard = TouchScreenKeyboard.Open(password, TouchScreenKeyboardType.Default, false, false, true);
				InputingStringRect = position;
			}
		}
		
		
		// Only the field whose rect equals the stored one reads keyboard text; other fields return
		// their password unchanged.
		if (InputingStringRect == position)
		{
			bool retact = false;
			
			if (KeyBoard != null)
			{
				// A newline or a finished keyboard ends editing. The newline is stripped first so
				// it never reaches the returned password.
				if (KeyBoard.text.Contains("\n") || KeyBoard.done)
				{
					KeyBoard.text = KeyBoard.text.Replace("\n",string.Empty);
					retact = true;
				}
				
				// Text longer than maxLength is cut back to maxLength on the keyboard itself.
				if (KeyBoard.text.Length > maxLength)
				{
					KeyBoard.text = KeyBoard.text.Remove(maxLength,KeyBoard.text.Length - maxLength);
				}
				
				
				password = KeyBoard.text;
				
				if (retact)
				{
					// Releases the keyboard and clears the owning rect so another field can open
					// it.
					KeyBoard.active = false;
					KeyBoard = null;
					InputingStringRect = new Rect(-1,-1,-1,-1);
				}
			}
		}
		
		return password;
	}
	
}
