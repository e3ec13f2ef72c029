/*
 * Security turret that sweeps back and forth until it has seen the player long enough to raise the
 * shared alert flag on CharacterMovementScript, then tracks and shoots. A trigger collider on this
 * object sets canSeePlayer through a line-of-sight ray from the parent model to the player's aim
 * target object. Before the alert, Update sweeps and runs the detection timer; after it, the
 * turret turns toward the player when the ray hits them and fires on a fixed interval, dealing
 * damage through Health.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{
    private Collider camCollider;
    private GameObject player;
    private GameObject camModel;
    public GameObject firePoint;
    private bool canSeePlayer;
    private float currentDetectionTime;

    [SerializeField] private float rotationSpeed = 25;
    [SerializeField] private float enemyDetectionTime = 5;
    [Tooltip("Should be less than 180")]
    [SerializeField] private float rotationA = 50;
    [Tooltip("Should be more than 180")]
    [SerializeField] private float rotationB = 220;
    private bool rotateRight;
    [SerializeField] private float shootingRate = 1;
    private float currentShootingRate;
    [SerializeField] private int bulletDamage = 5;

    private CharacterMovementScript cMS;

    // Start is called before the first frame update
    void Start()
    {
        camCollider = GetComponent<Collider>();
        // player holds the EnemyAimTarget object placed by CharacterMovementScript.Target, not the
        // player itself, and every ray here aims at it.
        player = GameObject.FindWithTag("EnemyAimTarget");
        // The rotating model is this object's parent, so the script needs a parent.
        camModel = transform.parent.gameObject; // Maybe the worst way to assign an object
        cMS = GameObject.FindWithTag("Player").GetComponent<CharacterMovementScript>();
        currentDetectionTime = enemyDetectionTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (!cMS.BaseAlerted)
        {
            Rotate();
            Detection();
        }
        else
        {
            CheckIfShouldRotate();
            Shoot();
        }
    }
    void Rotate()
    {
        float rotation = rotationSpeed * Time.deltaTime;

        if (rotateRight)
        {
            camModel.transform.Rotate(0f, rotation, 0f);
        }
        else
        {
            camModel.transform.Rotate(0f, -rotation, 0f); 
        }
        float camY = camModel.transform.eulerAngles.y;
        // Euler y is read in 0 to 360 after the step; with the defaults the model turns left on
        // reaching 50 and right on falling to 220, so it sweeps the 190 degrees through 0,
        // starting to the left because rotateRight starts false.
        if (camY >= rotationA && camY <= 180) 
        {
            rotateRight = false;
        }
        else if (camY <= rotationB && camY > 180)
        {
            rotateRight = true;
        }
    }
    void Detection()
    {
        // The timer counts down only while the player is seen, and at zero the base is alerted;
        // while unseen it refills at the same rate up to enemyDetectionTime, so with 5 s a player
        // seen for 3 s and then hidden for 1 s has 3 s left.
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
    void RotateModel()
    {
        Vector3 playerDirection = (player.transform.position - camModel.transform.position).normalized;

        // LookRotation of the negated direction points the model's back (negative z) at the
        // target; it turns at six times rotationSpeed, 150 degrees per second with the default.
        Quaternion newRotation = Quaternion.LookRotation(-playerDirection);

        camModel.transform.rotation = Quaternion.RotateTowards(camModel.transform.rotation, newRotation, rotationSpeed * 6 * Time.deltaTime);
    }
    void CheckIfShouldRotate()
    {
        Vector3 dirToTarget = (player.transform.position - camModel.transform.position).normalized;
        Ray ray = new Ray(camModel.transform.position, dirToTarget);
        RaycastHit hit;
        // The model only turns when the first hit of the unlimited ray toward the aim target is
        // tagged Player.
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.CompareTag("Player"))
            {
                RotateModel();
            }
        }
    }

    void Shoot()
    {
        // currentShootingRate starts at 0, so the first shot fires on the first frame the player
        // is seen after the alert; later shots wait shootingRate seconds, and the countdown pauses
        // while the player is out of sight.
        if (canSeePlayer)
        {
            if (currentShootingRate <= 0)
            {
                FireBullet();
                currentShootingRate = shootingRate;
            }
            else
            {
                currentShootingRate -= Time.deltaTime;
            }
        }
    }
    void FireBullet()
    {
        // The fire point turns only rotationSpeed degrees per second toward the target, but the
        // damage ray below aims straight at the target whatever that rotation is.
        Vector3 playerDirection = (player.transform.position - firePoint.transform.position).normalized;

        Quaternion newRotation = Quaternion.LookRotation(playerDirection);

        firePoint.transform.rotation = Quaternion.RotateTowards(firePoint.transform.rotation, newRotation, rotationSpeed * Time.deltaTime);


        Ray ray = new Ray(firePoint.transform.position, player.transform.position - firePoint.transform.position);
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit))
        {
            // Damage lands only if the first collider on the ray is tagged Player, and that object
            // must carry Health.
            if(hit.transform.CompareTag("Player"))
            {
                hit.transform.GetComponent<Health>().TakeDamage(bulletDamage);
            }
        }
    }
    /// <summary>
    /// Runs only while the player is inside this object's trigger; visibility is the ray result,
    /// and OnTriggerExit clears it when the player leaves.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Vector3 dirToTarget = (player.transform.position - camModel.transform.position).normalized;
            Ray ray = new Ray(camModel.transform.position, dirToTarget);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                canSeePlayer = hit.collider.CompareTag("Player");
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
}
