/*
 * Checks which ClipBase hooks fire as the music position moves around a 10 to 20 second range,
 * using a probe that appends each hook's name to its log.
 */
using UnityEngine;
using Xunit;

public class ClipTests {
    class Probe : ClipBase {
        public string log = "";
        protected override void Before() { log += "Before "; }
        protected override void After() { log += "After "; }
        protected override void Inside() { log += "Inside "; }
        protected override void EnterLeft() { log += "EnterLeft "; }
        protected override void EnterRight() { log += "EnterRight "; }
    }

    [Fact]
    public void RangesFollowTheTimeline() {
        Scene.Play();
        Probe probe = Scene.Add<Probe>(new GameObject("probe"), new { start = 10f, end = 20f });
        // Expected trace: 5 logs Before, 6 adds nothing, 15 logs EnterLeft then Inside, 16 Inside
        // again, 25 After, 26 nothing.
        Scene.Run(probe, 5);
        Scene.Run(probe, 6);
        Scene.Run(probe, 15);
        Scene.Run(probe, 16);
        Scene.Run(probe, 25);
        Scene.Run(probe, 26);
        Assert.Equal("Before EnterLeft Inside Inside After ", probe.log);
    }

    [Theory]
    [InlineData(UpdateMode.Fixed, "FixedUpdate")]
    [InlineData(UpdateMode.Late, "LateUpdate")]
    public void RunsOnlyFromItsUpdateMode(UpdateMode mode, string message) {
        Scene.Play();
        Probe probe = Scene.Add<Probe>(new GameObject("probe"), new { start = 10f, end = 20f, updateMode = mode });
        Scene.Seek(5);
        // With Fixed or Late mode set, a plain Update must log nothing.
        probe.Update();
        Assert.Equal("", probe.log);
        probe.gameObject.SendMessage(message);
        Assert.Equal("Before ", probe.log);
    }
}
