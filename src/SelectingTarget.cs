/*
 * Spins a selection marker at two degrees per second and swaps its main texture between the
 * selectable and the non-selectable image.
 */
using UnityEngine;

public class SelectingTarget : MonoBehaviour
{
    public Texture2D canSelect;
    public Texture2D cannotSelect;

    private Material selectingMaterial;

    // Use this for initialization
    void Awake()
    {
        // Reading .material gives this renderer its own material copy, so a texture swap changes
        // only this marker.
        selectingMaterial = GetComponent<MeshRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up, 2f * Time.deltaTime);
    }


    // 可以选择
    void CanSelecte()
    {
        if (selectingMaterial != null)
        {
            selectingMaterial.SetTexture("_MainTex", canSelect);
        }
    }

    // 不能选择
    void CannotSelecte()
    {
        if (selectingMaterial != null)
        {
            selectingMaterial.SetTexture("_MainTex", cannotSelect);
        }
    }
}
