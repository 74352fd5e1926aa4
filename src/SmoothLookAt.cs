using UnityEngine;

[System.Serializable]
public class SmoothLookAt : MonoBehaviour
{

public Transform target;
public float damping = 6.0f;
public float minFov = 10.0f;
public float maxFov = 60.0f;
public float fovSensitivity = 20.0f;
public float fovDamping = 4.0f;
public float moveSpeed = 2.0f;
public float moveDamping = 5.0f;

//Position of the camera.
private Vector3 m_Pos;
//Fov of the camera.
private float m_fov;

//Saved Fov;
private float m_savedFov;

//We save camera component,so we can access it more quickly.
private Camera m_Camera;

public virtual void Start()
{
    //Save position of the camera 
    m_Pos = transform.position;

    //Save camera component
    m_Camera = GetComponent(typeof(Camera)) as Camera;

    //We must save Fov of the camera cause we will change it in LateUpdate function
    if(m_Camera)
    {
        m_fov = m_Camera.fieldOfView;
        m_savedFov = m_Camera.fieldOfView;
    }

    // Stops physics from turning the camera while LateUpdate sets its rotation.
    if(GetComponent<Rigidbody>())
    GetComponent<Rigidbody>().freezeRotation = true;

}

/// <summary>
/// On the first enable this runs before Start, while m_Camera is still null. On a re-enable it
/// drops the old goal position so the camera does not slide back.
/// </summary>
public virtual void OnEnable()
{
    //Reset position of the camera 
    m_Pos = transform.position;

    //Reset camera fov;
    if(m_Camera)
        m_fov = m_Camera.fieldOfView;
}

public virtual void OnDisable()
    {
        //Restore fov of camera 
        if (m_Camera)
            m_Camera.fieldOfView = m_savedFov;
    }

    public virtual void LateUpdate()
    {

        if (!target)
            return;

        Vector3 v = new Vector3();

        if (target.GetComponent<Rigidbody>())
            v = target.GetComponent<Rigidbody>().worldCenterOfMass;
        else
            v = target.position;

        float speed = moveSpeed * Time.deltaTime;

        // GetAxis throws if "Sideways", "Upwards" or "Forwards" is not defined in the Input
        // Manager.
        m_Pos += Input.GetAxis("Sideways") * transform.right * speed;
        m_Pos += Input.GetAxis("Upwards") * transform.up * speed;
        // Forward is flattened so this axis never changes height. Looking straight down gives a
        // zero vector and no movement.
        m_Pos += Input.GetAxis("Forwards") * new Vector3(transform.forward.x, 0, transform.forward.z).normalized * speed;

        //Update camera position and let it move smoothly by Lerp function.
        transform.position = Vector3.Lerp(transform.position, m_Pos, moveDamping * Time.deltaTime);

        // Look at and dampen the rotation
        Quaternion rotation = Quaternion.LookRotation(v - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);

        if (m_Camera)
        {
            //Adjust Field of View according to Mouse ScrollWheel and move it smoothly by Lerp function.
            m_fov -= Input.GetAxis("Mouse ScrollWheel") * fovSensitivity;
            // The goal is clamped before lerping so zoom settles inside minFov..maxFov. Scrolling
            // up narrows the view.
            m_fov = Mathf.Clamp(m_fov, minFov, maxFov);

            m_Camera.fieldOfView = Mathf.Lerp(m_Camera.fieldOfView, m_fov, fovDamping * Time.deltaTime);
        }

    }


}
