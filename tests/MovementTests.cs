/*
 * Checks player movement on a fresh level: walk and sprint speeds, cover against walls, crouch and
 * crawl, diving, climbing a crate and carrying the hostage. The player starts at the origin, and
 * the expected coordinates mark where walls, crate and hostage lie. Input counts are ticks, with
 * 60 taken as a second.
 */
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene: tests run one at a time, each on a fresh level.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MovementTests
{
    Level level = new Level();
    /// <summary>
    /// Reads the player's transform anew on each use.
    /// </summary>
    Vector3 Position => level.player.transform.position;

    [Fact]
    public void WalkingAndSprintingMoveAboutTheirSpeedASecond()
    {
        level.Run("Vertical=1, 60");
        // One second forward from z 0 should land near walkSpeed. A second sprinting back then
        // takes sprintSpeed off that.
        Assert.Equal(level.movement.walkSpeed, Position.z, 0.2);
        level.Run("Vertical=-1, Sprint, 60");
        Assert.Equal(level.movement.walkSpeed - level.movement.sprintSpeed, Position.z, 0.2);
    }

    [Fact]
    public void CoverHoldsThePlayerAtTheWallUntilPressedAgain()
    {
        // After Cover, backing up for 10 ticks stops at z -1, at the wall behind the start.
        level.Run("Cover");
        level.Run("Vertical=-1, 10");
        Assert.Equal(-1, Position.z, 0.05);
        level.Run("Vertical=1, Sprint, 120");
        level.Run("Cover");
        level.Run("Vertical=-1, 30");
        // After the second Cover press, 30 ticks backing up still ends at z 13.5. Sideways motion
        // keeps working, and after the third press, backing up 10 ticks reaches 12.5.
        Assert.Equal(13.5, Position.z, 0.05);
        level.Run("Horizontal=1, 10");
        Assert.Equal(1, Position.x, 0.05);
        level.Run("Cover");
        level.Run("Vertical=-1, 10");
        Assert.Equal(12.5, Position.z, 0.05);
    }

    [Fact]
    public void CrouchTapCrouchesHoldCrawlsAndTapWhileCrawlingCrouches()
    {
        // The aim target's height above the player is expected at 0.4 when crouched and 0.1 when
        // crawling.
        float AimHeight() => level.enemyAimTarget.transform.position.y - Position.y;
        level.Run("Crouch");
        level.Run("Vertical=1, 60");
        Assert.Equal(level.movement.crouchSpeed, Position.z, 0.1);
        Assert.Equal(0.4, AimHeight(), 0.01);
        // A bare Crouch acts as a tap; held for 30 ticks it becomes a crawl, and the second second
        // of travel adds crawlingSpeed.
        level.Run("Crouch, 30");
        level.Run("Vertical=1, 60");
        Assert.True(level.movement.isCrawling);
        Assert.Equal(level.movement.crouchSpeed + level.movement.crawlingSpeed, Position.z, 0.1);
        Assert.Equal(0.1, AimHeight(), 0.01);
        level.Run("Crouch");
        Assert.False(level.movement.isCrawling);
        Assert.True(level.movement.isCrouching);
    }

    [Fact]
    public void DiveGoesAlongThePlayerBodysFacingAndEndsCrawling()
    {
        level.Run("Horizontal=1");
        level.Run("Jump, 70");
        // The single Horizontal tick moves x by 0.1 and turns the body to +x. The dive then adds
        // DiveSpeed times DiveTime along x, with z untouched.
        Assert.Equal(0.1 + level.movement.DiveSpeed * level.movement.DiveTime, Position.x, 0.2);
        Assert.Equal(0, Position.z, 0.01);
        Assert.True(level.movement.isCrawling);
    }

    [Fact]
    public void EClimbsOntoTheCrateAheadAfterTheClimbsWaitAndNothingElse()
    {
        level.Run("E");
        level.Run("90");
        // With nothing in reach, E does nothing: z is still 0 after 90 ticks.
        Assert.Equal(0, Position.z, 0.01);
        level.Run("Horizontal=-1, 50");
        level.Run("Vertical=1, 40");
        level.Run("E, 60");
        // Facing the crate, E leaves y below 0 during the climb's wait. After 30 more ticks the
        // player stands on top at y 1, z 3.
        Assert.True(Position.y < 0);
        level.Run("30");
        Assert.Equal(1, Position.y, 0.1);
        Assert.Equal(3, Position.z, 0.1);
    }

    [Fact]
    public void ECarriesTheHostageAheadUntilPressedAgain()
    {
        level.Run("Horizontal=1, 50");
        level.Run("Vertical=1, 40");
        level.Run("E");
        level.Run("Vertical=-1, 20");
        Assert.True(level.movement.carryingBody);
        // While carried, the hostage sits exactly at carryBody. After the second E it stays where
        // it was dropped.
        Assert.Equal(level.movement.carryBody.position, level.hostage.transform.position);
        level.Run("E");
        Vector3 dropped = level.hostage.transform.position;
        level.Run("Horizontal=-1, 20");
        Assert.False(level.movement.carryingBody);
        Assert.Equal(dropped, level.hostage.transform.position);
    }
}
