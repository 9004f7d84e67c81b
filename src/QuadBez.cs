/*
 * A quadratic Bezier curve from st to en, pulled toward ctrl. It offers point, tangent and gizmo
 * drawing in the same form as the cubic version.
 */
using UnityEngine;

// 二次ベ – カーブ
[System.Serializable]
public class QuadBez
{
	public Vector3 st;
	public Vector3 en;
	public Vector3 ctrl;
	
	public QuadBez(Vector3 st, Vector3 en, Vector3 ctrl)
	{
		this.st = st;
		this.en = en;
		this.ctrl = ctrl;
	}
	
	public Vector3 Interp(float t)
	{
		float ot = 1 - t;
		return ot * ot * st + 2 * ot * t * ctrl + t * t * en;
	}
	
	// 速度ベクトル
	public Vector3 Velocity(float t)
	{
		// This is Interp's derivative. It is 2 * (ctrl - st) at t = 0 and 2 * (en - ctrl) at t =
		// 1, and changes linearly in between.
		return (2 * st - 4 * ctrl + 2 * en) * t + 2 * ctrl - 2 * st;
	}
	
	public void GizmoDraw(float t)
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(st, ctrl);
		Gizmos.DrawLine(ctrl, en);
		Gizmos.color = Color.white;
		
		Vector3 prev = st;
		// The curve is drawn as 20 straight segments.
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
