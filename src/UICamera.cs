using UnityEngine;

/// <summary>
/// The garage camera: the corners of its view at a distance, 0 top left, 1 top right, 2 bottom
/// left, 3 bottom right.
/// </summary>
public class UICamera : MonoBehaviour
{
    public float fieldOfView = 60f;
    public float aspect = 16f / 9f;

    public Vector3[] GetCorners(float distance)
    {
        Quaternion rot = transform.rotation;
        float halfH = distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        Vector3 up = rot * Vector3.up * halfH;
        Vector3 right = rot * Vector3.right * (halfH * aspect);
        Vector3 center = transform.position + rot * Vector3.forward * distance;
        return new Vector3[] { center - right + up, center + right + up, center - right - up, center + right - up };
    }
}
