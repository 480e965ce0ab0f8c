using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds what a loaded scene holds, as the player does: the music with its Timeline first.
static class Scene {
    public static AudioSource music;

    public static void Play(object timeline = null) {
        // The engine's clock, input and quit flag are static and must be reset before each test.
        Time.time = 0;
        Time.frameCount = 0;
        Time.captureFramerate = 0;
        Application.quitRequested = false;
        Input.heldKeys.Clear();
        Cursor.visible = true;
        var go = new GameObject("music");
        music = go.AddComponent<AudioSource>();
        // 120 s of samples, so seeking past 120 s reaches the end of the music.
        music.clip = AudioClip.Create("music", 120 * 44100, 2, 44100, false);
        Add<Timeline>(go, timeline ?? new { });
    }

    public static void Seek(float seconds) {
        // Timeline time comes from the sample position: 12.5 s becomes 551250 samples.
        music.timeSamples = (int)(seconds * 44100);
    }

    public static void Run(ClipBase clip, float seconds) {
        Seek(seconds);
        clip.Update();
    }

    public static Transform Make(string name, Vector3 position = default) {
        var go = new GameObject(name);
        go.transform.localPosition = position;
        return go.transform;
    }

    // Filled while inactive, then woken, as a scene object is when the scene loads.
    public static T Add<T>(GameObject go, object fields) where T : Component, new() {
        // Awake must see the filled fields; FOVAnimation sorts its keys there.
        go.SetActive(false);
        T component = go.AddComponent<T>();
        foreach (PropertyInfo field in fields.GetType().GetProperties()) {
            SceneLoader.Set(component, field.Name, field.GetValue(fields));
        }
        go.SetActive(true);
        return component;
    }

    public static void Near(Vector3 expected, Vector3 actual) {
        // Each axis is compared to 3 decimal places.
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }
}
