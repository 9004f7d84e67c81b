/*
 * Scrolls four textures on this renderer's material instance. Their offsets are fixed by
 * scrollSpeed and Time.time, each at its own rate.
 */
using UnityEngine;
	
public class UVScroller_water : MonoBehaviour
{
	public float scrollSpeed = -0.1f;
		
	// Use this for initialization
	void Start()
	{
	}
		
	// Update is called once per frame
	void Update()
	{
		// For example, at scrollSpeed -0.1 and Time.time 10 the offset is -1, so _MainTex moves to
		// (-0.5, -1) and _LightMap to (-0.05, -1).
		float offset = Time.time* scrollSpeed;
		renderer.material.SetTextureOffset ("_LightMap",new Vector2(offset/20, offset));
		Material render= renderer.material;
		render.SetTextureOffset ("_MainTex",  new Vector2(offset*0.5f,offset*1));
		render.SetTextureOffset ("_HeightTex",new Vector2(offset/2,offset));
		render.SetTextureOffset ("_FoamTex",  new Vector2(offset/4,offset*1));
	}
}
