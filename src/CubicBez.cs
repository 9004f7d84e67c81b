/*
 * Holds a cubic Bezier curve from st to en, bent by ctrl1 and ctrl2. It evaluates points and
 * tangents, and draws the handles, the curve and the tangent at t as gizmos.
 */
using UnityEngine;

// 三次ベ – カーブ
// パス点と制御点によってカーブを描く
[System.Serializable]
public class CubicBez
{
	public Vector3 st;
	public Vector3 en;
	public Vector3 ctrl1;
	public Vector3 ctrl2;

	public CubicBez(Vector3 st, Vector3 en, Vector3 ctrl1 ,Vector3 ctrl2)
	{
		this.st = st;
		this.en = en;
		this.ctrl1 = ctrl1;
		this.ctrl2 = ctrl2;
	}

	// ベジェ曲線を求めて座標を返す。
	public Vector3 Interp(float t)
	{
		float ot = 1 - t;
		// 式（1）, 式（2）
		return ot * ot * ot * st + 3 * ot * ot * t * ctrl1 + 3 * ot * t * t * ctrl2 + t * t * t * en;
	}
	
	// 移動値ベクトル　向きを求めるために使う。
	public Vector3 Velocity(float t)
	{
		// This is Interp's derivative expanded. At t = 0 it reduces to 3 * (ctrl1 - st), and at t
		// = 1 to 3 * (en - ctrl2).
		return (-3 * st + 9 * ctrl1 - 9 * ctrl2 + 3 * en) * t * t
		+ (6 * st - 12 * ctrl1 + 6 * ctrl2) * t
		- 3 * st + 3 * ctrl1;
	}
	
	public void GizmoDraw(float t)
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(st, ctrl1);
		Gizmos.DrawLine(ctrl2, en);
		Gizmos.color = Color.white;
		
		Vector3 prev = st;
		for (int i = 1; i <= 20; ++i)
		{
			float u = (float)i / 20;
			Vector3 p = Interp(u);
			Gizmos.DrawLine(p, prev);
			prev = p;
		}
		
		Gizmos.color = Color.blue;
		Vector3 p4 = Interp(t);
		Gizmos.DrawLine(p4, p4 + Velocity(t));
	}
}
