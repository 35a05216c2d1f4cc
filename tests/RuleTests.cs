using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Rules of the scripts that the jobs rest on, through src/ alone.
/// </summary>
public class RuleTests
{
    [Fact]
    public void hudButtonEntersOnFirstFrameOverAndLeavesOnFirstFrameOff()
    {
        HudButton b = new HudButton();
        b.add(2, true);
        b.update(2);
        Assert.True(b.enter);

        b.reset();
        b.add(2, true);
        b.add(2, true);
        b.update(2);
        Assert.False(b.enter);
        Assert.False(b.leave);

        b.reset();
        b.update(2);
        Assert.True(b.leave);
        Assert.False(b.enter);
    }
}
