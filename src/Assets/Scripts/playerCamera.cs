/*
 * Third-person orbit camera that also handles aiming. Each frame it adds yaw and pitch from mouse
 * and stick, sets the aim state, copies the stance flags from CharacterMovementScript, then either
 * orbits a stance-specific look target or eases toward a stance-specific aim target. Last, it
 * pulls the camera in front of geometry between the player and itself and drives a dissolve value
 * on one renderer's material. CharacterMovementScript reads isAiming to stop body turning and
 * sprinting.
 */
using UnityEngine;

public class playerCamera : MonoBehaviour
{

    Transform playerTransform;
    GameObject PlayerBody;


    [Header("Camera Options")]
    public float distance = 3;
    public float sensitivity = 2f;
    public float rotationSpeed = 500f;
    private float currentX = 0f;
    private float currentY = 0f;
    public bool isAiming;
    public bool isUsingController;
    public float lampSpeed = 0.1f;

    [Header("Aim Camera Targets")]
    public Transform aimCamTarget;
    public Transform crouchAimCamTarget;
    public Transform crawlingAimCamTarget;

    [Header("Look Camera Targets")]
    public Transform lookCamTarget;
    public Transform crouchLookCamTarget;
    public Transform crawlLookCamTarget;

    [Header("Camera Collider")]
    private Camera cameraComponent;
    CharacterMovementScript characterMovementScript;
    bool crouching;
    bool crawling;
    public LayerMask collisionLayer;

    [Header("Fov Options")]
    public float aimFov;
    public float tpsFov;

