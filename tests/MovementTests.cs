using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene: tests run one at a time, each on a fresh level.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MovementTests
{
    Level level = new Level();
    Vector3 Position => level.player.transform.position;

    [Fact]
    public void WalkingAndSprintingMoveAboutTheirSpeedASecond()
    {
        level.Run("Vertical=1, 60");
        Assert.Equal(level.movement.walkSpeed, Position.z, 0.2);
        level.Run("Vertical=-1, Sprint, 60");
        Assert.Equal(level.movement.walkSpeed - level.movement.sprintSpeed, Position.z, 0.2);
    }

    [Fact]
    public void CoverHoldsThePlayerAtTheWallUntilPressedAgain()
    {
        level.Run("Cover");
        level.Run("Vertical=-1, 10");
        Assert.Equal(-1, Position.z, 0.05);
        level.Run("Vertical=1, Sprint, 120");
        level.Run("Cover");
        level.Run("Vertical=-1, 30");
        Assert.Equal(13.5, Position.z, 0.05);
        level.Run("Horizontal=1, 10");
        Assert.Equal(1, Position.x, 0.05);
        level.Run("Cover");
        level.Run("Vertical=-1, 10");
        Assert.Equal(12.5, Position.z, 0.05);
    }
}
