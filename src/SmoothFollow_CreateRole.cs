using System;
using UnityEngine;

/// <summary>
/// Character creation camera: like SmoothFollow, but it eases toward a fixed 180 degree yaw instead
/// of following the target's rotation.
/// </summary>
public class SmoothFollow_CreateRole : MonoBehaviour
{
    public Transform target;
    public float distance = 97.0f;
    public float height = -7f;
    float heightDamping = 2.0f;
    float rotationDamping = 3.0f;

    Vector3 temp;  // 临时变量

    public void SetTarget(Transform t, float dis, float h)
    {
        target = t;
        distance = dis;
        height = h;
    }

    // Use this for initialization
    void Awake()
    {
    }

    // -----------
    void Start()
    {
        temp = new Vector3();
    }

    void LateUpdate()
    {
        if (!target)
        {
            return;
        }

		float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

        // Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, 180, rotationDamping * Time.deltaTime);
		
        // Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        // Convert the angle into a rotation
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        // Set the height of the camera
        transform.position = target.position;
        // With yaw 180 the camera is placed on the +z side of the target, looking back along -z.
        transform.position -= currentRotation * Vector3.forward * distance;
        temp = transform.position;
        temp.y = currentHeight;
        transform.position = temp;

        // Always look at the target
        transform.LookAt(target);
    }
}
