/*
 * Before each cull, replaces the camera's projection with an oblique one whose near plane is the
 * horizontal plane through plane's position. The plane is built in camera space and then folded
 * into the projection's third row.
 */
using UnityEngine;

[System.Serializable]
public class ObliqueNear : MonoBehaviour
{

public Transform plane;

public virtual Matrix4x4 CalculateObliqueMatrix(Matrix4x4 projection, Vector4 clipPlane)
{
    // Unprojects the clip-space corner (sign x, sign y, 1, 1) to get the camera-space point
    // farthest along the plane's normal.
    Vector4 q = projection.inverse * new Vector4(
            Mathf.Sign(clipPlane.x),
            Mathf.Sign(clipPlane.y),
            1.0f,
            1.0f
        );
    // Scales the plane by 2 over its dot product with q, so that corner still maps onto the far
    // plane.
    Vector4 c = clipPlane * (2.0F / (Vector4.Dot(clipPlane, q)));
    // third row = clip plane - fourth row
    projection[2] = c.x - projection[3];
    projection[6] = c.y - projection[7];
    projection[10] = c.z - projection[11];
    projection[14] = c.w - projection[15];

    return projection;
}

public virtual void  OnPreCull (){
        Matrix4x4 projectionMatrix = GetComponent<Camera>().projectionMatrix;
        Matrix4x4 worldToCamera = GetComponent<Camera>().worldToCameraMatrix;
        // Get plane Position In cameraspace
        Vector3 planePosition = worldToCamera.MultiplyPoint(plane.position);
        Vector3 normal = worldToCamera.MultiplyVector(-Vector3.up);
        normal.Normalize();
        Vector4 clipPlane = normal;
        // Setting w to minus the dot product of the normal and the point makes the plane pass
        // through planePosition.
        clipPlane.w = -Vector3.Dot(normal, planePosition);
        GetComponent<Camera>().projectionMatrix = CalculateObliqueMatrix(projectionMatrix, clipPlane);
      }
}
