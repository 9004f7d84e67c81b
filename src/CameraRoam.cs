/*
 * Moves the main camera along a CRSpline built from posNode while the animation plays, and can
 * cover the screen with a start or end fade. Start makes one-pixel fade textures and finds the
 * camera tagged MainCamera; Play builds the spline. Update then feeds the base class's Percent
 * into UpdateCamera each frame, which sets the position from the spline and the rotation from the
 * spline's direction or from blended rotNode entries. OnGUI draws the fades while playing and
 * after the end, timed from startTime, playTime and duration.
 */
using System.Collections.Generic;
using UnityEngine;

// 漫游动画，摄像机沿着路径节点平滑移动
public class CameraRoam : CameraAnimationBase
{
	// 路径节点（至少两个）
	public List<Vector3> posNode = new List<Vector3>() { Vector3.zero, Vector3.zero };

	// 每个路径节点上的朝向，autoRotation为false时使用
	public List<Quaternion> rotNode = new List<Quaternion>() { Quaternion.identity, Quaternion.identity };

	// 是否沿着路径的方向自动转向
	public bool autoRotation = true;

	/// <summary>
	/// Rebuilt by Play so edits to posNode take effect; UpdateCamera builds it if Play has not.
	/// </summary>
	private CRSpline spline;

	public CameraRoam()
	{
		TYPE = CameraAnimationType.CAT_ROAM;
	}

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

	public override void Play()
	{
		base.Play();
		spline = BuildSpline();
	}

	/// <summary>
	/// The end nodes are doubled so the curve starts at the first node and ends at the last one.
	/// </summary>
	CRSpline BuildSpline()
	{
		// Three nodes A, B and C give the 5 points A, A, B, C, C.
		Vector3[] pts = new Vector3[posNode.Count + 2];
		pts[0] = posNode[0];
		for(int i = 0; i < posNode.Count; i++)
		{
			pts[i + 1] = posNode[i];
		}
		pts[pts.Length - 1] = posNode[posNode.Count - 1];
		return new CRSpline(pts);
	}

	void OnGUI()
	{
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

			// Alpha falls from 1 to 0 over the first second: 0.25 s into the run it is 0.75.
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

			// Alpha rises from 0 one second before duration to 1 at duration; for example,
			// duration 5 at 4.5 s gives 0.5, and after the end it keeps drawing.
			float a = 1.0f - (duration - (Time.time - startTime - playTime)) / effectTime;
			if(a > 0 || isEnded)
			{
				GUI.color = new Color(1.0f, 1.0f, 1.0f, a);
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), etColor, ScaleMode.StretchToFill, true);
				GUI.color = Color.white;
			}
		}
	}

	void Update()
	{
		if(this.isPlaying && this.mainCamera)
		{
			UpdateCamera(this.mainCamera, Percent);
		}
	}

	public void UpdateCamera(Camera cam, float per)
	{
		if(spline == null)
		{
			spline = BuildSpline();
		}
		cam.transform.position = spline.Interp(per);

		if(autoRotation)
		{
			Vector3 dir = spline.Velocity(per);
			// A near-zero velocity would give LookRotation no direction, so the last rotation is
			// kept.
			if(dir.sqrMagnitude > 0.0001f)
			{
				cam.transform.rotation = Quaternion.LookRotation(dir);
			}
		}
		else if(rotNode != null && rotNode.Count > 0)
		{
			// Between two nodes the facing direction is blended over that node's share of the path.
			if(rotNode.Count == 1)
			{
				cam.transform.rotation = rotNode[0];
				return;
			}
			// With 3 nodes and per 0.75, f = 1.5, index 1, blending halfway from node 1 to node 2;
			// at per 1, f = 2 is clamped to index 1 with a weight of 1.
			float f = per * (rotNode.Count - 1);
			int index = Mathf.Min((int)f, rotNode.Count - 2);
			Vector3 from = rotNode[index] * Vector3.forward;
			Vector3 to = rotNode[index + 1] * Vector3.forward;
			Vector3 look = from + (to - from) * (f - index);
			if(look.sqrMagnitude > 0.0001f)
			{
				cam.transform.rotation = Quaternion.LookRotation(look);
			}
			else
			{
				// When the two forward vectors cancel out, the later node's rotation is used.
				cam.transform.rotation = rotNode[index + 1];
			}
		}
	}

	public override void DrawGizmo()
	{
		if(posNode == null || posNode.Count < 2)
		{
			return;
		}
		// A fresh spline is built for every gizmo draw, so editor edits show at once.
		BuildSpline().GizmoDraw(currEditTime);
	}
}
