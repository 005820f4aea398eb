/*
 * Moves a CharacterController-driven player with WASD and gravity, and toggles an interaction mode
 * with E that the claw controller reads through GetInteracting. Entering a trigger tagged
 * PanelActiveZone enables starting interaction; while interacting, walking and gravity are
 * suspended.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public float moveSpeed;

    private float gravity = -9.81f;

    private bool isInteracting;
    private bool panelReady;

    private Vector3 velocity;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (!this.GetInteracting())
        {
            int xAmount = 0;
            int zAmount = 0;

            Vector3 moveDir = Vector3.zero;

            // Opposite keys held together cancel to zero on that axis.
            if (Input.GetKey(KeyCode.W) &&
                Input.GetKey(KeyCode.S))
            {
                zAmount = 0;
            }
            else if (Input.GetKey(KeyCode.W))
            {
                zAmount = 1;
            }
            else if (Input.GetKey(KeyCode.S))
            {
                zAmount = -1;
            }

            if (Input.GetKey(KeyCode.A) &&
                Input.GetKey(KeyCode.D))
            {
                xAmount = 0;
            }
            else if (Input.GetKey(KeyCode.A))
            {
                xAmount = -1;
            }
            else if (Input.GetKey(KeyCode.D))
            {
                xAmount = 1;
            }

            // The direction is not normalized, so a diagonal moves at about 1.41 times moveSpeed.
            moveDir = transform.right * xAmount + transform.forward * zAmount;

            CharacterController controller = this.transform.GetComponent<CharacterController>();
            // Resetting a downward velocity on ground stops gravity from building up; the next
            // line still adds one frame of gravity, about -0.16 at 60 frames per second, so Move
            // keeps pressing the controller onto the ground.
            if (controller.isGrounded && this.velocity.y < 0)
            {
                this.velocity.y = 0;
            }
            this.velocity.y += this.gravity * Time.deltaTime;

            controller.Move((moveDir * moveSpeed + this.velocity) * Time.deltaTime);
        }

        // E always leaves interaction, but only enters it while inside a panel zone.
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (this.GetInteracting())
            {
                this.isInteracting = false;
            }
            else if (this.panelReady)
            {
                this.isInteracting = true;
            }
        }
    }

    public bool GetInteracting()
    {
        return this.isInteracting;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PanelActiveZone")
        {
            this.panelReady = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "PanelActiveZone")
        {
            this.panelReady = false;
        }
    }
}
