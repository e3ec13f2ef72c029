/*
 * Drives the player's CharacterController from input every frame: walking, sprinting, a timed
 * dive, a crouch and crawl stance on one button, climbing onto box colliders, cover, gravity and
 * carrying a hostage or corpse. Update calls each step in a fixed order, and the steps share state
 * through fields, so a speed chosen by Sprint, Crouch or Crawl is used by Walk on the next frame.
 * A separate tagged body object holds the Animator and the visible rotation, and it is snapped to
 * the controller each frame except during a climb. playerCamera reads the stance flags, and Turret
 * and WallCamera share the alert flag and aim at the target object placed here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterMovementScript : MonoBehaviour
{
    [Header("Speed Options")]
    public float walkSpeed = 6;
    public float sprintSpeed = 10;
    public float crouchSpeed = 3;
    public float crawlingSpeed = 2;
    private float movementSpeed;
    private Vector3 movement;
    private float verticalVelocity;
    private float gravity = -9.81f;
    private bool canFall = true;

    [Header("Stand, Crouch, Crawl Options")]
    private float standingHeight = 1.9f;
    private float crouchingHeight = 1;
    private Vector3 standingCenter = new Vector3(0, 1f, 0);
    private Vector3 crouchingCenter = new Vector3(0, 0.6f, 0);
    private Vector3 crawlingCenter = new Vector3(0, 0.4f, 0);
    /// <summary>
    /// Seconds the Crouch button must be held before the stance becomes crawl; see HoldButton.
    /// </summary>
    private float timeToCrawl = 0.3f;

    [Header("Player Checks")]
    [HideInInspector]
    public bool isMoving;
    [HideInInspector]
    public bool isCrouching;
    public bool isCrawling;
    bool isSprinting;
    bool isGrounded;
    bool canClimb;
    bool canCover;
    bool isInCover;
    bool isClimbing;
    public bool carryingBody;
    float crawlingHeight;
    float pressAmount;
    float groundCheckRadius = 0.5f;
    public float DiveSpeed = 10f;
    public float DiveTime = 1f;
    bool posFix = true;

    [Header("Referances")]
    CharacterController characterController;
    private GameObject PlayerBody;
    private Animator animator;
    private playerCamera cam;
    private GameObject GroundCheck;

    [Header("Layers and Distances")]
    public LayerMask groundLayer;
    private GameObject interectPosition;
    public float climbDistance;
    public LayerMask climbLayer;
    private Coroutine GravityCoroutine;
    public float coverDistance;
    public LayerMask coverLayer;

    public Ray climbRay;
    private Transform respawnPoint;
    public Ray interactRay;
    public Transform carryBody;
    private GameObject currentBodyCarried;

    private float vertical;

    public GameObject target;

    private bool isDiving = false;

    /// <summary>
    /// Alert flag shared by the level: Turret and WallCamera read it each frame and set it to true
    /// when their detection timer runs out, and it is never set back to false in these scripts.
    /// </summary>
    public bool BaseAlerted = false;

    void Start()
    {
        // Every reference here is found by tag, so the scene needs an object for each of these
        // tags before any per-frame step can run.
        PlayerBody = GameObject.FindWithTag("PlayerBody");
        animator = PlayerBody.GetComponent<Animator>();
        characterController = GetComponent<CharacterController>();
        cam = GameObject.FindWithTag("MainCamera").GetComponent<playerCamera>();
        GroundCheck = GameObject.FindWithTag("GroundCheck");
        interectPosition = GameObject.FindWithTag("interect");
        target = GameObject.FindWithTag("EnemyAimTarget");

        movementSpeed = walkSpeed;
    }

    void Update()
    {
        // Order matters: Crawl runs after Crouch so its collider height wins when both flags are
        // set, Gravity uses the ground result from the previous frame's Grounded, and Bugs runs
        // last so the body follows the position after every Move this frame.
        Walk();
        Sprint();
        Crouch();
        Crawl();
        // A new coroutine is started every frame; it ends at once unless E was pressed this frame,
        // and the same E press is also read by Interact.
        StartCoroutine(Climb());
        Cover();
        Gravity();
        Grounded();
        Animate();
        HoldButton();
        Interact();
        Target();
        Bugs();
    }
    void Walk()
    {
        float horizontal = Input.GetAxis("Horizontal");
        if (!isInCover)
        {
            vertical = Input.GetAxis("Vertical");
        }
        if (isInCover)
        {
            // In cover, forward and back input is dropped, so the player can only slide sideways
            // along the cover.
            vertical = 0;
        }
        // Normalizing gives any nonzero input, even a stick tilt of 0.2, the full movementSpeed,
        // and diagonals are no faster than straight moves; zero input stays zero.
        movement = (transform.right * horizontal + transform.forward * vertical).normalized;
        movement = movement * movementSpeed;

        characterController.Move(movement * Time.deltaTime);
        if (movement.magnitude >= 0.1f)
        {
            if (!cam.isAiming)
            {
                // Atan2(x, z) gives the yaw from world forward, so movement along +x gives 90
                // degrees; the body turns instantly, and only when not aiming and not in cover.
                float targetAngle = Mathf.Atan2(movement.x, movement.z) * Mathf.Rad2Deg;
                Quaternion targetRotation = Quaternion.Euler(0f, targetAngle, 0f);

                if (!isInCover)
                {
                    PlayerBody.transform.rotation = targetRotation;
                }
            }
            isMoving = true;
        }
        else
        {
            isMoving = false;
        }
        // isDiving blocks a second dive until the coroutine ends, and crawling blocks a dive
        // altogether.
        if (Input.GetButtonDown("Jump") && !isCrawling && !isDiving)
        {
            StartCoroutine(Dive());
            isDiving = true;
            animator.SetTrigger("Dive");
        }
    }
    /// <summary>
    /// Pushes the controller along the body's facing at DiveSpeed for DiveTime seconds, about 10
    /// units with the defaults, then leaves the player crouched and crawling, so a dive always ends
    /// prone.
    /// </summary>
    IEnumerator Dive()
    {
        float startTime = Time.time;
        while (Time.time < startTime + DiveTime)
        {
            characterController.Move(PlayerBody.transform.forward * DiveSpeed * Time.deltaTime);
            yield return null;
        }
        isCrouching = true;
        isCrawling = true;
        isDiving = false;
        animator.SetBool("isCrawling", true);
    }
    /// <summary>
    /// Sprinting starts only while moving, not crouched and not aiming, and it ends as soon as
    /// movement stops or the button is released, which restores walkSpeed.
    /// </summary>
    void Sprint()
    {
        if (Input.GetButton("Sprint") && isMoving && !isSprinting && !isCrouching && !cam.isAiming)
        {
            isSprinting = true;
            movementSpeed = sprintSpeed;
        }
        if (isSprinting)
        {
            if (!isMoving || !Input.GetButton("Sprint"))
            {
                isSprinting = false;
                movementSpeed = walkSpeed;
            }
        }
    }
    /// <summary>
    /// Collider height and center change to crouch only while grounded, so a stance toggled in the
    /// air takes effect on landing; standing height is restored as soon as both flags are clear,
    /// grounded or not.
    /// </summary>
    void Crouch()
    {
        if (isCrouching && isGrounded)
        {
            characterController.height = crouchingHeight;
            characterController.center = crouchingCenter;
            animator.SetBool("isMoving", false);
            animator.SetBool("isSprinting", false);
        }
        if (!isCrouching && !isCrawling)
        {
            characterController.height = standingHeight;
            characterController.center = standingCenter;
        }
        if (isCrouching && !isCrawling)
        {
            movementSpeed = crouchSpeed;
        }
        // Walk speed is reapplied here unless sprinting, so Sprint's speed survives and every
        // other case without a stance falls back to walking.
        if (!isCrouching && !isSprinting && !isCrawling)
        {
            movementSpeed = walkSpeed;
        }
    }
    void Crawl()
    {
        // Runs after Crouch, so while crawling (which also keeps isCrouching true) these values
        // overwrite the crouch height, center and speed.
        if (isCrawling && isGrounded)
        {
            characterController.height = crawlingHeight;
            characterController.center = crawlingCenter;
            animator.SetBool("isMoving", false);
            animator.SetBool("isSprinting", false);
        }
        if (isCrawling)
        {
            movementSpeed = crawlingSpeed;
        }
    }
    IEnumerator Climb()
    {
        // Only the frame E is pressed while grounded does anything; the ray starts at the
        // interaction point and points along the player's forward.
        if (Input.GetKeyDown(KeyCode.E) && isGrounded == true && isClimbing == false)
        {
            climbRay = new Ray(interectPosition.transform.position, transform.forward);
            canClimb = Physics.Raycast(climbRay, out RaycastHit hit, climbDistance, climbLayer);

            // Setting posFix to false blocks a second climb during the wait and stops Bugs from
            // snapping the body to the controller, so the climb animation can move the body.
            if (canClimb && posFix == true)
            {
                posFix = false;
                
                animator.SetTrigger("Climb");

                // The controller moves only after 1.3 seconds of animation, and the hit from the
                // earlier raycast is reused, so the target is the object seen at the press.
                yield return new WaitForSeconds(1.3f);

                // The hit object must carry a BoxCollider; the player is moved by the difference
                // to the target point, and CharacterController.Move still collides along the way.
                Bounds bounds = hit.transform.GetComponent<BoxCollider>().bounds;
                Vector3 offsetPlayer = GetClosestPointOnUpperEdge(bounds, transform.position);
                characterController.Move(offsetPlayer - transform.position);

                posFix = true;
            }
        }
    }
    /// <summary>
    /// Closest point on the box to the player, lifted to the box top: for bounds (0,0,0)-(2,1,2)
    /// and a player at (1,0,-0.5) the closest point is (1,0,0) and the result is (1,1,0).
    /// </summary>
    Vector3 GetClosestPointOnUpperEdge(Bounds bounds, Vector3 playerPosition)
    {
        Vector3 closestPoint = bounds.ClosestPoint(playerPosition);
        closestPoint.y = bounds.max.y; // Set the y-coordinate of the closest point to the upper edge
        return closestPoint;
    }
    void Cover()
    {
        // The cover ray is cast every frame from the interaction point along that point's own
        // forward, limited to coverLayer and coverDistance.
        canCover = Physics.Raycast(interectPosition.transform.position, interectPosition.transform.forward, out RaycastHit hit, coverDistance, coverLayer);

        if (canCover && Input.GetButtonDown("Cover"))
        {
            // canFall and isInCover are flipped together, so entering cover also switches gravity
            // off.
            canFall = !canFall;
            isInCover = !isInCover;
        }

        // Losing the cover ray forces the player out of cover and turns gravity back on.
        if (!canCover && !isClimbing)
        {
            isInCover = false;
            canFall = true;
        }
    }
    void Gravity()
    {
        if (canFall)
        {
            // When grounded and falling, velocity is reset to -2 so it never builds up on the
            // ground; at 60 fps one frame then gives about -2.16 m/s, a downward push of about
            // 0.036 units that keeps the controller on the floor.
            if (isGrounded && verticalVelocity < 0)
            {
                verticalVelocity = -2f;
            }

            // Apply gravity
            verticalVelocity += gravity * Time.deltaTime;

            // Move the character vertically due to gravity
            Vector3 verticalMovement = new Vector3(0f, verticalVelocity, 0f);
            characterController.Move(verticalMovement * Time.deltaTime);
        }
    }
    void Grounded()
    {
        // Grounded means a ray of groundCheckRadius length straight down from the GroundCheck
        // object hits groundLayer; the debug ray is only drawn for the editor.
        isGrounded = Physics.Raycast(GroundCheck.transform.position, Vector3.down, groundCheckRadius, groundLayer);
        Debug.DrawRay(GroundCheck.transform.position, Vector3.down * groundCheckRadius, Color.white);
    }
    void Animate()
    {
        if (isMoving == true && !isSprinting && !isCrouching && !isCrawling)
        {
            animator.SetBool("isMoving", true);
        }
        if (isMoving == false && !isSprinting && !isCrouching && !isCrawling)
        {
            animator.SetBool("isMoving", false);
        }

        // The Animator's isSprinting is only updated here while moving; Crouch and Crawl also
        // clear it when grounded in those stances.
        if (isMoving == true && isSprinting == true && !isCrouching && !cam.isAiming)
        {
            animator.SetBool("isSprinting", true);
        }
        if (isMoving == true && isSprinting == false && !isCrouching)
        {
            animator.SetBool("isSprinting", false);
        }

        if (isCrouching)
        {
            animator.SetBool("isCrouching", true);
        }
        if (!isCrouching)
        {
            animator.SetBool("isCrouching", false);
        }

        if (isCrouching && isMoving)
        {
            animator.SetBool("isCrouchWalking", true);
        }
        if (isCrouching && !isMoving)
        {
            animator.SetBool("isCrouchWalking", false);
        }
        if (!isCrouching)
        {
            animator.SetBool("isCrouchWalking", false);
        }

        if (isCrawling)
        {
            animator.SetBool("isCrawling", true);
        }
        if (!isCrawling)
        {
            animator.SetBool("isCrawling", false);
        }
    }
    /// <summary>
    /// One button covers three stances by hold time: from standing a tap toggles crouch and a hold
    /// past timeToCrawl (0.3 s) sets crawl and crouch; from crouching a tap stands up and a hold
    /// goes prone; a tap while crawling first toggles isCrouching, then the last block sets
    /// crouching and clears crawling, so the result is crouching.
    /// </summary>
    void HoldButton()
    {
        if (Input.GetButton("Crouch"))
        {
            // pressAmount is added to before the press checks, so on the press frame it holds one
            // frame's time, well under timeToCrawl.
            pressAmount += Time.deltaTime;
        }
        else
        {
            pressAmount = 0;
        }

        if (Input.GetButtonDown("Crouch") && pressAmount < timeToCrawl)
        {
            isCrouching = !isCrouching;
        }

        // The !isCrawling check makes this fire once per hold, even though pressAmount stays above
        // the threshold.
        if (Input.GetButton("Crouch") && pressAmount > timeToCrawl && !isCrawling)
        {
            isCrawling = true;
            isCrouching = true;
        }
        if (Input.GetButtonDown("Crouch") && isCrawling)
        {
            isCrawling = false;
            isCrouching = true;
        }
    }
    /// <summary>
    /// E drops a carried body; otherwise a 1-unit ray on all layers along the player's forward
    /// picks up the object if the first thing hit is tagged Hostage or Corpse.
    /// </summary>
    void Interact()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (carryingBody)
            {
                carryingBody = false;
                currentBodyCarried = null;
            }
            else
            {
                interactRay = new Ray(interectPosition.transform.position, transform.forward);
                if (Physics.Raycast(interactRay, out RaycastHit hit, 1f))
                {
                    if (hit.transform.CompareTag("Hostage"))
                    {
                        carryingBody = true;
                        currentBodyCarried = hit.transform.gameObject;
                    }
                    if (hit.transform.CompareTag("Corpse"))
                    {
                        carryingBody = true;
                        currentBodyCarried = hit.transform.gameObject;
                    }
                }
            }
        }

        // The carried object is moved to the carryBody point every frame, which keeps it with the
        // player without parenting it.
        if (carryingBody && currentBodyCarried != null)
        {
            currentBodyCarried.transform.position = carryBody.position;
        }
    }
    /// <summary>
    /// Places the aim target that Turret and WallCamera cast rays at: 0.8 units above the player's
    /// root when standing, 0.4 when crouched and 0.1 when crawling, so lower stances give their
    /// line-of-sight rays a lower point.
    /// </summary>
    private void Target()
    {
        if (!isCrouching && !isCrawling)
        {
            target.transform.position = new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
        }
        if (isCrouching && !isCrawling)
        {
            target.transform.position = new Vector3(transform.position.x, transform.position.y + 0.4f, transform.position.z);
        }
        if (isCrawling)
        {
            target.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
        }
    }

    /// <summary>
    /// Keeps the separate body object on the controller's position, except while a climb has posFix
    /// set to false.
    /// </summary>
    void Bugs()
    {
        if (posFix) 
        {
            PlayerBody.transform.position = transform.position;
        }
    }
}
