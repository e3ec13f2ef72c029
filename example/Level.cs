// The example's level, built out of the real scripts as a scene load would set them up, and its input lines.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Level
{
    /// <summary>
    /// Masks below shift 1 by these numbers, so ground plus climb is 1 &lt;&lt; 8 | 1 &lt;&lt; 9 =
    /// 256 + 512 = 768.
    /// </summary>
    public const int GroundLayer = 8, ClimbLayer = 9, CoverLayer = 10;
    public GameObject player, playerBody, deathPanel, hostage, enemyAimTarget;
    public CharacterMovementScript movement;
    public Health health;
    public PlayerFieldOfView fieldOfView;
    public GunInfo gun;
    public PlayerShooting shooting;
    public Camera camera;
    public playerCamera cam;
    public WallCamera wallCamera;
    public Turret turret;
    public Slider slider;
    public Options options;

    public Level()
    {
        // Empties the scene, time, input and stored settings first, so a new Level never sees
        // objects or state left by an earlier one.
        Engine.Reset();
        Box(Make("Ground", new Vector3(0, -0.5f, 0)), new Vector3(60, 1, 60), GroundLayer);
        // The ground's top is at y 0, so the crate spans y 0 to 1, x -6 to -4 and z 3 to 5, on the
        // layer counted as both ground and climbable.
        Box(Make("Crate", new Vector3(-5, 0.5f, 4)), new Vector3(2, 1, 2), ClimbLayer);
        Box(Make("CoverWall", new Vector3(0, 0.6f, 14.25f), null, "Cover"), new Vector3(6, 1.2f, 0.5f), CoverLayer);
        hostage = Make("Hostage", new Vector3(5, 0, 3.5f), null, "Hostage");
        // Box returns the collider, so its centre can be raised 0.9 to make the 1.8 high box stand
        // on the ground, y 0 to 1.8, on layer 0.
        Box(hostage, new Vector3(0.6f, 1.8f, 0.6f), 0).center = new Vector3(0, 0.9f, 0);

        player = Make("Player", new Vector3(), null, "Player");
        CharacterController controller = player.AddComponent<CharacterController>();
        controller.height = 1.9f;
        // With centre 1 and height 1.9, the controller's box spans y 0.05 to 1.95, so the player
        // at y 0 starts just clear of the ground's top.
        controller.center = new Vector3(0, 1, 0);
        Make("GroundCheck", new Vector3(0, 0.2f, 0), player.transform, "GroundCheck");
        Make("interect", new Vector3(0, 0.5f, 0.3f), player.transform, "interect");
        movement = player.AddComponent<CharacterMovementScript>();
        movement.groundLayer = 1 << GroundLayer | 1 << ClimbLayer;
        movement.climbDistance = 1;
        movement.climbLayer = 1 << ClimbLayer;
        movement.coverDistance = 1;
        movement.coverLayer = 1 << CoverLayer;
        movement.carryBody = Make("carryBody", new Vector3(0, 0, -1), player.transform).transform;
        deathPanel = Make("DeathPanel", new Vector3());
        health = player.AddComponent<Health>();
        health.deathPanel = deathPanel;
        Set(health, "maxHealth", 100);
        fieldOfView = player.AddComponent<PlayerFieldOfView>();

        GameObject gunObject = Make("Gun", new Vector3(0.3f, 1.3f, 0.3f), player.transform);
        gun = gunObject.AddComponent<GunInfo>();
        gun.firePoint = Make("firePoint", new Vector3(0, 0, 0.5f), gunObject.transform).transform;
        gun.bulletPrefab = Make("Bullet", new Vector3(), null, "Bullet");
        gun.bulletPrefab.AddComponent<Rigidbody>();
        // Left inactive, the prefab is neither moved nor updated nor counted by Status; copies
        // made by Instantiate are active.
        gun.bulletPrefab.SetActive(false);
        gun.shootingRate = 0.125f;
        gun.ammoInMagazine = gun.magazineSize;
        gun.totalAmmoCount = 10;
        gun.BulletSpeed = 40;
        shooting = gunObject.AddComponent<PlayerShooting>();

        playerBody = Make("PlayerBody", new Vector3(), null, "PlayerBody");
        playerBody.AddComponent<Animator>();
        enemyAimTarget = Make("EnemyAimTarget", new Vector3(), null, "EnemyAimTarget");

        GameObject mainCamera = Make("Main Camera", new Vector3(0, 1.6f, -3), null, "MainCamera");
        camera = mainCamera.AddComponent<Camera>();
        cam = mainCamera.AddComponent<playerCamera>();
        cam.lookCamTarget = Make("lookCamTarget", new Vector3(0, 1.6f, 0), player.transform).transform;
        cam.crouchLookCamTarget = Make("crouchLookCamTarget", new Vector3(0, 1, 0), player.transform).transform;
        cam.crawlLookCamTarget = Make("crawlLookCamTarget", new Vector3(0, 0.5f, 0), player.transform).transform;
        cam.aimCamTarget = Make("aimCamTarget", new Vector3(0.5f, 1.6f, -1.5f), player.transform).transform;
        cam.crouchAimCamTarget = Make("crouchAimCamTarget", new Vector3(0.5f, 1, -1.5f), player.transform).transform;
        cam.crawlingAimCamTarget = Make("crawlingAimCamTarget", new Vector3(0.5f, 0.5f, -1.5f), player.transform).transform;
        cam.collisionLayer = 1 << ClimbLayer | 1 << CoverLayer;
        cam.aimFov = 40;
        cam.tpsFov = 60;
        cam.mat = playerBody.AddComponent<Renderer>();

        GameObject wallCameraModel = Make("WallCamera", new Vector3(0, 3, -10));
        GameObject wallCameraView = Make("WallCameraView", new Vector3(0, -2, 4), wallCameraModel.transform);
        // The view sits at world (0, 1, -6), so the trigger spans x -3 to 3, y -2 to 4 and z -10.5
        // to -1.5, leaving the player at the origin outside it.
        Box(wallCameraView, new Vector3(6, 6, 9), 0).isTrigger = true;
        wallCamera = wallCameraView.AddComponent<WallCamera>();
        // Bit 0 adds layer 0, the layer of every object that Box did not place elsewhere, such as
        // the player and the hostage.
        wallCamera.mask = 1 | 1 << ClimbLayer | 1 << CoverLayer;
        Set(wallCamera, "startRight", true);

        GameObject turretModel = Make("Turret", new Vector3(12, 1.5f, -6));
        GameObject turretView = Make("TurretView", new Vector3(), turretModel.transform);
        // The trigger spans x 8 to 16, y -0.5 to 3.5 and z -10 to -2.
        Box(turretView, new Vector3(8, 4, 8), 0).isTrigger = true;
        turret = turretView.AddComponent<Turret>();
        turret.firePoint = Make("TurretFirePoint", new Vector3(0, 0, -0.5f), turretModel.transform);

        GameObject menu = Make("Menu", new Vector3());
        slider = menu.AddComponent<Slider>();
        options = menu.AddComponent<Options>();
        Set(options, "volumeSlider", slider);
    }

    static GameObject Make(string name, Vector3 localPosition, Transform parent = null, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        // The parent is set before localPosition, so the position is taken from the parent: the
        // gun at (0.3, 1.3, 0.3) sits that far from the player.
        made.transform.parent = parent;
        made.transform.localPosition = localPosition;
        return made;
    }

    static BoxCollider Box(GameObject owner, Vector3 size, int layer)
    {
        // The layer goes on the owner, and the collider is returned so callers can move its centre
        // or make it a trigger.
        owner.layer = layer;
        BoxCollider box = owner.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    // A private [SerializeField], set as a scene load would.
    static void Set(object target, string field, object value)
    {
        // Only fields declared on the object's own class are found; with a wrong name GetField
        // returns null and the call throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    // One input line, its parts split by commas: "Name=value" holds an axis, "volume=value" moves the
    // volume slider, a whole number is how many frames of 1/60 s to run (1 if none), any other name is held.
    public void Run(string line)
    {
        // These collections are new for each line, so nothing held on an earlier line is still
        // held once Input.Set replaces the input.
        Dictionary<string, float> axes = new Dictionary<string, float>();
        HashSet<string> held = new HashSet<string>();
        int frames = 1;
        // Parts are trimmed and empty ones skipped, so "Fire1, , 30" holds Fire1 for 30 frames.
        foreach (string part in line.Split(',').Select(p => p.Trim()).Where(p => p != ""))
        {
            string[] pair = part.Split('=');
            // Numbers are tested first, so a bare number is never a held name; a later number
            // overrides an earlier one, and 0 or less runs no frame.
            if (int.TryParse(part, out int count))
            {
                frames = count;
            }
            else if (pair.Length == 1)
            {
                held.Add(part);
            }
            else if (pair[0] == "volume")
            {
                slider.value = float.Parse(pair[1], CultureInfo.InvariantCulture);
                // ChangeVolume is called directly after the slider is set; a value that does not
                // parse throws.
                options.ChangeVolume();
            }
            else
            {
                // With more than one "=" only the text between the first two is read, and a
                // repeated name keeps its last value.
                axes[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
            }
        }
        // The same input holds for every frame of this line, so a button reads as pressed down
        // only in the first of them.
        Input.Set(axes, held);
        for (int frame = 0; frame < frames; frame++)
        {
            Engine.Step(1 / 60f);
        }
    }

    /// <summary>
    /// Bullets are counted among active objects only, which leaves out the prefab; covers prints
    /// empty while availableCovers is null.
    /// </summary>
    public string Status() => string.Format(CultureInfo.InvariantCulture,
        "position {0} moving {1} crouching {2} crawling {3} carrying {4} aiming {5} fov {6} health {7} dead {8} " +
        "alerted {9} detection {10:F2} volume {11:F2} covers {12} magazine {13} ammo {14} bullets {15}",
        player.transform.position, movement.isMoving, movement.isCrouching, movement.isCrawling, movement.carryingBody,
        cam.isAiming, camera.fieldOfView, health.currentHealth, deathPanel.activeSelf, movement.BaseAlerted,
        wallCamera.currentDetectionTime, AudioListener.volume, fieldOfView.availableCovers?.Count, gun.ammoInMagazine,
        gun.totalAmmoCount, GameObject.FindGameObjectsWithTag("Bullet").Length);
}
