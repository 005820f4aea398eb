using UnityEngine;

public class FaceCameraScript : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // The 180° roll about Z is reapplied after each LookAt, so it never builds up across
        // frames.
        this.transform.LookAt(Camera.main.transform.position);
        this.transform.Rotate(new Vector3(0.0f, 0.0f, 180.0f));
    }
}
