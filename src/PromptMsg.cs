/*
 * Base type for floating prompt messages, meant to be specialized by overriding Action,
 * CalculatePos and Draw. The base versions return -1, return an empty Rect and draw nothing. state
 * starts at STATE_DELAY, and the STATE_ constants list the values it can take.
 */
using UnityEngine;

public class PromptMsg
{
	public const int STATE_DELAY = 0; 		//延迟开始状态	
	public const int STATE_DRAW = 1; 		//正常显示状态	
	public const int STATE_OVER = 2; 		//结束状态
	public const int STATE_DELAY_END = 3; 	//延时终止状态
	public const int STATE_WAIT= 4;			//等待状态
	
	public int state = PromptMsg.STATE_DELAY;
	public EMsgType msgType;	//消息类型
	protected Rect rPos;		//位置大小
	protected const float ALL_UP_DIS = 88;	//上飘轨迹总高度
	protected const float ALL_UP_TIME = 1f;	//上飘轨迹总时间	
	protected float fStartY;
	protected float fStartX;
	protected float fStartTime;
	protected float fDelay;
	protected float fDuration;	//持续时间
	protected float iScaleSize = 1.0f;  //缩放尺寸
	
	public virtual int Action()
	{
		return -1;
	}
	
	/// <summary>
	/// This setter is write-only and accumulates: assigning 20 moves fStartY up by 20 more each
	/// time it is set.
	/// </summary>
	public float PosY
	{
		set{
			fStartY -= value;
		}
	}

	/// <summary>
	/// Gives the lower edge of rPos. This class never sets rPos, so the value stays 0 until a
	/// subclass fills it.
	/// </summary>
	public float Bottom
	{
		get{
			return rPos.y + rPos.height;
		}
	}

	//计算文本渲染效果
	public virtual Rect CalculatePos(Rect nameRect, float height = 0)
	{
		return new Rect();
	}
	
	public virtual void Draw()
	{
		
	}
}
