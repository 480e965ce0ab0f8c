/*
 * Checks Timeline's clock, quit handling and record mode through the Scene helpers and the
 * engine's static Time, Input and Application state.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TimelineTests {
    [Fact]
    public void TimeFollowsTheMusic() {
        Scene.Play();
        Assert.False(Cursor.visible);
        Scene.Seek(12.5f);
        Assert.Equal(12.5f, Timeline.time, 3);
        // Timeline.time adds Time.time to the music position: 12.5 + 2 = 14.5.
        Time.time = 2;
        Assert.Equal(14.5f, Timeline.time, 3);
    }

    [Fact]
    public void QuitsOnEscapeAndWhenTheMusicEnds() {
        Scene.Play();
        Scene.music.gameObject.SendMessage("Update");
        Assert.False(Application.quitRequested);
        Input.heldKeys.Add(KeyCode.Escape);
        Scene.music.gameObject.SendMessage("Update");
        Assert.True(Application.quitRequested);

        Scene.Play();
        // The clip is 120 seconds long, so 121 seconds is past its end.
        Scene.Seek(121);
        Scene.music.gameObject.SendMessage("Update");
        Assert.True(Application.quitRequested);
    }

    static string Record() {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "shots");
        Scene.Play(new { recordMode = true, recordFolder = folder, recordFrameRate = 25 });
        return folder;
    }

    [Fact]
    public void RecordModeSavesEveryFrameAndQuitsOnlyOnEscape() {
        string folder = Record();
        Assert.Equal(25, Time.captureFramerate);
        // In record mode the time comes from Time.time rather than the music, and the shot name
        // pads the frame count to four digits.
        Time.time = 200;
        Time.frameCount = 7;
        Assert.Equal(200, Timeline.time);
        Scene.music.gameObject.SendMessage("Update");
        Assert.True(File.Exists(Path.Combine(folder, "shot 0007.png")));
        Assert.False(Application.quitRequested);
        Input.heldKeys.Add(KeyCode.Escape);
        Scene.music.gameObject.SendMessage("Update");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void RecordModeKeepsAShotThatExists() {
        string shot = Path.Combine(Record(), "shot 0003.png");
        // A shot file already on disk must not be overwritten.
        File.WriteAllText(shot, "kept");
        Time.frameCount = 3;
        Scene.music.gameObject.SendMessage("Update");
        Assert.Equal("kept", File.ReadAllText(shot));
    }
}
