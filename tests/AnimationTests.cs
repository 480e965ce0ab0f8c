using UnityEngine;
using Xunit;

public class AnimationTests {
    [Fact]
    public void ActivationShowsTheTargetWhoseKeyHasCome() {
        Scene.Play();
        GameObject[] targets = { new GameObject("a"), new GameObject("b"), new GameObject("c") };
        Activation activation = Scene.Add<Activation>(new GameObject("activation"), new { stack = new[] {
            new { time = 5f, target = targets[0] }, new { time = 10f, target = targets[1] }, new { time = 20f, target = targets[2] } } });
        // Keys sit at 5, 10 and 20 s. At 15 s the last key passed is the one at 10, so only b is
        // on. Going back to 2 s, before every key, the test expects the first target to be shown
        // rather than none.
        Scene.Seek(15);
        activation.Update();
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(targets, t => t.activeSelf));
        Scene.Seek(2);
        activation.Update();
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(targets, t => t.activeSelf));
    }

    /// <summary>
    /// Both align types share these checks. Key times run 0 to 1 across the clip, so 2.5 s into a
    /// 0–10 s clip is 0.25: position 10·0.25 = 2.5, yaw 90·0.25 = 22.5, scale 1 + 0.25·(3−1) = 1.5.
    /// </summary>
    static void FollowsKeyTransforms<T>() where T : ClipBase, new() {
        Scene.Play();
        Transform destination = Scene.Make("destination"), from = Scene.Make("from"), to = Scene.Make("to", new Vector3(10, 0, 0));
        to.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        to.localScale = new Vector3(3, 3, 3);
        T align = Scene.Add<T>(new GameObject("align"), new { start = 0f, end = 10f, destination,
            keys = new[] { new { time = 0f, transform = from }, new { time = 1f, transform = to } } });
        Scene.Run(align, 2.5f);
        Scene.Near(new Vector3(2.5f, 0, 0), destination.localPosition);
        Scene.Near(new Vector3(0, 22.5f, 0), destination.localRotation.eulerAngles);
        Scene.Near(new Vector3(1.5f, 1.5f, 1.5f), destination.localScale);
    }

    [Fact]
    public void AlignAnimationsFollowKeyTransforms() {
        FollowsKeyTransforms<AlignAnimation>();
        FollowsKeyTransforms<AlignAnimation2>();
    }

    [Fact]
    public void TransformAnimationFollowsStoredKeys() {
        Scene.Play();
        Transform destination = Scene.Make("destination");
        TransformAnimation animation = Scene.Add<TransformAnimation>(new GameObject("animation"), new { start = 10f, end = 20f, destination, keys = new[] {
            new { time = 0f, transform = new { translate = Vector3.zero, rotate = Vector3.zero, scale = Vector3.one } },
            new { time = 1f, transform = new { translate = new Vector3(0, 4, 0), rotate = new Vector3(0, 0, 90), scale = new Vector3(3, 3, 3) } } } });
        // 15 s is halfway through the 10–20 s clip: y = 4·0.5 = 2, roll = 45, scale = 1 + 0.5·2 =
        // 2.
        Scene.Run(animation, 15);
        Scene.Near(new Vector3(0, 2, 0), destination.localPosition);
        Scene.Near(new Vector3(0, 0, 45), destination.localRotation.eulerAngles);
        Scene.Near(new Vector3(2, 2, 2), destination.localScale);
    }

    [Fact]
    public void BrainSetDisplayerShowsTheActiveSet() {
        Scene.Play();
        Transform owner = Scene.Make("owner");
        for (int i = 0; i < 3; ++i) {
            Scene.Make("child").SetParent(owner);
        }
        BrainSetDisplayer displayer = Scene.Add<BrainSetDisplayer>(new GameObject("sets"), new { start = 10f, end = 30f, owner,
            visibleSets = new[] { new { entries = new[] { 0 } }, new { entries = new[] { 1, 2 } } },
            activeSet_Time_Pairs = new[] { new Vector2(0, 10), new Vector2(1, 20), new Vector2(0, 30) } });
        // [1..] drops the owner's own Transform, which the lookup returns first.
        bool[] Shown() => System.Array.ConvertAll(owner.GetComponentsInChildren<Transform>()[1..], t => t.gameObject.activeSelf);
        // Pairs are (set, time): set 0 from 10 s, set 1 from 20 s, set 0 from 30 s. At 25 s set 1
        // ({1, 2}) is active, so child 0 is hidden.
        Scene.Run(displayer, 25);
        Assert.Equal(new[] { false, true, true }, Shown());
        // Past the clip's end at 30 s every child is shown, not only set 0.
        Scene.Run(displayer, 35);
        Assert.Equal(new[] { true, true, true }, Shown());
    }

    [Fact]
    public void CreditsRollInsideTheClip() {
        Scene.Play();
        Transform target = Scene.Make("credits");
        Credits credits = Scene.Add<Credits>(new GameObject("roll"), new { start = 10f, end = 20f, target,
            startPoint = Scene.Make("start"), endPoint = Scene.Make("end", new Vector3(0, 10, 0)) });
        // 12.5 s is a quarter of the way through, so y = 10·0.25 = 2.5 on the way from start to
        // end point.
        Scene.Run(credits, 12.5f);
        Assert.True(target.gameObject.activeSelf);
        Scene.Near(new Vector3(0, 2.5f, 0), target.position);
        Scene.Run(credits, 25);
        Assert.False(target.gameObject.activeSelf);
    }

    /// <summary>
    /// With firstKeyTime 1 the keys are listed out of order (80 at 1, 40 at 0), so the component
    /// must sort them before use.
    /// </summary>
    static FOVAnimation Fov(Camera camera, float firstKeyTime) =>
        Scene.Add<FOVAnimation>(camera.gameObject, new { start = 10f, end = 20f, destination = camera,
            keys = new[] { new { time = firstKeyTime, fov = 80f }, new { time = 1 - firstKeyTime, fov = 40f } } });

    [Fact]
    public void FOVAnimationInterpolatesTheFieldOfView() {
        Scene.Play();
        Camera camera = new GameObject("camera").AddComponent<Camera>();
        // At 0.25 the value is 80 + (40−80)·0.25 = 70.
        Scene.Run(Fov(camera, 0), 12.5f);
        Assert.Equal(70, camera.fieldOfView, 3);
    }

    [Fact]
    public void KeysAreSortedOnAwakeAndOnValidate() {
        Scene.Play();
        Camera camera = new GameObject("camera").AddComponent<Camera>();
        FOVAnimation fov = Fov(camera, 1);
        // Sorted on Awake to 40 at 0 and 80 at 1, so 40 + 40·0.25 = 50.
        Scene.Run(fov, 12.5f);
        Assert.Equal(50, camera.fieldOfView, 3);
        // Keys replaced after Awake are sorted only by the OnValidate call below; at 15 s (0.5)
        // that gives 40 + 40·0.5 = 60.
        SceneLoader.Set(fov, "keys", new[] { new { time = 1f, fov = 80f }, new { time = 0f, fov = 40f } });
        fov.gameObject.SendMessage("OnValidate");
        Scene.Run(fov, 15);
        Assert.Equal(60, camera.fieldOfView, 3);
    }

    [Fact]
    public void FirstAndLastKeysHoldOutsideTheClip() {
        Scene.Play();
        Camera camera = new GameObject("camera").AddComponent<Camera>();
        FOVAnimation fov = Fov(camera, 0);
        // Before the clip the first key (80) holds, and after it the last key (40) holds.
        Scene.Run(fov, 5);
        Assert.Equal(80, camera.fieldOfView);
        Scene.Run(fov, 25);
        Assert.Equal(40, camera.fieldOfView);
    }

    [Fact]
    public void LightAnimatorInterpolatesTheLight() {
        Scene.Play();
        Light light = new GameObject("light").AddComponent<Light>();
        LightAnimator animator = Scene.Add<LightAnimator>(light.gameObject, new { start = 10f, end = 20f, target = light, keys = new[] {
            new { time = 0f, data = new { radius = 2f, intensity = 0f, color = new Color(0, 0, 0) } },
            new { time = 1f, data = new { radius = 10f, intensity = 2f, color = new Color(1, 0.5f, 0) } } } });
        // At 0.25: range 2 + 8·0.25 = 4, intensity 0.5, red 0.25, green 0.125. Alpha stays 1
        // because both key colours carry alpha 1.
        Scene.Run(animator, 12.5f);
        Assert.Equal(4, light.range, 3);
        Assert.Equal(0.5f, light.intensity, 3);
        Assert.Equal(0.25f, light.color.r, 3);
        Assert.Equal(0.125f, light.color.g, 3);
        Assert.Equal(1, light.color.a, 3);
    }

    [Fact]
    public void MaterialAnimationInterpolatesEachTrack() {
        Scene.Play();
        Material material = new Material();
        MaterialAnimation animation = Scene.Add<MaterialAnimation>(new GameObject("material"), new { start = 10f, end = 20f, target = material,
            floatAnimators = new[] { new { attribute = "_Glow", keys = new[] { new { time = 0f, value = 0f }, new { time = 1f, value = 4f } } } },
            vectorAnimators = new[] { new { attribute = "_Offset", keys = new[] { new { time = 0f, value = new Vector4(0, 0, 0, 1) }, new { time = 1f, value = new Vector4(4, 8, 12, 1) } } } },
            colorAnimators = new[] { new { attribute = "_Tint", keys = new[] { new { time = 0f, value = new Color(1, 0, 0) }, new { time = 1f, value = new Color(0, 0, 1) } } } } });
        // At 0.25: glow 4·0.25 = 1, offset (1, 2, 3, 1), tint red 1 → 0.75 and blue 0 → 0.25.
        Scene.Run(animation, 12.5f);
        Assert.Equal(1, material.GetFloat("_Glow"), 3);
        Vector4 offset = material.GetVector("_Offset");
        Assert.Equal(new[] { 1f, 2f, 3f, 1f }, new[] { offset.x, offset.y, offset.z, offset.w });
        Assert.Equal(0.75f, material.GetColor("_Tint").r, 3);
        Assert.Equal(0.25f, material.GetColor("_Tint").b, 3);
    }

    [Fact]
    public void OrbitCirclesItsOriginLookingAtIt() {
        Scene.Play();
        Transform satellite = Scene.Make("satellite");
        Orbit orbit = Scene.Add<Orbit>(satellite.gameObject, new { start = 0f, end = 20f, origin = Scene.Make("origin", new Vector3(0, 0, 10)),
            radius = 4f, speed = new Vector3(0, (float)System.Math.PI / 2, 0) });
        // π/2 rad/s about y gives 90° after 1 s. Radius 4 then puts the satellite at origin + (4,
        // 0, 0), looking back along −x.
        Scene.Run(orbit, 1);
        Scene.Near(new Vector3(4, 0, 10), satellite.position);
        Scene.Near(new Vector3(-1, 0, 0), satellite.rotation * Vector3.forward);
    }

    /// <summary>
    /// The mesh's local position (0, 3, 4) has length 5, so its direction is (0, 0.6, 0.8).
    /// </summary>
    static Pulse Pulse(Transform target, bool cacheInitialPositions) {
        Transform mesh = Scene.Make("mesh");
        mesh.SetParent(target);
        mesh.localPosition = new Vector3(0, 3, 4);
        mesh.gameObject.AddComponent<MeshRenderer>();
        return Scene.Add<Pulse>(new GameObject("pulse"), new { start = 0f, end = 20f, origin = Scene.Make("origin"), amplitude = 0.1f,
            targets = new[] { target }, cacheInitialPositions, directions = new Vector3[0] });
    }

    [Fact]
    public void PulseMovesTargetsAlongCachedDirections() {
        Scene.Play();
        Transform target = Scene.Make("target", new Vector3(7, 7, 7));
        Pulse pulse = Pulse(target, true);
        pulse.gameObject.SendMessage("OnValidate");
        // The flag is cleared after caching, so this run has to move along the directions
        // OnValidate stored.
        SceneLoader.Set(pulse, "cacheInitialPositions", false);
        Scene.Run(pulse, 0.25f);
        Vector3 moved = target.localPosition;
        Scene.Near(new Vector3(0, 0.6f, 0.8f), moved.normalized);
        // The offset length moved.y / 0.6 must lie between a fifth of amplitude·sin(0.5) and all
        // of it, with a small tolerance on top.
        Assert.InRange(moved.y / 0.6f, 0.2f * 0.1f * Mathf.Sin(0.5f), 0.1f * Mathf.Sin(0.5f) + 1e-5f);
    }

    [Fact]
    public void PulseCachesDirectionsOnlyWhileTicked() {
        Scene.Play();
        Transform target = Scene.Make("target", new Vector3(7, 7, 7));
        Pulse pulse = Pulse(target, false);
        pulse.gameObject.SendMessage("OnValidate");
        // With the flag off, OnValidate stores no directions and the target stays where it was.
        Scene.Run(pulse, 0.25f);
        Scene.Near(new Vector3(7, 7, 7), target.localPosition);
    }

    [Fact]
    public void SetCameraPriorityRaisesTheCameraInsideTheClip() {
        Scene.Play();
        Camera camera = new GameObject("camera").AddComponent<Camera>();
        SetCameraPriority priority = Scene.Add<SetCameraPriority>(camera.gameObject, new { start = 10f, end = 20f, target = 5 });
        Scene.Run(priority, 15);
        Assert.Equal(5, camera.depth);
        Scene.Run(priority, 25);
        Assert.Equal(-1, camera.depth);
    }

    [Fact]
    public void SnareFlasherFlashesOnTheBeat() {
        Scene.Play();
        Light light = new GameObject("snare").AddComponent<Light>();
        SnareFlasher flasher = Scene.Add<SnareFlasher>(light.gameObject, new { start = 0f, end = 20f });
        // The expected intensity is 2·0.75⁴ ≈ 0.633, and past the clip it falls to 0.
        Scene.Run(flasher, 1.5f * 60 / 155);
        Assert.Equal(2 * Mathf.Pow(0.75f, 4), light.intensity, 3);
        Scene.Run(flasher, 25);
        Assert.Equal(0, light.intensity);
    }

    [Fact]
    public void VisibleRangeTurnsRenderersAndLightsOnInsideTheClip() {
        Scene.Play();
        GameObject target = new GameObject("target");
        MeshRenderer renderer = target.AddComponent<MeshRenderer>();
        Light light = target.AddComponent<Light>();
        // The script is there to show that only renderers and lights are toggled: it stays enabled
        // outside the clip.
        SnareFlasher script = target.AddComponent<SnareFlasher>();
        VisibleRange range = Scene.Add<VisibleRange>(new GameObject("range"), new { start = 10f, end = 20f, targets = new[] { target } });
        Scene.Run(range, 5);
        Assert.Equal(new[] { false, false, true }, new[] { renderer.enabled, light.enabled, script.enabled });
        Scene.Run(range, 15);
        Assert.Equal(new[] { true, true, true }, new[] { renderer.enabled, light.enabled, script.enabled });
        Scene.Run(range, 25);
        Assert.False(renderer.enabled || light.enabled);
    }
}
