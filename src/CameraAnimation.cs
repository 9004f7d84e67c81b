/*
 * Runs scripted camera moves. The base class records Time.time in Play, finds the camera tagged
 * MainCamera, and turns elapsed time over duration into a 0–1 Percent that ends playback once it
 * passes 1. CameraCloseup interpolates distance, orbit angles and look-at point around its object
 * every frame, while CameraCut jumps through fixed position and rotation pairs for cutTime seconds
 * each. Both build 1x1 fade textures in Start, draw them full screen in OnGUI, and draw editor
 * gizmos when selected.
 */
using System.Collections.Generic;
using UnityEngine;

// 摄像机动画基类
public abstract class CameraAnimationBase : MonoBehaviour
{
	// 种类
	public CameraAnimationType TYPE = CameraAnimationType.CAT_BASE;

	// 开始结束需要的黑场效果时间
	public float duration = 1.0f;
	public float startTime = 0.0f;	

	// 动画开始播放的时间	
	protected float playTime = 0.0f;
	
	// 是否正在播放
	protected bool isPlaying = false;
	
	// 是否播放结束
	protected bool isEnded = false;

	protected Camera mainCamera = null;

	//摄像机动画编辑用的
	public float currEditTime = 0.0f;
	public bool bIsStartFade = false;
	public Color clrStart = Color.black;
	protected Texture2D stColor;

	public bool bIsEndFade = false;
	public Color clrEnd = Color.black;
	protected Texture2D etColor;

	public CameraAnimationBase()
	{
		duration = 1.0f;
		startTime = 0.0f;

		playTime = 0.0f;
		isPlaying = false;
	}

	/// <summary>
	/// Copies only duration and startTime; playback state always starts fresh.
	/// </summary>
	public CameraAnimationBase(CameraAnimationBase ca)
	{
		if(ca != null)
		{
			duration = ca.duration;
			startTime = ca.startTime;

			playTime = 0.0f;
			isPlaying = false;
		}
		else
		{
			duration = 1.0f;
			startTime = 0.0f;

			playTime = 0.0f;
			isPlaying = false;
		}
	}
	
	protected virtual void Start()
	{
		GameObject mainCameraObj = GameObject.FindWithTag("MainCamera");
		if(mainCameraObj)
			mainCamera = mainCameraObj.GetComponent<Camera>();
	}
	
	/// <summary>
	/// Looks the camera up again on every Play, so a main camera created after Start is still
	/// found.
	/// </summary>
	public virtual void Play()
	{
		isPlaying = true;
		playTime = Time.time;

		GameObject mainCameraObj = GameObject.FindWithTag("MainCamera");
		if(mainCameraObj)
			mainCamera = mainCameraObj.GetComponent<Camera>();
	}
	
	public virtual void Stop()
	{
		isPlaying = false;
		isEnded = true;
	}
	
	public bool IsDone{ 
		get
		{
			return !isPlaying;
		}		
	}

	public float Percent{
		get{
			// Reading Percent has a side effect: past the end it clamps to 1 and stops playback.
			// With duration 4, it returns 0.25 one second after Play; at five seconds it returns 1
			// and the animation counts as ended.
			float percent = (Time.time - playTime) / duration;
			if(percent < 0)
			{
				return 0;
			}
			else if(percent > 1)
			{
				isPlaying = false;
				isEnded = true;
				percent = 1;
			}
			
			return percent;
		}
	}

	// 编辑时绘制一些示意图
	public abstract void DrawGizmo();
	
	/// <summary>
	/// Unity calls this in the editor only while the object is selected.
	/// </summary>
	void OnDrawGizmosSelected()
	{
		DrawGizmo();
	}

}

// 特写动画，可以用来表现一个动画过程的处理 一条平滑的摄像机轨迹动画处理。
public class CameraCloseup : CameraAnimationBase
{
	// 镜头相对于动画节点的距离
	public float cameraDisS = 2.0f;
	public float cameraDisE = 2.0f;

