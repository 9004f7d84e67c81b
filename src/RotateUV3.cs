/*
 * Turns the object about its local up axis at two degrees per second.
 */
using UnityEngine;

public class RotateUV3 : MonoBehaviour
{
    Transform t;
    void Start()
    {
        t = transform;

    }

    void Update()
    {
        t.Rotate(Vector3.up, 2f * Time.deltaTime);
    }
}
