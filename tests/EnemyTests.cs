/*
 * Drives a fresh level through scripted input to check the enemy side: the wall camera's alarm,
 * damage from an alerted turret, and what death does to the player. Each test builds its state
 * with Run calls in order, then reads fields on the level's parts directly.
 */
using Xunit;

public class EnemyTests
{
    Level level = new Level();

    [Fact]
    public void WallCameraRaisesTheAlarmOnceItHasSeenThePlayerForItsDetectionTime()
    {
        // No alarm after these 40 plus 240 ticks but one after 60 more, so the detection time lies
        // between those totals.
        level.Run("Vertical=-1, 40");
        level.Run("240");
        Assert.False(level.movement.BaseAlerted);
        level.Run("60");
        Assert.True(level.movement.BaseAlerted);
    }

    [Fact]
    public void LeavingTheWallCameraViewEarlyRaisesNothingAndItsTimeClimbsBack()
    {
        level.Run("Vertical=-1, 40");
        level.Run("120");
        // The time is kept after 120 ticks in view; once the player steps back out, the value must
        // end up higher than this.
        float seen = level.wallCamera.currentDetectionTime;
        level.Run("Vertical=1, 40");
        level.Run("120");
        Assert.False(level.movement.BaseAlerted);
        Assert.True(level.wallCamera.currentDetectionTime > seen);
    }

    [Fact]
    public void AlertedTurretShootsThePlayerEachShootingRateUnlessGodMode()
    {
        level.Run("Horizontal=1, 120");
        level.Run("Vertical=-1, 30");
        // The alert is forced directly rather than waited for from the camera.
        level.movement.BaseAlerted = true;
        level.Run("150");
        // One 150-tick run costs 15 health; with GodMode on, the same run costs nothing.
        Assert.Equal(85, level.health.currentHealth);
        level.health.GodMode = true;
        level.Run("150");
        Assert.Equal(85, level.health.currentHealth);
    }

    [Fact]
    public void HealthAtZeroKillsThePlayerWhoThenNoLongerMoves()
    {
        level.Run("");
        level.health.TakeDamage(60);
        Assert.False(level.deathPanel.activeSelf);
        // The panel stays hidden at 60 damage and shows once 40 more brings health to zero.
        level.health.TakeDamage(40);
        Assert.True(level.health.die);
        Assert.True(level.deathPanel.activeSelf);
        Assert.False(level.shooting.enabled);
        var position = level.player.transform.position;
        level.Run("Vertical=1, 30");
        Assert.Equal(position, level.player.transform.position);
    }
}
