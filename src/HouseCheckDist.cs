/*
 * Each frame, compares this object's distance to the player with showDist, looking the player up
 * by tag until one is found. Only when the object crosses that range does it ask an
 * AutoTransparent component, added on demand, to fade in or out.
 */
using UnityEngine;


public class HouseCheckDist : MonoBehaviour
{
    public float showDist;
    private bool isInDistance = true;
    void Awake()
    {
    }
    void Start()
    {
        // Copied once in Start, so later changes to Distance.fHouseDist do not reach existing
        // objects.
        showDist = Distance.fHouseDist;
    }
    void Update()
    {
        bool oldInDistance = isInDistance;
        if(Distance.player!=null)
        {
            float distance = Vector3.Distance(transform.position, Distance.player.transform.position);
            if (distance >= showDist)
            {
				if(!gameObject.renderer.enabled)
					return ;
                isInDistance = false;
            }
            else
            {
                isInDistance = true;
            }
        }
		else
		{
			Distance.player = GameObject.FindWithTag("Player");
		}

        if (oldInDistance != isInDistance)
        {
			AutoTransparent auto=gameObject.GetComponent<AutoTransparent>();
			if(auto==null)
			{
				auto=gameObject.gameObject.AddComponent<AutoTransparent>();
			}
			auto.Fade(isInDistance);
        }
    }
}
