/*
 * When the timer fires, clears lt on the FeteManager.libaos entry with the stored id, if that
 * entry exists.
 */
using UnityEngine;

public class LiboTimer : EventTimer
{
	private int libao;

	public LiboTimer (int endTime, bool isRemove,int libaoid) 
		: base (endTime, isRemove)
	{
		libao = libaoid;
	}

	public override void OnTimeUp ()
	{	
		LiBao outLibao;
		if(FeteManager.libaos.TryGetValue (libao, out outLibao))
		{
			outLibao.lt = null;
		}
	}
}
