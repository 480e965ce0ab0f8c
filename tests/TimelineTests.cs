using UnityEngine;
using Xunit;

public class TimelineTests {
    [Fact]
    public void TimeFollowsTheMusic() {
        Scene.Play();
        Assert.False(Cursor.visible);
        Scene.Seek(12.5f);
        Assert.Equal(12.5f, Timeline.time, 3);
        Time.time = 2;
        Assert.Equal(14.5f, Timeline.time, 3);
    }
}
