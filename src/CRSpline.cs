/*
 * Evaluates a Catmull-Rom spline. A global t in 0..1 is mapped onto one of pts.Length - 3 equal
 * sections, and each section uses four consecutive points. The curve runs from pts[1] to
 * pts[pts.Length - 2], so at least four points are needed.
 */
using UnityEngine;

[System.Serializable]
public class CRSpline
{
	public Vector3[] pts;
	
	public CRSpline(params Vector3[] pts)
	{
		this.pts = pts;
	}
	
	public Vector3 Interp(float t)
	{
		int numSections = pts.Length - 3;
		// Min keeps t = 1 in the last section with u = 1. For example, 6 points give 3 sections,
		// and t = 0.5 gives tSec 1 and u 0.5, using pts[1] to pts[4].
		int tSec = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
		float u = t * numSections - tSec;
		
		Vector3 a = pts[tSec];
		Vector3 b = pts[tSec + 1];
		Vector3 c = pts[tSec + 2];
		Vector3 d = pts[tSec + 3];
		
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}
	
	public Vector3 Velocity(float t)
	{
		int numSections = pts.Length - 3;
		int tSec = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
		float u = t * numSections - tSec;
		
		Vector3 a = pts[tSec];
		Vector3 b = pts[tSec + 1];
		Vector3 c = pts[tSec + 2];
		Vector3 d = pts[tSec + 3];
		
		// This is the derivative of Interp's cubic with respect to the local u, not the global t.
		return 1.5f * (-a + 3f * b - 3f * c + d) * (u * u) + (2f * a - 5f * b + 4f * c - d) * u + .5f * c - .5f * a;
	}
	
	public void GizmoDraw(float t)
	{
		Gizmos.color = Color.white;
		
		Vector3 prev = Interp(0);
		int num = pts.Length / 4;
		num = (num > 0 ? num : 1) * 15;
		num = num < 100 ? num : 100;
		for (int i = 1; i <= num; ++i)
		{
			float u = (float)i / (float)num;
			Vector3 p = Interp(u);
			Gizmos.DrawLine(p, prev);
			prev = p;
		}
	}
}
