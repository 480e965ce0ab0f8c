using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds what a loaded scene holds, as the player does: the music with its Timeline first.
static class Scene {
    public static AudioSource music;

    public static void Play() {
        Time.time = 0;
        Time.frameCount = 0;
        Time.captureFramerate = 0;
        Application.quitRequested = false;
        Input.heldKeys.Clear();
        Cursor.visible = true;
        var go = new GameObject("music");
        music = go.AddComponent<AudioSource>();
        music.clip = AudioClip.Create("music", 120 * 44100, 2, 44100, false);
        go.AddComponent<Timeline>();
    }

    public static void Seek(float seconds) {
        music.timeSamples = (int)(seconds * 44100);
    }
}
