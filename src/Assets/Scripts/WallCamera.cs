/*
 * Wall-mounted camera that sweeps its parent model left and right and raises the shared alert flag
 * on CharacterMovementScript after seeing the player long enough. Line of sight is checked in the
 * trigger callbacks with a ray limited to mask toward the aim target object, and Detection runs
 * the same countdown and refill as Turret. Unlike Turret, it keeps sweeping after the alert.
 */
using UnityEngine;

public class WallCamera : MonoBehaviour
{
    public LayerMask mask;
    private Collider camCollider;
    private GameObject player;
    private GameObject camModel;

    [SerializeField] private float rotationSpeed = 25;
    [SerializeField] private float aRotation = 45;
    [SerializeField] private float bRotation = 325;
    [SerializeField] private bool canSeePlayer;
    [SerializeField] private float enemyDetectionTime = 5;
    public float currentDetectionTime;
    [SerializeField] private bool startRight;
    private bool rotateRight;
    float camY;

    CharacterMovementScript cMS;

    void Start()
    {
        camCollider = GetComponent<Collider>();
        player = GameObject.FindWithTag("EnemyAimTarget");
        camModel = transform.parent.gameObject; // Maybe the worst way to assign an object
        cMS = GameObject.FindWithTag("Player").GetComponent<CharacterMovementScript>();
        currentDetectionTime = enemyDetectionTime;
    }

    void Update()
    {
        RotateCamera();
        Detection();
    }

    void RotateCamera()
    {
        // camY is read before this frame's rotation, so the turn-around test lags the rotation by
        // one frame.
        camY = camModel.transform.eulerAngles.y;
        float rotation = rotationSpeed * Time.deltaTime;

        if (rotateRight)
        {
            camModel.transform.Rotate(0f, rotation, 0f);
        }
        else
        {
            camModel.transform.Rotate(0f, -rotation, 0f);
        }

        // With startRight the bounds work as in Turret: reaching aRotation (up to 180) turns left
        // and falling to bRotation (above 180) turns right, so the defaults 45 and 325 sweep the
        // 80 degrees through 0.
        if (startRight)
        {
            if (camY >= aRotation && camY <= 180)
            {
                rotateRight = false;
            }
            else if (camY <= bRotation && camY > 180)
            {
                rotateRight = true;
            }
        }
        else
        {
            // Without startRight the camera turns right at or below aRotation and left at or above
            // bRotation, so with 45 and 325 it sweeps the 280 degrees through 180.
            if (camY <= aRotation)
            {
                rotateRight = true;
            }
            else if (camY >= bRotation)
            {
                rotateRight = false;
            }
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Vector3 dirToTarget = (player.transform.position - camModel.transform.position).normalized;
            Ray ray = new Ray(camModel.transform.position, dirToTarget);
            RaycastHit hit;
            // Only layers in mask count, so the first masked collider toward the aim target must
            // be tagged Player for the camera to see the player.
            if (Physics.Raycast(ray, out hit,Mathf.Infinity,mask))
            {
                if (hit.collider.CompareTag("Player"))
                {
                    canSeePlayer = true;
                }
                else
                {
                    canSeePlayer = false;
                }
            }
            else
            {
                canSeePlayer = false;
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            canSeePlayer = false;
        }
    }
    void Detection()
    {
        // Same timer as Turret: it counts down while the player is seen, alerts at zero and
        // refills while unseen, and once the base is alerted it stops changing.
        if (canSeePlayer && cMS.BaseAlerted == false)
        {
            currentDetectionTime -= Time.deltaTime;
            if (currentDetectionTime <= 0)
            {
                cMS.BaseAlerted = true;
            }
        }
        else if (!canSeePlayer && currentDetectionTime < enemyDetectionTime && cMS.BaseAlerted == false)
        {
            currentDetectionTime += Time.deltaTime;
        }
    }
}
