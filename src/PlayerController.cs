/*
 * Moves a rigidbody player from raw axis input, relative to the camera's yaw, with sprint, jump
 * and smoothing in the air. Collision normals decide when the player is grounded or against a
 * wall. On death it spawns a ragdoll, hands the camera over to look at it, and waits for Jump to
 * reload the scene; Awake then places the player at the kept checkpoint. Trap scripts read the
 * static dead flag so they do not kill twice. addingExternalForce lets other scripts take over
 * velocity until a Regain Movement trigger gives it back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour 
{
    Rigidbody rb;

    public float walkSpeed, sprintSpeed;
    float _moveSpeedFinal;
    public float jumpSpeed;
    public bool moving, running, grounded;
    public Vector3 movement;
    public bool onWall;
    public float toZeroSmooth;
    Vector3 moveV;
    public bool canSprint;
    public bool addingExternalForce;
    CameraController camController;

    public float maxSlope = 45;

    // Animations
    public Animator _anim;

    //Respawning
    public Transform lastCheckPoint;
    public GameObject playerModel, ragdoll, respawnTextObject;
    GameObject instantiatedRagdoll;
    /// <summary>
    /// Counts current contacts with non-Temple colliders; it goes up on enter and down on exit. A
    /// Destroyer contact kills only when this count is 3 or more.
    /// </summary>
    public int collisionCount;

    /// <summary>
    /// Static so traps can read it without a reference. RespawnPlayer clears it, because statics
    /// survive the scene reload.
    /// </summary>
    public static bool dead = false;

    void Awake()
    {
        // Requires an object tagged "Last Checkpoint" in the scene; the persistent one keeps the
        // latest checkpoint position. After a reload the scene's fresh copy, removed in its Start,
        // also has the tag, so the persistent one is taken once it is known.
        lastCheckPoint = (DontDestroy.checkpoint != null ? DontDestroy.checkpoint : GameObject.FindGameObjectWithTag("Last Checkpoint")).transform;
        transform.position = lastCheckPoint.position;
        transform.rotation = lastCheckPoint.rotation;
    }

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        camController = Camera.main.GetComponent<CameraController>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        // While dead, movement stops and Jump becomes the respawn key.
        if(dead == false)
        {
            PlayerMovement();
        }
        else
        {
            if(Input.GetButtonDown("Jump"))
            {
                RespawnPlayer();
            }
        }

        Animations();
        Audio();

    }

    void PlayerMovement()
    {
        float horizonatal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");

        moving = Mathf.Abs(horizonatal) > 0 || Mathf.Abs(vertical) > 0;
        movement = new Vector3(horizonatal, 0, vertical);

        // In the air, a run already in progress keeps sprint speed even if canSprint is false.
        // running is cleared only on the frame the Sprint button is released.
        if((Input.GetButton("Sprint") && canSprint == true) || (grounded == false && running == true))
        {
            _moveSpeedFinal = sprintSpeed;
            running = true;
        }
        else
        {
            _moveSpeedFinal = walkSpeed;
        }

        if(Input.GetButtonUp("Sprint"))
        {
            running = false;
        }
          
        // Input is scaled first, then the current vertical velocity is put back so gravity is not
        // overwritten.
        movement *= _moveSpeedFinal;
        movement.y = rb.velocity.y;

        Vector2 flatMovement = new Vector2(movement.x, movement.z);
        // Diagonal input would otherwise be faster. For example, (1,1) at speed 5 has a magnitude
        // of about 7.07 and is clamped back to 5.
        if(flatMovement.magnitude > _moveSpeedFinal)
        {
            flatMovement = Vector2.ClampMagnitude(flatMovement, _moveSpeedFinal);
            movement = new Vector3(flatMovement.x, movement.y, flatMovement.y);
        }


        // Only the camera's yaw is used, so looking up or down does not tilt movement.
        Quaternion playerRot = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y, 0);

        if(Input.GetButtonDown("Jump") && grounded)
        {
            // This is set before the yaw rotation, which leaves y unchanged.
            movement.y = jumpSpeed;
        }
                

        movement = playerRot * movement;

        // Taken after the clamp and before rotation. It is zero when idle, which resets the
        // head-bob phase.
        float movementMag = flatMovement.magnitude;

        camController.HeadBob(movementMag, running);

        // While another script drives velocity, or while pressing into a wall, input leaves the
        // velocity alone.
        if(addingExternalForce == false && onWall == false)
        {
            // On the ground, velocity is set directly so response is instant. In the air,
            // SmoothDamp eases toward the input over about toZeroSmooth seconds, and moveV carries
            // its damping state between frames.
            if (grounded == true)
            {
                rb.velocity = movement;
            }
            else
            {
                rb.velocity = Vector3.SmoothDamp(rb.velocity, movement, ref moveV, toZeroSmooth);
            }
        }
    }

    void Animations()
    {
        if(dead == false)
        {
            _anim.SetBool("Moving", moving);

            if (running == true)
            {
                _anim.speed = 1.5f;
            }
            else
            {
                _anim.speed = 1f;
            }
        }
    }

    void Audio()
    {

    }

    public void KillPlayer()
    {
        // The ragdoll is spawned in the player's pose. The camera target is found by fixed child
        // indices, so the ragdoll prefab's hierarchy must match them.
        instantiatedRagdoll = Instantiate(ragdoll, transform.position, transform.rotation);
        instantiatedRagdoll.SetActive(true);

        dead = true;

        camController.DeatachCamera(instantiatedRagdoll.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(2));

        playerModel.SetActive(false);

        respawnTextObject.SetActive(true);

        // Stops physics from moving the hidden body while the player is dead.
        rb.isKinematic = true;
    }

    void RespawnPlayer()
    {
        // The static flag is cleared first because it survives the load. Everything else is
        // rebuilt by the reload, and Awake moves the player to the checkpoint.
        dead = false;

        SceneManager.LoadScene("Game"); 
    }

    void OnCollisionEnter(Collision collision)
    {
        // Temple contacts are left out here, and OnCollisionExit uses the same filter so the count
        // stays balanced.
        if(collision.collider.tag != "Temple")
        {
            collisionCount++;
        }     
    }

    void OnCollisionStay(Collision collision)
    {
        // A normal more than 85 degrees from up counts as a wall only when movement points into it
        // (more than 130 degrees between them). A normal within maxSlope of up marks the player
        // grounded and off the wall. Angles between maxSlope and 85 change neither flag.
        foreach (ContactPoint contact in collision.contacts)
        {
            if (Vector3.Angle(Vector3.up, contact.normal) > 85)
            {
                if (Vector3.Angle(movement, contact.normal) > 130)
                {
                    onWall = true;
                }
            }
            else if (Vector3.Angle(Vector3.up, contact.normal) < maxSlope)
            {
                onWall = false;
                grounded = true;
            }
        }

        // Crush check: touching a Destroyer while the count is 3 or more kills a living player.
        if(collision.collider.tag == "Destroyer" && collisionCount >= 3 && dead == false)
        {
            KillPlayer();
        }
    }

    void OnCollisionExit(Collision collision)
    {
        // Leaving any collider clears grounded. OnCollisionStay sets it again on the next physics
        // step if ground contact remains.
        grounded = false;

        if (collision.collider.tag != "Temple")
        {
            collisionCount--;
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // Ends a takeover such as TrapFloor's and hands velocity back to PlayerMovement.
        if(collider.tag == "Regain Movement")
        {
            addingExternalForce = false;
        }
    }
}
