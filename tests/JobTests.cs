using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    [Fact]
    public void BattleBuildsAndRuns()
    {
        Program.Build("battle");
        Program.Execute("wait 0.1");
        Assert.Equal(10, GameState.enemyShipHP);
    }
}
