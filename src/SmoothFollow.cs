using System;
using UnityEngine;

/// <summary>
/// Camera that trails distance units behind the target's facing and height units above it, easing
/// the yaw and height toward those values.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10.0f;
    public float height = 5.0f;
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

        // Calculate the current rotation angles
        float wantedRotationAngle = target.eulerAngles.y;
        // height is added to the target's y; a target at y 2 with height 5 gives a wanted height
        // of 7.
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Damp the rotation around the y-axis
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

        // Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        // Convert the angle into a rotation
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);


        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        // Set the height of the camera
        transform.position = target.position;
        // Steps back along the eased yaw, so the camera swings behind the target when it turns.
        transform.position -= currentRotation * Vector3.forward * distance;
        temp = transform.position;
        temp.y = currentHeight;
        // Only y takes the eased height; x and z follow the target at once.
        transform.position = temp;

        // Always look at the target
        transform.LookAt(target);
    }
}
