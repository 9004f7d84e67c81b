/*
 * Mount holds a mount's stats, scene objects and visual variants. MountVisualize lists the
 * attached models of one variant, and its static helpers copy an attachment array or extract the
 * attachment positions.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 坐骑类
/// </summary>
public class Mount
{
	public int iRealId;
	public int iTemplateId;
	public string strName;
	public string strIcon;
	public string strModel;
	public float fMinSpeed;
	public float fMaxSpeed;
	public float fFightCoefficient;
	public bool isBattle;
	public float fSurTime;
	
	public long recordTime;
	
	public float fScale = 1;
	
	public Color skinColor = Color.white;
	
	public Dictionary<EPosition,GameObject> extraVisual = new Dictionary<EPosition, GameObject>();
	
	public GameObject modelShow;
	
	public Texture2D tex;
	
	public MountVisualize[] visualize;
	
	public int iCurrVisualize;
	
	public int iSelectedVisualize;
	
	public int iLastSelectedVisualize;
}

public class MountVisualize
{
	public string strTex;
	
	public MountBlindVisual[] blindVisuals;
	
	
	/// <summary>
	/// Returns null for null input. Otherwise it builds a new array of fresh MountBlindVisual
	/// objects copied field by field, dropping null entries, so the result can be shorter than the
	/// input.
	/// </summary>
	public static MountBlindVisual[] CloneBlindVisual(MountBlindVisual[] visual)
	{
		if( visual == null )
		{
			return null;
		}
		
		List<MountBlindVisual> visuals = new List<MountBlindVisual>();
		
		foreach( MountBlindVisual v in visual )
		{
			if( v == null )
			{
				continue;
			}
			
			MountBlindVisual vv = new MountBlindVisual();
			vv.blindPos = v.blindPos;
			vv.strModel = v.strModel;
			visuals.Add(vv);
		}
		return visuals.ToArray();
	}
	
	/// <summary>
	/// Collects the blindPos of each non-null entry in order, keeping duplicates; null input gives
	/// null.
	/// </summary>
	public static List<byte> ComputeLink(MountBlindVisual[] blindVisuals)
	{
		if( blindVisuals == null )
		{
			return null;
		}		
		List<byte> links = new List<byte>();
		
		foreach( MountBlindVisual v in blindVisuals )
		{
			if( v == null )
			{
				continue;
			}
			
			links.Add(v.blindPos);
		}
		
		return links;
	}
}

public class MountBlindVisual
{
	public string strModel;
	
	public byte blindPos;
}