	// 观察点
	public Vector3 lookAtS = Vector3.zero;
	public Vector3 lookAtE = Vector3.zero;

	// 镜头相对于动画节点的高低角度
	public Vector3 cameraAngleS = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 cameraAngleE = new Vector3(0.0f, 0.0f, 0.0f);


	protected override void Start()
	{ 
		if(bIsStartFade)
		{
			stColor = new Texture2D(1,1,TextureFormat.RGBA32,false);
			stColor.SetPixel(0, 0, clrStart);
			stColor.Apply();
		}
		
		if(bIsEndFade)
		{
			etColor = new Texture2D(1,1,TextureFormat.RGBA32,false);
			etColor.SetPixel(0, 0, clrEnd);
			etColor.Apply();
		}

		GameObject mainCameraObj = GameObject.FindWithTag("MainCamera");
		if(mainCameraObj)
			mainCamera = mainCameraObj.GetComponent<Camera>();
	}
	
	void OnGUI()
	{
		// isEnded keeps the fade drawing after playback stops, so the end fade can stay on screen.
		if(isPlaying || isEnded)
		{
			UpdateFade();
		}
	}

	void UpdateFade()
	{
		if(bIsStartFade)
		{
			const float effectTime = 1.0f;
			
			// The start fade goes from opaque to clear over one second, beginning startTime
			// seconds after Play. With startTime 0, alpha is 0.75 a quarter second in.
			float a = 1.0f - (Time.time - startTime - playTime) / effectTime;
			if(a > 0)
			{
				GUI.color = new Color(1.0f, 1.0f, 1.0f, a);
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), stColor, ScaleMode.StretchToFill, true);
				GUI.color = Color.white;
			}
		}

		if(bIsEndFade)
		{
			const float effectTime = 1.0f;
			
			// The end fade rises as less than one second of duration remains. With duration 5 and
			// 4.5 s elapsed, alpha is 0.5.
			float a = 1.0f - (duration - (Time.time - startTime - playTime)) / effectTime;
			if(a > 0 || isEnded)
			{
				GUI.color = new Color(1.0f, 1.0f, 1.0f, a);
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), etColor, ScaleMode.StretchToFill, true);
				GUI.color = Color.white;
			}
		}
	}

	// 暂时最先进的想法
	void Update()
	{
		if(this.isPlaying && this.mainCamera)
		{
			UpdateCamera(mainCamera, transform.position, Percent);
		}
	}

	
	public void UpdateCamera(Camera cam, Vector3 lookAt, float per)
	{
		// Forces both distances to stay positive, so the interpolated distance never drops to zero
		// or below.
		if(this.cameraDisS <= 0.0f)
		{
			this.cameraDisS = 0.001f;
		}
		
		if(this.cameraDisE <= 0.0f)
		{
			this.cameraDisE = 0.001f;
		}
		
		// The offset is computed around the origin: forward times the interpolated distance,
		// rotated by the interpolated Euler angles. The look rotation is taken in those same
		// object-relative coordinates before lookAt is added, so the order of these steps matters.
		Vector3 v3 = Vector3.forward * (this.cameraDisS + (this.cameraDisE - this.cameraDisS) * per);
		
		// 位置
		cam.transform.position = Quaternion.Euler(this.cameraAngleS + (this.cameraAngleE - this.cameraAngleS) * per)*v3;      
		
		// 角度
		cam.transform.rotation = Quaternion.LookRotation((lookAtE - lookAtS) * per + lookAtS - cam.transform.position);
		
		// 偏移
		cam.transform.position += lookAt;
	}

	public override void DrawGizmo()
	{
		// While not playing, the scene camera is posed at currEditTime so the editor previews that
		// moment; a running animation is left alone.
		if(this.isPlaying)
		{
			return;
		}

		UpdateCamera(Camera.main, transform.position, currEditTime);
		
		// Approximates the orbit path with 20 straight segments, from per 0 to per 1 in steps of
		// 0.05.
		for(int i = 0;i < 20; ++i)
		{
			float per = i / 20.0f;
			float per1 = (i + 1.0f) / 20.0f;
			
			Vector3 v3 = Vector3.forward * (this.cameraDisS + (this.cameraDisE - this.cameraDisS) * per);
			Vector3 v3Diff = Quaternion.Euler(this.cameraAngleS + (this.cameraAngleE - this.cameraAngleS) * per)*v3 + transform.position;
			Vector3 v3_1 = Vector3.forward * (this.cameraDisS + (this.cameraDisE - this.cameraDisS) * per1);
			Vector3 v3Diff_1 = Quaternion.Euler(this.cameraAngleS + (this.cameraAngleE - this.cameraAngleS) * per1)*v3_1+ transform.position;
			
			Gizmos.color = Color.white;
			Gizmos.DrawLine(v3Diff, v3Diff_1);
		}
		
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(transform.position + this.lookAtS, transform.position + this.lookAtE);
		
		Vector3 curLook = transform.position + (this.lookAtS + (this.lookAtE - this.lookAtS) * currEditTime);
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(Camera.main.transform.position, curLook);
	}
}

