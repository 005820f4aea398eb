/*
 * Drives a claw machine as a per-frame state machine held in private flags. While the player is
 * interacting at the panel, the claw slides over a clamped X/Z area. Space starts a descent, and
 * reaching the floor or touching a trigger starts the claws closing; a finished close starts the
 * ascent. At the top the claw either reopens empty or carries a grabbed item until a DropPoint
 * trigger toggles the claws open and releases it. isMoving marks the pivot animation, isClosed its
 * target pose, isLowered which way the next vertical leg goes, and vertMove whether one is
 * running.
 */
using UnityEngine;

public class ClawControlTest : MonoBehaviour
{
    public GameObject ClawPivot1;
    public GameObject ClawPivot2;
    public GameObject ClawPivot3;

    public GameObject Arm1Collider;
    public GameObject Arm2Collider;
    public GameObject Arm3Collider;

    public GameObject movingMechanism;

    public GameObject[] dropPoints;

    public float rotateSpeed;
    public float moveSpeed;
    public float moveRangeMinX;
    public float moveRangeMaxX;
    public float moveRangeMinZ;
    public float moveRangeMaxZ;
    public float verticalSpeed;
    public float lowestHeight;
    public float highestHeight;
    public float mechanismMoveSpeed;
    public float dropPointDistThreshold;

    private bool isClosed;
    private bool isMoving;
    private bool isLowered;
    private bool itemHeld;
    private bool verticalHit;
    private bool vertMove;

    /// <summary>
    /// Pivot X angles in degrees for the two resting poses; the animation rotates between them and
    /// snaps to the bound once it is passed.
    /// </summary>
    const float OPENED_ANGLE = 84.1f;
    const float CLOSED_ANGLE = 55.0f;
    /// <summary>
    /// Vertical offsets of movingMechanism above the claw's own position for the closed and open
    /// poses.
    /// </summary>
    const float MECH_LOWERED = 0.31f;
    const float MECH_RAISED = 0.55f;

    private GameObject heldItem;
    private Vector3 positionOffset;

