/*
 * Switches a wall between two states by toggling its box collider and the particle emission in its
 * children. Awake finds the open and close clips by name, plays the open clip once and applies
 * state 0.
 */
using UnityEngine;

public class WallState : MonoBehaviour,IEventBehaviour
{
	private string strCloseClip;
	private string strOpenClip;
	BoxCollider box;
	ParticleSystem[] particles;
	// Use this for initialization
	void Awake()
	{
		box = GetComponent<BoxCollider>();
		particles = GetComponentsInChildren<ParticleSystem>();
		
		if(animation != null)
		{
			foreach(AnimationState ani in animation)
			{
				// Clip names are matched by substring. A name matching both counts as open, and
				// when several names match, the last one enumerated is kept.
				if(ani.name.Contains("kai"))
				{
					strOpenClip = ani.name;
				}
				else if(ani.name.Contains("guan"))
				{
					strCloseClip = ani.name;
				}
			}
			
			if(animation[strOpenClip]!= null)
			{
				animation[strOpenClip].wrapMode = WrapMode.Once;
        		animation.Play (strOpenClip);
			}
			
			ChangeState(0);
		}
		else
		{
			gameObject.AddComponent<Animation>();
		}
	}
	
	void Update()
	{
	}
	
    public void ChangeState( byte state)
    {
		// State 0 turns on the collider and emission. State 1 turns both off and plays the close
		// clip, held on its last frame. Other values change nothing.
		if(state == 0)
		{
			if(box)
			{
				box.enabled = true;
			}
			
			if(particles != null)
			{
				for(int ii = 0; ii < particles.Length; ii++)
				{
					if(particles[ii] != null)
					{
						if(particles[ii].enableEmission == false)
						{
							particles[ii].enableEmission = true;
						}
					}
				}
			}
		}
		else if(state == 1)
		{
			if(box)
			{
				box.enabled = false;
			}
			
			if(particles != null)
			{
				for(int ii = 0; ii < particles.Length; ii++)
				{
					if(particles[ii] != null)
					{
						if(particles[ii].enableEmission)
						{
							particles[ii].enableEmission = false;
						}
					}
				}
			}
			
			if(animation[strCloseClip])
			{
				animation[strCloseClip].wrapMode = WrapMode.ClampForever;
        		animation.Play (strCloseClip);
			}
		}
    }
    
    public void InitData(BornSync born)
    {
    }
}
