/*
 * Each frame, fires one bullet when Fire1 is pressed, or held while shootingMod is set, if the
 * magazine is not empty and shootingRate seconds have passed since the last shot; the last shot
 * starts at minus infinity, so the first shot is never held back. Reload then tops up the magazine
 * from the spare ammo.
 */
using UnityEngine;

public class PlayerShooting : MonoBehaviour
{
    GunInfo gunInfo;
    float lastShotTime = -Mathf.Infinity;

    void Start()
    {
        gunInfo = GetComponentInChildren<GunInfo>();
    }

    void Update()
    {
        Shoot();
        Reload();
    }
    void Shoot()
    {
        bool pulled = gunInfo.shootingMod ? Input.GetButton("Fire1") : Input.GetButtonDown("Fire1");
        if (pulled && gunInfo.ammoInMagazine > 0 && Time.time >= lastShotTime + gunInfo.shootingRate)
        {
            lastShotTime = Time.time;
            gunInfo.ammoInMagazine--;
            Transform firePoint = gunInfo.firePoint;
            GameObject bullet = Instantiate(gunInfo.bulletPrefab, firePoint.position, firePoint.rotation);
            bullet.GetComponent<Rigidbody>().velocity = firePoint.forward * gunInfo.BulletSpeed;
            AudioSource.PlayClipAtPoint(gunInfo.shotSound1, firePoint.position);
        }
    }
    void Reload()
    {
        if (Input.GetButtonDown("Reload"))
        {
            // Takes the smaller of what is missing and what is spare: 3 missing with 10 spare
            // takes 3, and with 2 spare takes 2.
            int taken = Mathf.Min(gunInfo.magazineSize - gunInfo.ammoInMagazine, gunInfo.totalAmmoCount);
            gunInfo.ammoInMagazine += taken;
            gunInfo.totalAmmoCount -= taken;
        }
    }
}
