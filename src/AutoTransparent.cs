/*
 * Fades a renderer hierarchy in or out by switching every material to a transparent shader and
 * stepping its alpha each frame, then putting the original shared materials back. Awake collects
 * the renderers, saves their shared materials and hides them. Fade picks a direction and prepares
 * per-renderer material instances. Update then drives UpdateFade until the target alpha is
 * reached. Repeated calls in the same direction are ignored, so callers may call Fade freely.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoTransparent : MonoBehaviour 
{
	/// <summary>
	/// Renderers on this object and its children, each listed once.
	/// </summary>
	private List<Renderer> renderers = new List<Renderer>();
    /// <summary>
    /// Original shared materials for each renderer, restored when a fade completes.
    /// </summary>
    private Dictionary<Renderer, Material[]> sharedMaterials = new Dictionary<Renderer, Material[]>();
	private float transparency = 0.2f;		
	private bool isInstanceMaterial;
	/// <summary>
	/// 0 untouched, 1 fading in, 2 fading out, -1 fully in, -2 fully out; Update runs UpdateFade
	/// only while this is positive.
	/// </summary>
	private int fadeState=0;
	private float m_fTime=1f;
	
	private void Awake()
	{
		Renderer[] rs = GetComponents<Renderer>();
		renderers.AddRange(rs);
		// GetComponentsInChildren also returns this object's own renderers, so the Contains check
		// keeps each renderer in the list once.
		rs = GetComponentsInChildren<Renderer>();
		foreach (Renderer r in rs)
		{
			if (!renderers.Contains(r)) renderers.Add(r);
		}
        foreach (Renderer renderer in renderers)
        {
            if (!sharedMaterials.ContainsKey(renderer))
            {
                sharedMaterials.Add(renderer, renderer.sharedMaterials);
            }
            // Objects start hidden; only a fade-in turns them back on.
            renderer.enabled = false;
        }
	}
	public void Fade(bool bIn,float ftime=1f)
	{
        if (bIn) 
        {
            // Ignores a fade-in that is running or already finished, so callers can ask every
            // frame.
            if (fadeState == -1 || fadeState == 1) return;
            // A fade-in starts fully clear and a fade-out starts opaque.
            transparency = 0.0f;
	        fadeState = 1;
			foreach (Renderer renderer in renderers)
			{
				renderer.enabled = true;
			}
		}
        else
        {
            if (fadeState == -2 || fadeState == 2) return;
			transparency = 1.0f;
	        fadeState = 2;
        }
        foreach (Renderer renderer in renderers)
        {
            // Reading renderer.materials gives per-renderer instances, so the alpha changes below
            // do not touch materials shared with other objects.
            for (int i = 0; i < renderer.materials.Length; i++)
            {
                renderer.materials[i].CopyPropertiesFromMaterial(renderer.sharedMaterials[i]);
                renderer.materials[i].shader = Shader.Find("Transparent/Diffuse");
            }
        }
		// Only the sign of ftime matters. Above zero, the alpha moves by 2 per second, about half
		// a second end to end; at zero or below it jumps to the end value on the next frame.
		m_fTime=ftime;
		isInstanceMaterial = true;
	}

    private void UpdateFade()
    {
        switch (fadeState)
        {
            case 1:
                if (transparency < 1.0f)
                {
                    foreach (Renderer renderer in renderers)
                    {
                        for (int i = 0; i < renderer.materials.Length; i++)
                        {
                            // Keeps the RGB values and writes only the alpha.
                            renderer.materials[i].color = new Color(renderer.materials[i].color.r, renderer.materials[i].color.g, renderer.materials[i].color.b, transparency);
                        }
                    }
                }
                else
                {
                    foreach (Renderer renderer in renderers)
                    {
                        if(isInstanceMaterial)
                        {
                            for (int i = 0; i < renderer.sharedMaterials.Length;i++ )
                            {
                                // Removes the temporary instances before the saved materials go
                                // back on.
                                DestroyImmediate(renderer.sharedMaterials[i]);
                            }
                        }
                        renderer.sharedMaterials = sharedMaterials[renderer];
                    }
                    isInstanceMaterial = false;
					fadeState = -1;
                }
				// Example: at 60 fps the alpha rises by about 0.033 a frame, so from 0 it reaches
				// 1 after about 30 frames, and the frame after that restores the originals.
				if(m_fTime>0.0f)
					transparency += Time.deltaTime * 2.0f;
				else
				{
					transparency=1.0f;
				}
                break;
            case 2:
                if (transparency > 0.0f)
                {
                    foreach (Renderer renderer in renderers)
                    {
                        for (int i = 0; i < renderer.materials.Length; i++)
                        {
                            renderer.materials[i].color = new Color(renderer.materials[i].color.r, renderer.materials[i].color.g, renderer.materials[i].color.b, transparency);
                        }
                    }
                }
                else
                {
                    foreach (Renderer renderer in renderers)
                    {
                        if (isInstanceMaterial)
                        {
                            for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                            {
                                DestroyImmediate(renderer.sharedMaterials[i]);
                            }
                        }
                        renderer.sharedMaterials = sharedMaterials[renderer];
                    }
                    foreach (Renderer renderer in renderers)
                    {
                        // A finished fade-out leaves the object hidden, as Awake did.
                        renderer.enabled = false;
                    }
                    isInstanceMaterial = false;
					fadeState = -2;
                }
				if(m_fTime>0.0f)
					 transparency -= Time.deltaTime * 2.0f;
				else
				{
					transparency=0.0f;
				}
                break;
		}
	}
	
	private void Update()
	{
		if(fadeState>0)
			UpdateFade();
	}
}
