/*
 * Checks the gun through the level: one shot per press in semi-auto, repeated fire while held in
 * full auto, reloading from the reserve, and no fire after death. Bullets counts every bullet
 * spawned so far in the test.
 */
using UnityEngine;
using Xunit;

public class GunTests
{
    Level level = new Level();
    /// <summary>
    /// The scene is searched again on each read, so the count is always current.
    /// </summary>
    GameObject[] Bullets => GameObject.FindGameObjectsWithTag("Bullet");

    [Fact]
    public void SemiAutoFiresABulletAPressUntilEmptyAndReloadRefills()
    {
        for (int shot = 1; shot <= level.gun.magazineSize; shot++)
        {
            level.Run("Fire1, 10");
            // The empty Run releases Fire1, so each pass is a new press, and the counts expect
            // exactly one new bullet per pass.
            level.Run("");
            Assert.Equal(shot, Bullets.Length);
            Assert.Equal(level.gun.magazineSize - shot, level.gun.ammoInMagazine);
        }
        Transform firePoint = level.gun.firePoint;
        // The last bullet should be BulletSpeed times 10/60 along firePoint.forward, treating the
        // press's 10 ticks as 60 per second; 0.1 is allowed.
        Vector3 flown = firePoint.position + firePoint.forward * (level.gun.BulletSpeed * 10 / 60);
        Assert.True(Vector3.Distance(flown, Bullets[^1].transform.position) < 0.1f);
        // With the magazine empty, another press adds no bullet.
        level.Run("Fire1");
        Assert.Equal(level.gun.magazineSize, Bullets.Length);
        level.Run("Reload");
        Assert.Equal(level.gun.magazineSize, level.gun.ammoInMagazine);
        // Refilling from empty leaves 10 minus magazineSize in reserve, so the test takes the
        // starting reserve as 10.
        Assert.Equal(10 - level.gun.magazineSize, level.gun.totalAmmoCount);
    }

    [Fact]
    public void FullAutoFiresEachShootingRateWhileHeld()
    {
        level.gun.shootingMod = true;
        level.Run("Fire1, 30");
        Assert.Equal(4, Bullets.Length);
    }

    [Fact]
    public void ReloadTakesNoMoreThanTheAmmoLeft()
    {
        level.gun.ammoInMagazine = 1;
        level.gun.totalAmmoCount = 3;
        level.Run("Reload");
        // 1 in the magazine plus the 3 left gives 4, with an empty reserve.
        Assert.Equal(4, level.gun.ammoInMagazine);
        Assert.Equal(0, level.gun.totalAmmoCount);
    }

    [Fact]
    public void TheDeadPlayerDoesNotShoot()
    {
        level.Run("");
        level.health.TakeDamage(100);
        level.Run("Fire1");
        Assert.Empty(Bullets);
    }
}
