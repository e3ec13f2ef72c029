/*
 * Checks the view on a fresh level: the camera following and aiming, being pulled in by a wall
 * behind the player with the dissolve set from the hit, which covers the field of view lists, and
 * the volume stored in PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ViewTests
{
    Level level = new Level();
    Vector3 Position => level.player.transform.position;
    Vector3 CameraPosition => level.cam.transform.position;
    /// <summary>
    /// Reads _DissolveAmount from the camera's material.
    /// </summary>
    float Dissolve => level.cam.mat.material.GetFloat("_DissolveAmount");

    [Fact]
    public void CameraFollowsAimsAndIsPulledInByAWallBehindThePlayer()
    {
        level.Run("Vertical=1, 56");
        Assert.Equal(Position.z - level.cam.distance, CameraPosition.z, 0.01);
        // With nothing behind the player, the camera sits distance back on z and the dissolve is
        // -0.1.
        Assert.Equal(-0.1f, Dissolve);
        level.Run("Aim, 30");
        Assert.True(level.cam.isAiming);
        Assert.Equal(level.cam.aimFov, level.camera.fieldOfView);
        // Aiming lasts only while held: an empty Run ends it and restores tpsFov.
        level.Run("");
        Assert.False(level.cam.isAiming);
        Assert.Equal(level.cam.tpsFov, level.camera.fieldOfView);
        level.Run("Horizontal=-1, 50");
        Assert.Equal(4.8, CameraPosition.z, 0.05);
        Assert.True(level.cam.hitDistance > 0);
        // Moving left puts a wall behind the player, so the camera comes in to z 4.8 and the
        // dissolve becomes 0.9 minus hitDistance.
        Assert.Equal(0.9f - level.cam.hitDistance, Dissolve, 0.001);
    }

    [Fact]
    public void FieldOfViewListsCoversInSightAndLeavesOutCoversBehindSomethingElse()
    {
        GameObject behindCrate = new GameObject("CoverBehindCrate") { tag = "Cover" };
        behindCrate.transform.position = new Vector3(-10, 0.6f, 8);
        behindCrate.AddComponent<BoxCollider>();
        level.Run("30");
        // The cover at (-10, 0.6, 8) has a collider but must be left out, so the exact list holds
        // only CoverWall.
        Assert.Equal(new[] { "CoverWall" }, level.fieldOfView.availableCovers.Select(cover => cover.name));
    }

    [Fact]
    public void VolumeLoadsFromPlayerPrefsAndChangeVolumeSavesIt()
    {
        // The value is set before the first Run so the level loads it. The later check's default
        // of 1 fails unless 0.7 was saved.
        PlayerPrefs.SetFloat("volume", 0.3f);
        level.Run("");
        Assert.Equal(0.3f, level.slider.value);
        Assert.Equal(0.3f, AudioListener.volume);
        level.Run("volume=0.7");
        Assert.Equal(0.7f, AudioListener.volume);
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("volume", 1));
    }
}
