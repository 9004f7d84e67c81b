/*
 * Each frame, in edit mode as well as in play, this clamps gameQuality to 200..499 and caps the
 * shader LOD at that value. It also passes a light direction to the water material.
 */
using UnityEngine;
 
[ExecuteInEditMode]
public class WaterShaderHelper : MonoBehaviour
{
   public Transform lightDir;
   
   public int gameQuality = 300;
	
	// Use this for initialization
    void Start()
    {
    }
	
	// Update is called once per frame
    void Update()
    {
        Material curMaterial = renderer.material;
        if (gameQuality < 200)
        {
            gameQuality = 200;
        }

        if (gameQuality > 499)
        {
            gameQuality = 499;
        }
		
        // maximumLOD is set on the shader, so the cap applies to every material that uses this
        // shader.
        curMaterial.shader.maximumLOD = gameQuality;
		
        if (lightDir)
        {
            curMaterial.SetVector("_WorldLightDir", lightDir.forward);
        }
        else
        {
            curMaterial.SetVector("_WorldLightDir", new Vector3(0.7f, 0.7f, 0.0f));
        }
    }
}
