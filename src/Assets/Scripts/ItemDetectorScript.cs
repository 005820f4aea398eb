/*
 * Judges the first object to enter this trigger: an object with targetObj's name sets the caption
 * to the correct material, any other object except one named ClawMoveRef sets the wrong one, and
 * objCaught then ignores all later entries.
 */
using UnityEngine;

public class ItemDetectorScript : MonoBehaviour
{
    public GameObject targetObj;
    public GameObject caption;
    public Material correct;
    public Material wrong;

    private bool objCaught;

    // Start is called before the first frame update
    void Start()
    {
        this.objCaught = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!this.objCaught)
        {
            if (other.gameObject.name == this.targetObj.name)
            {
                this.caption.GetComponent<Renderer>().material = this.correct;
                this.objCaught = true;
            }
            else if (other.gameObject != this.targetObj &&
                other.gameObject.name != "ClawMoveRef")
            {
                this.caption.GetComponent<Renderer>().material = this.wrong;
                this.objCaught = true;
            }
        }
    }
}