    // Start is called before the first frame update
    void Start()
    {
        this.isClosed = false;
        this.isMoving = false;
        this.isLowered = false;
        this.itemHeld = false;
        this.verticalHit = false;
        this.vertMove = false;

        this.transform.position = new Vector3(this.transform.position.x, this.highestHeight, this.transform.position.z);

        for (int i = 0; i < this.dropPoints.Length; i++)
        {
            this.dropPoints[i].transform.position = new Vector3(this.dropPoints[i].transform.position.x, this.highestHeight, this.dropPoints[i].transform.position.z);
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        // At a drop point the claws start animating toward the opposite pose; for a closed claw
        // holding an item this opens it, and the release branch in Update then frees the item.
        if (other.tag == "DropPoint")
        {
            this.isMoving = true;
            this.isClosed = !this.isClosed;
        }
        else if (this.vertMove &&
            !this.isLowered)
        {
            // Touching any other trigger while descending ends the descent early, exactly as
            // reaching lowestHeight does: the claw counts as lowered and starts closing.
            this.vertMove = false;
            this.isLowered = true;
            this.verticalHit = true;
            this.isMoving = true;
            this.isClosed = !this.isClosed;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        this.verticalHit = false;
        
    }

    // Update is called once per frame
    void Update()
    {
        // Horizontal control is allowed only while the player is interacting and the claw is at
        // the top and not moving vertically.
        if (!this.vertMove &&
            !this.isLowered &&
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>().GetInteracting())
        {
            if (Input.GetKey(KeyCode.W))
            {
                this.transform.position += GameObject.FindGameObjectWithTag("controlPanel").transform.forward * moveSpeed * Time.deltaTime;
            }
            if (Input.GetKey(KeyCode.A))
            {
                this.transform.position += GameObject.FindGameObjectWithTag("controlPanel").transform.right * -moveSpeed * Time.deltaTime;
            }
            if (Input.GetKey(KeyCode.S))
            {
                this.transform.position += GameObject.FindGameObjectWithTag("controlPanel").transform.forward * -moveSpeed * Time.deltaTime;
            }
            if (Input.GetKey(KeyCode.D))
            {
                this.transform.position += GameObject.FindGameObjectWithTag("controlPanel").transform.right * moveSpeed * Time.deltaTime;
            }

            // Each axis is clamped separately after moving; with moveRangeMaxX 2 and a step to x
            // 2.05, x is reset to 2 and z is left alone.
            if (transform.position.x < moveRangeMinX)
            {
                transform.position = new Vector3(moveRangeMinX, transform.position.y, transform.position.z);
            }
            else if (transform.position.x > moveRangeMaxX)
            {
                transform.position = new Vector3(moveRangeMaxX, transform.position.y, transform.position.z);
            }

            if (transform.position.z < moveRangeMinZ)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, moveRangeMinZ);
            }
            else if (transform.position.z > moveRangeMaxZ)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, moveRangeMaxZ);
            }
        }

        // Space can only start a vertical move while the claws are open; isLowered decides which
        // way it goes.
        if (!this.vertMove &&
            Input.GetKeyDown(KeyCode.Space) &&
            !this.isClosed &&
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>().GetInteracting())
        {
            this.vertMove = true;
        }

        // vertMove runs one leg at a time: isLowered false means descend, true means ascend, and
        // each leg clears vertMove when it reaches its bound.
        if (this.vertMove)
        {
            if (!this.isLowered)
            {
                this.transform.position += new Vector3(0.0f, -this.verticalSpeed, 0.0f) * Time.deltaTime;

                if (this.transform.position.y < this.lowestHeight)
                {
                    this.transform.position = new Vector3(this.transform.position.x, this.lowestHeight, this.transform.position.z);
                    this.vertMove = false;
                    this.isLowered = true;
                    this.isMoving = true;
                    // Toggling isClosed with isMoving set starts the closing animation below; once
                    // that finishes it sets vertMove again, which now ascends because isLowered is
                    // true.
                    this.isClosed = !this.isClosed;
                }
            }
            else
            {
                this.transform.position += new Vector3(0.0f, this.verticalSpeed, 0.0f) * Time.deltaTime;

                if (this.transform.position.y > this.highestHeight)
                {
                    this.transform.position = new Vector3(this.transform.position.x, this.highestHeight, this.transform.position.z);
                    this.vertMove = false;
                    this.isLowered = false;

                    // An empty closed claw reopens at the top; a claw with a held item stays
                    // closed, so the item is carried until a drop point toggles it.
                    if (this.isClosed && this.heldItem == null)
                    {
                        this.isMoving = true;
                        this.isClosed = !this.isClosed;
                    }
                }
            }
        }

        if (this.isClosed &&
            !this.itemHeld &&
            !this.isMoving)
        {
            // Once the claws have finished closing with nothing held, arm 1 and arm 2 must report
            // the same last collider name before a grab is considered.
            if (this.Arm1Collider.GetComponent<ArmCollider>().GetColliderName() == this.Arm2Collider.GetComponent<ArmCollider>().GetColliderName() &&
                this.Arm2Collider.GetComponent<ArmCollider>().GetColliderName() == this.Arm2Collider.GetComponent<ArmCollider>().GetColliderName())
            {
                // && binds tighter than ||, so this holds when any two of the three arms touched a
                // Rigidbody; with fewer, vertMove is set and the claw moves on without an item.
                if (this.Arm1Collider.GetComponent<ArmCollider>().HasRigidbody() &&
                    this.Arm2Collider.GetComponent<ArmCollider>().HasRigidbody() ||
                    this.Arm3Collider.GetComponent<ArmCollider>().HasRigidbody() &&
                    this.Arm2Collider.GetComponent<ArmCollider>().HasRigidbody() ||
                    this.Arm1Collider.GetComponent<ArmCollider>().HasRigidbody() &&
                    this.Arm3Collider.GetComponent<ArmCollider>().HasRigidbody())
                {

                    // Arm 1's object is taken as the item; it is null when arm 1 last touched
                    // something without a Rigidbody or has left contact, and then the check
                    // repeats next frame.
                    this.heldItem = this.Arm1Collider.GetComponent<ArmCollider>().GetCollidedObject();

                    if (this.heldItem != null)
                    {
                        this.itemHeld = true;
                        this.heldItem.GetComponent<Rigidbody>().isKinematic = true;
                        // Making the item kinematic stops physics from moving it, and the offset
                        // keeps it at the same position relative to the claw while carried.
                        this.positionOffset = this.transform.position - this.heldItem.transform.position;
                    }
                }
                else
                {
                    this.vertMove = true;
                }
            }
        }
        else if (!this.isClosed &&
            this.itemHeld)
        {
            // Once the claws are open again, physics is restored to the item so it moves freely
            // from where it was carried.
            this.heldItem.GetComponent<Rigidbody>().isKinematic = false;
            this.heldItem = null;

            this.itemHeld = false;
        }

        if (this.itemHeld)
        {
            this.heldItem.transform.position = this.transform.position - this.positionOffset;
        }

        if (!this.isMoving)
        {
            if (this.isClosed)
            {
                this.ClawPivot1.transform.eulerAngles = new Vector3(CLOSED_ANGLE, this.ClawPivot1.transform.eulerAngles.y, this.ClawPivot1.transform.eulerAngles.z);
                this.ClawPivot2.transform.eulerAngles = new Vector3(CLOSED_ANGLE, this.ClawPivot2.transform.eulerAngles.y, this.ClawPivot2.transform.eulerAngles.z);
                this.ClawPivot3.transform.eulerAngles = new Vector3(CLOSED_ANGLE, this.ClawPivot3.transform.eulerAngles.y, this.ClawPivot3.transform.eulerAngles.z);
                this.movingMechanism.transform.position = new Vector3(this.movingMechanism.transform.position.x, this.transform.position.y + MECH_RAISED, this.movingMechanism.transform.position.z);
            }
            else
            {
                this.ClawPivot1.transform.eulerAngles = new Vector3(OPENED_ANGLE, this.ClawPivot1.transform.eulerAngles.y, this.ClawPivot1.transform.eulerAngles.z);
                this.ClawPivot2.transform.eulerAngles = new Vector3(OPENED_ANGLE, this.ClawPivot2.transform.eulerAngles.y, this.ClawPivot2.transform.eulerAngles.z);
                this.ClawPivot3.transform.eulerAngles = new Vector3(OPENED_ANGLE, this.ClawPivot3.transform.eulerAngles.y, this.ClawPivot3.transform.eulerAngles.z);
                this.movingMechanism.transform.position = new Vector3(this.movingMechanism.transform.position.x, this.transform.position.y + MECH_LOWERED, this.movingMechanism.transform.position.z);
            }
        }
        else
        {
            if (this.isClosed)
            {
                // Closing turns each pivot's X by -rotateSpeed per second while the mechanism
                // rises; at rotateSpeed 30 and 0.02 s frames each step is 0.6 degrees, so going
                // from OPENED_ANGLE to below CLOSED_ANGLE takes about 49 frames.
                this.ClawPivot1.transform.Rotate(new Vector3(-this.rotateSpeed * Time.deltaTime, 0.0f, 0.0f));
                this.ClawPivot2.transform.Rotate(new Vector3(-this.rotateSpeed * Time.deltaTime, 0.0f, 0.0f));
                this.ClawPivot3.transform.Rotate(new Vector3(-this.rotateSpeed * Time.deltaTime, 0.0f, 0.0f));
                this.movingMechanism.transform.position += new Vector3(0.0f, this.mechanismMoveSpeed, 0.0f) * Time.deltaTime;

                // Only pivot 1 is checked; all three turn by the same amount, and on passing the
                // bound they snap to CLOSED_ANGLE with the mechanism at MECH_RAISED.
                if (this.ClawPivot1.transform.eulerAngles.x < CLOSED_ANGLE)
                {
                    this.isMoving = false;
                    this.ClawPivot1.transform.eulerAngles = new Vector3(CLOSED_ANGLE, this.ClawPivot1.transform.eulerAngles.y, this.ClawPivot1.transform.eulerAngles.z);
                    this.ClawPivot2.transform.eulerAngles = new Vector3(CLOSED_ANGLE, this.ClawPivot2.transform.eulerAngles.y, this.ClawPivot2.transform.eulerAngles.z);
                    this.ClawPivot3.transform.eulerAngles = new Vector3(CLOSED_ANGLE, this.ClawPivot3.transform.eulerAngles.y, this.ClawPivot3.transform.eulerAngles.z);
                    this.movingMechanism.transform.position = new Vector3(this.movingMechanism.transform.position.x, this.transform.position.y + MECH_RAISED, this.movingMechanism.transform.position.z);

                    // A finished close always sets vertMove, starting the next vertical leg,
                    // upward after a grab attempt since isLowered is then true.
                    this.vertMove = true;
                }
            }
            else
            {
                // Opening mirrors closing: positive rotation and a falling mechanism until pivot
                // 1's X passes OPENED_ANGLE, then everything snaps to the open pose.
                this.ClawPivot1.transform.Rotate(new Vector3(this.rotateSpeed * Time.deltaTime, 0.0f, 0.0f));
                this.ClawPivot2.transform.Rotate(new Vector3(this.rotateSpeed * Time.deltaTime, 0.0f, 0.0f));
                this.ClawPivot3.transform.Rotate(new Vector3(this.rotateSpeed * Time.deltaTime, 0.0f, 0.0f));
                this.movingMechanism.transform.position -= new Vector3(0.0f, this.mechanismMoveSpeed, 0.0f) * Time.deltaTime;

                if (this.ClawPivot1.transform.eulerAngles.x > OPENED_ANGLE)
                {
                    this.isMoving = false;
                    this.ClawPivot1.transform.eulerAngles = new Vector3(OPENED_ANGLE, this.ClawPivot1.transform.eulerAngles.y, this.ClawPivot1.transform.eulerAngles.z);
                    this.ClawPivot2.transform.eulerAngles = new Vector3(OPENED_ANGLE, this.ClawPivot2.transform.eulerAngles.y, this.ClawPivot2.transform.eulerAngles.z);
                    this.ClawPivot3.transform.eulerAngles = new Vector3(OPENED_ANGLE, this.ClawPivot3.transform.eulerAngles.y, this.ClawPivot3.transform.eulerAngles.z);
                    this.movingMechanism.transform.position = new Vector3(this.movingMechanism.transform.position.x, this.transform.position.y + MECH_LOWERED, this.movingMechanism.transform.position.z);
                }
            }
        }
    }
}