    [Header("Enemy Cover")]
    public Renderer mat;
    public float hitDistance;
    public int maxCollisionDistance = 590;

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        cameraComponent = GetComponent<Camera>();
        PlayerBody = GameObject.FindWithTag("PlayerBody");
        playerTransform = GameObject.FindWithTag("Player").transform;
        characterMovementScript = GameObject.FindWithTag("Player").GetComponent<CharacterMovementScript>();
    }

    void Update()
    {
        TakeInput();
        TpsCamera();
        AimCamera();
        CameraCollusion();
    }
    private void TakeInput()
    {
        currentX += Input.GetAxis("Mouse X") * sensitivity;
        currentY -= Input.GetAxis("Mouse Y") * sensitivity;

        // Stick Y is added while mouse Y is subtracted, so the two give pitch opposite signs;
        // pitch is then clamped to -40..50 degrees, and yaw is unbounded.
        currentX += Input.GetAxis("LeftStickX") * sensitivity;
        currentY += Input.GetAxis("LeftStickY") * sensitivity;

        currentY = Mathf.Clamp(currentY, -40, 50);


        if (isUsingController)
        {
            // The aim axis is rounded first, and Mathf.Round rounds halves to even, so a raw value
            // below -0.5 aims, anything from -0.5 to 0.5 stops aiming, and values above 0.5 keep
            // the previous state.
            if (Mathf.Round(Input.GetAxisRaw("AimController")) < -0.9f)
            {
                isAiming = true;
            }

            if (Mathf.Round(Input.GetAxisRaw("AimController")) == 0)
            {
                isAiming = false;
            }
        }
        if (!isUsingController)
        {
            // On the mouse path, aiming is set on every held frame and cleared only on the release
            // frame.
            if (Input.GetButton("Aim"))
            {
                isAiming = true;
            }
            if (Input.GetButtonUp("Aim"))
            {
                isAiming = false;
            }
        }


        crouching = characterMovementScript.isCrouching;
        crawling = characterMovementScript.isCrawling;
    }

    private void TpsCamera()
    {
        if (!isAiming)
        {
            cameraComponent.fieldOfView = tpsFov;

            // The orbit position is the target plus the rotated back offset: with yaw 90, pitch 0
            // and distance 3, the offset (0,0,-3) becomes (-3,0,0), three units to the target's -x
            // side.
            Vector3 offset = new Vector3(0, 0f, -distance);
            Quaternion rotation = Quaternion.Euler(currentY, currentX, 0);
            if (!crouching && !crawling)
            {
                transform.position = lookCamTarget.position + rotation * offset;
            }
            if (crouching && !crawling)
            {
                transform.position = crouchLookCamTarget.position + rotation * offset;
            }
            // Crawling is handled only together with crouching, which CharacterMovementScript
            // always sets when crawling starts.
            if (crouching && crawling)
            {
                transform.position = crawlLookCamTarget.position + rotation * offset;
            }
            // The camera always looks at the standing look target, even when it is placed from a
            // crouch or crawl target.
            transform.LookAt(lookCamTarget.position);

            // While moving, the player root turns toward the camera's yaw at rotationSpeed degrees
            // per second and keeps its own pitch and roll.
            if (playerTransform && characterMovementScript.isMoving == true)
            {
                Quaternion fullRotation = Quaternion.LookRotation(transform.forward);
                fullRotation.eulerAngles = new Vector3(playerTransform.eulerAngles.x, fullRotation.eulerAngles.y, playerTransform.eulerAngles.z);
                playerTransform.rotation = Quaternion.RotateTowards(playerTransform.rotation, fullRotation, rotationSpeed * Time.deltaTime);
            }
        }
    }

    private void AimCamera()
    {
        if (isAiming)
        {
            cameraComponent.fieldOfView = aimFov;
            if (!crouching && !crawling)
            {
                // Lerp with a fixed lampSpeed closes that fraction of the remaining gap each
                // frame, so with 0.1, ten frames close about 65% of it.
                transform.position = Vector3.Lerp(transform.position, aimCamTarget.position, lampSpeed);
            }
            if (crouching && !crawling) 
            {
                transform.position = Vector3.Lerp(transform.position, crouchAimCamTarget.position, lampSpeed);
            }
            if (crouching && crawling)
            {
                transform.position = Vector3.Lerp(transform.position, crawlingAimCamTarget.position, lampSpeed);
            }

            // The camera eases toward last frame's aim target rotation before that target is
            // updated from the current pitch and the player's yaw.
            transform.rotation = Quaternion.Lerp(transform.rotation, aimCamTarget.rotation, lampSpeed);

            aimCamTarget.rotation = Quaternion.Euler(currentY, playerTransform.eulerAngles.y, 0);
            // While aiming, the player's yaw is set straight from the accumulated mouse yaw, and
            // the body copies the camera's yaw.
            playerTransform.rotation = Quaternion.Euler(0, currentX, 0);

            // Set the player body's rotation to match the camera's rotation
            float cameraYRotation = transform.eulerAngles.y;
            PlayerBody.transform.rotation = Quaternion.Euler(0f, cameraYRotation, 0f);
        }
    }
    private void CameraCollusion()
    {
        // The ray runs from the player root toward the camera over the current distance and
        // ignores triggers; because TpsCamera sets the orbit position fresh each frame, this
        // correction never builds up.
        Vector3 cameraOffset = transform.position - playerTransform.position;
        float distanceToPlayer = cameraOffset.magnitude;
        if (Physics.Raycast(playerTransform.position, cameraOffset.normalized, out RaycastHit hit, distanceToPlayer, collisionLayer, QueryTriggerInteraction.Ignore))
        {
            hitDistance = Vector3.Distance(playerTransform.position, hit.point);

            // Skipped while aiming, for Hostage-tagged colliders and for hits beyond
            // maxCollisionDistance; in those cases the dissolve value keeps its last setting.
            if (hit.collider != null && isAiming == false && !hit.collider.gameObject.CompareTag("Hostage") && hitDistance <= maxCollisionDistance)
            {
                // The camera is placed 0.2 units past the hit along the horizontal offset and 0.5
                // above it; the dissolve value is 0.9 minus the hit distance, so a hit at 0.5
                // gives 0.4 and one at 2 gives -1.1.
                transform.position = new Vector3(hit.point.x + cameraOffset.normalized.x * 0.2f, hit.point.y + 0.5f, hit.point.z + cameraOffset.normalized.z * 0.2f);

                mat.material.SetFloat("_DissolveAmount", -hitDistance + 0.9f);

            }
        }
        else
        {
            // With a clear line of sight the dissolve value is reset to -0.1.
            hitDistance = 0;
            mat.material.SetFloat("_DissolveAmount", -0.1f);
        }
    }
}
