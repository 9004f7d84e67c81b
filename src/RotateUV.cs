/*
 * Each frame gives the material's _Matrix a transform that offsets by (0.5, 0, 0.5) and turns
 * about Y by an angle that grows 30 degrees per second.
 */
using UnityEngine;

public class RotateUV : MonoBehaviour
{
    private Matrix4x4 matrix;
    Vector3 t;
    Vector3 s;
    float rot;

    // Use this for initialization
    void Start()
    {
        matrix = Matrix4x4.TRS(
            new Vector3(0, 0, 0),
            Quaternion.Euler(0, 0, 0),
            new Vector3(1, 1, 1)
        );

        t = new Vector3(0.5f, 0, 0.5f);
        s = new Vector3(1, 1, 1);
    }

    // Update is called once per frame
    void Update()
    {
        matrix.SetTRS(
            t,
            Quaternion.Euler(0, rot, 0),
            s
        );

        renderer.material.SetMatrix("_Matrix", matrix);

        rot += 30 * Time.deltaTime;
        // Wraps after a full turn, about every 12 seconds.
        if (rot > 360)
        {
            rot = 0;
        }
    }
}