// cut 类型动画，类似播放幻灯片效果，多个镜头之间的切换
public class CameraCut : CameraAnimationBase
{
	public List<Vector3> posList = new List<Vector3>();
	public List<Quaternion> lookList = new List<Quaternion>();
	public float cutTime = 2.0f;

	protected override void Start()
	{ 
		if(bIsStartFade)
		{
			stColor = new Texture2D(1,1,TextureFormat.RGBA32,false);
			stColor.SetPixel(0, 0, clrStart);
			stColor.Apply();
		}
		
		if(bIsEndFade)
		{
			etColor = new Texture2D(1,1,TextureFormat.RGBA32,false);
			etColor.SetPixel(0, 0, clrEnd);
			etColor.Apply();
		}
		// Total length is one cutTime per shot: three positions at 2 s each give 6 s.
		this.duration = cutTime * this.posList.Count;

		GameObject mainCameraObj = GameObject.FindWithTag("MainCamera");
		if(mainCameraObj)
			mainCamera = mainCameraObj.GetComponent<Camera>();
	}

	void Update()
	{
		if(this.isPlaying && this.mainCamera)
		{
			UpdateCamera(this.mainCamera, Percent);
		}
	}

	void OnGUI()
	{
		if(isPlaying || isEnded)
		{
			UpdateFade();
		}
	}

	// 这里有个问题， pos/look每个切换都需要转帧，导致黑屏持续过长
	void UpdateFade()
	{
		// Alpha is 1 at each shot boundary, where the sine is zero, and 0 in the middle of a shot.
		// Each cut is therefore hidden behind the fade texture: the start texture while playing,
		// the end texture afterwards.
		float alphaV = 1.0f - Mathf.Abs(Mathf.Sin(Percent*Mathf.PI*this.posList.Count));
		if((bIsStartFade && isPlaying) || (bIsEndFade && !isPlaying))
		{
			GUI.color = new Color(1.0f, 1.0f, 1.0f, alphaV);
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), isPlaying ? this.stColor : this.etColor, ScaleMode.StretchToFill, true);
			GUI.color = Color.white;
		}
	}

	public void UpdateCamera(Camera cam, float per)
	{
		// Percent times the shot count, floored and capped at the last index. With 3 shots, per
		// 0.5 gives index 1 and per 1 gives 3, capped to 2. lookList needs at least as many
		// entries as posList.
		int index = Mathf.Min((int)(per / (1.0f / posList.Count)), posList.Count-1);
		cam.transform.position = posList[index];
		cam.transform.rotation = lookList[index];
	}

	// 没有额外处理
	public override void DrawGizmo()
	{
	}
}
