using UnityEngine;

public class ScrollControl {	
	
	private Vector2 startmovePosition;
	private float touchSpeed;
	private bool isStartmove = false;
	private float startmovetime;
	private bool iskeepmoving = false;
	private bool isendmove = false;
	
	private float slidery = 0;
	
	private bool havestorestartmovetime = false;
	private float messspeed;
	private float storehavemovetimeleft = 0;
	
	private Vector2 prevposition = new Vector2();

	public ScrollControl()
	{
		
	}

	/// <summary>	
    /// 竖直滚动处理 
    /// </summary>   
	public float VerticalScroll(float scrollheight)
	{
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				// The reference point is taken when the drag starts; drag deltas are then measured
				// from the previous frame's position.
				if(Time.time - storehavemovetimeleft > 0.15f)
				{
					iskeepmoving = true;
					storehavemovetimeleft = Time.time;
				}
				
				isStartmove = true;
				if(! havestorestartmovetime)
				{
					startmovetime = Time.time;
					havestorestartmovetime = true;	
					startmovePosition = Input.GetTouch(0).position;
					prevposition = Input.GetTouch(0).position;
				}		
			}
			else if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
			{
				if(isStartmove)
				{
					isStartmove = false;
					isendmove = true;
					
					Vector2 endTouchPosition = Input.GetTouch(0).position;
					// Release speed is the vertical distance moved over the elapsed time, divided
					// by 6. Note that startmovePosition is taken when the drag starts, so the distance
					// covers the whole drag.
					touchSpeed = (endTouchPosition - startmovePosition).y / (Time.time - startmovetime) / 6.0f;
					// Each frame removes a tenth of the starting speed, so coasting stops after
					// about ten frames unless an edge is reached first.
					messspeed = touchSpeed * 0.1f;
				}
					
				storehavemovetimeleft = 0;
				startmovetime = 0;
				iskeepmoving = false;
				startmovePosition.y = 0;
				havestorestartmovetime = false;
			}
		}

		if(isendmove && !iskeepmoving)
		{
			if(touchSpeed != 0)
			{
				// touchSpeed is clamped at zero once it would change sign, which ends coasting, and the
				// edge clamps below also stop it.
				slidery = slidery + touchSpeed+0.0f;
				touchSpeed -= messspeed;
				if(touchSpeed * messspeed <= 0)
				{
					touchSpeed = 0;
					isendmove = false;
				}
				if(slidery >= scrollheight)
				{
					slidery= scrollheight;
					isendmove = false;
					touchSpeed = 0;
				}
				else if(slidery <= 0)
				{
					slidery = 0;
					isendmove = false;
					touchSpeed = 0;
				}
			}			
		}
		else if(iskeepmoving)
		{
			// Tracks the finger directly, clamped to the range 0 to scrollheight.
			slidery = slidery + (Input.GetTouch(0).position - prevposition).y;
			prevposition = Input.GetTouch(0).position;
			if(slidery >= scrollheight)
			{
				slidery = scrollheight;
			}
			else if(slidery <= 0)
			{
				slidery = 0;
			}
		}
		
		return slidery;	
	}
}
