/*
 * Records the most recent collider to enter this arm's trigger, so a claw controller can poll
 * whether the arm touches something, that object's name and whether it has a Rigidbody. Only the
 * latest entry is remembered.
 */
using UnityEngine;

public class ArmCollider : MonoBehaviour
{
    private bool isColliding;
    private bool hasRigidbody;
    private string colliderName;

    private GameObject collidingObject;
        
    // Start is called before the first frame update
    void Start()
    {
        this.isColliding = false;
        this.colliderName = "";
        this.hasRigidbody = false;
        collidingObject = null;
    }

    private void OnTriggerEnter(Collider other)
    {
        this.isColliding = true;
        this.colliderName = other.name;

        if (other.GetComponent<Rigidbody>() == null)
        {
            hasRigidbody = false;
            // Objects without a Rigidbody are kept by name only, so GetCollidedObject returns null
            // for them.
            this.collidingObject = null;
        }
        else
        {
            hasRigidbody = true;
            this.collidingObject = other.gameObject;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Any exit clears the flag and object, even an exit by a collider other than the last one
        // entered; the name and Rigidbody flag keep their last values.
        this.isColliding = false;
        this.collidingObject = null;
    }

    public bool IsColliding()
    {
        return this.isColliding;
    }

    public string GetColliderName()
    {
        return this.colliderName;
    }

    public bool HasRigidbody()
    {
        return this.hasRigidbody;
    }

    public GameObject GetCollidedObject()
    {
        return this.collidingObject;
    }
}
