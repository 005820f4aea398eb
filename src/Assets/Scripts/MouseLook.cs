/*
 * First-person mouse look: vertical mouse motion pitches this transform and horizontal motion yaws
 * playerBody, with the cursor locked in Start.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    public float mouseSensitivity;

    public Transform playerBody;

    private float xRotation;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        float mouseX = Input.GetAxis("Mouse X") * this.mouseSensitivity * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * this.mouseSensitivity * Time.deltaTime;

        this.xRotation -= mouseY;
        // Pitch accumulates across frames and is clamped to plus or minus 90 degrees, so looking
        // up or down cannot flip past vertical.
        this.xRotation = Mathf.Clamp(this.xRotation, -90.0f, 90.0f);

        this.transform.localRotation = Quaternion.Euler(this.xRotation, 0.0f, 0.0f);
        this.playerBody.Rotate(Vector3.up * mouseX);
    }
}
