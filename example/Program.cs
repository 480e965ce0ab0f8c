// The Unity player's part: loads one small scene of the project's components and runs its frames
// until Application.Quit. `dotnet run --project example -- record` ticks the Timeline's recordMode.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program {
    static readonly List<GameObject> scene = new List<GameObject>();

    // A scene object is filled while inactive and wakes when the scene is loaded.
    static GameObject Make(string name, Vector3 position = default, Transform parent = null) {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent);
        go.transform.localPosition = position;
        scene.Add(go);
        return go;
    }

    static T Add<T>(GameObject go, object fields) where T : Component, new() {
        T component = go.AddComponent<T>();
        foreach (PropertyInfo field in fields.GetType().GetProperties()) {
            SceneLoader.Set(component, field.Name, field.GetValue(fields));
        }
        return component;
    }

    static Transform Key(string name, Vector3 position, Vector3 euler, float scale) {
        Transform key = Make(name, position).transform;
        key.localRotation = Quaternion.Euler(euler);
        key.localScale = Vector3.one * scale;
        return key;
    }

    static void Main(string[] args) {
        GameObject music = Make("music");
        music.AddComponent<AudioSource>().clip = AudioClip.Create("music", 115 * 44100, 2, 44100, false);
        Add<Timeline>(music, new { recordMode = args.Contains("record") });

        GameObject[] stack = { Make("stack A"), Make("stack B"), Make("stack C") };
        Add<Activation>(Make("activation"), new { stack = new[] { new { time = 0f, target = stack[0] }, new { time = 40f, target = stack[1] }, new { time = 80f, target = stack[2] } } });

        Transform keyA = Key("key A", Vector3.zero, Vector3.zero, 1), keyB = Key("key B", new Vector3(10, 0, 0), new Vector3(0, 90, 0), 2);
        Transform aligned = Make("aligned").transform, aligned2 = Make("aligned 2").transform, animated = Make("animated").transform;
        Add<AlignAnimation>(Make("align"), new { start = 0f, end = 50f, destination = aligned, keys = new[] { new { time = 1f, transform = keyB }, new { time = 0f, transform = keyA } } });
        Add<AlignAnimation2>(Make("align 2"), new { start = 50f, end = 100f, destination = aligned2, keys = new[] { new { time = 0f, transform = keyB }, new { time = 1f, transform = keyA } } });
        Add<TransformAnimation>(Make("transform animation"), new { start = 20f, end = 70f, destination = animated, keys = new[] {
            new { time = 0f, transform = new { translate = Vector3.zero, rotate = Vector3.zero, scale = Vector3.one } },
            new { time = 1f, transform = new { translate = new Vector3(0, 5, 0), rotate = new Vector3(0, 0, 90), scale = Vector3.one * 3 } } } });

        Transform brain = Make("brain").transform;
        for (int i = 0; i < 4; ++i) {
            Make("lobe " + i, Vector3.zero, brain);
        }
        Add<BrainSetDisplayer>(Make("brain sets"), new { start = 10f, end = 70f, owner = brain,
            visibleSets = new[] { new { entries = new[] { 0, 1 } }, new { entries = new[] { 2 } }, new { entries = new[] { 1, 3 } } },
            activeSet_Time_Pairs = new[] { new Vector2(0, 10), new Vector2(1, 30), new Vector2(2, 50), new Vector2(0, 70) } });

        Transform credits = Make("credits").transform;
        Add<Credits>(Make("credits roll"), new { start = 100f, end = 112f, target = credits,
            startPoint = Make("credits start", new Vector3(0, -5, 0)).transform, endPoint = Make("credits end", new Vector3(0, 5, 0)).transform });

        Material[] fx = { new Material(), new Material(), new Material() };
        GameObject main = Make("main camera");
        Camera mainCamera = main.AddComponent<Camera>();
        Add<SetCameraPriority>(main, new { start = 0f, end = 55f, target = 10 });
        Add<FOVAnimation>(main, new { start = 0f, end = 55f, destination = mainCamera,
            keys = new[] { new { time = 0f, fov = 60f }, new { time = 1f, fov = 90f }, new { time = 0.5f, fov = 30f } } });
        Add<EffectsChain>(main, new { effects = new[] {
            new { material = fx[0], prevAsMain = false, inputs = new int[0] },
            new { material = fx[1], prevAsMain = true, inputs = new int[0] },
            new { material = fx[2], prevAsMain = true, inputs = new[] { 0 } } } });

        Material feedback = new Material(), resetMaterial = new Material(), screen = new Material();
        GameObject slave = Make("reaction-diffusion buffer");
        slave.AddComponent<Camera>().targetTexture = new RenderTexture(512, 512, 0);
        GameObject rd = Make("reaction-diffusion camera");
        rd.AddComponent<Camera>();
        ReactionDiffusionReset reactionDiffusion = Add<ReactionDiffusionReset>(rd, new { mtl = feedback, mtl2 = new Material(), resetMtl = resetMaterial, slave = slave.GetComponent<Camera>() });
        Add<RenderScreen>(rd, new { mtl = screen });

        Light keyLight = Make("key light").AddComponent<Light>();
        Add<LightAnimator>(keyLight.gameObject, new { start = 0f, end = 115f, target = keyLight, keys = new[] {
            new { time = 0f, data = new { radius = 5f, intensity = 0.5f, color = new Color(1, 0.5f, 0) } },
            new { time = 1f, data = new { radius = 20f, intensity = 2f, color = new Color(0, 0.5f, 1) } } } });
        Light snare = Make("snare light").AddComponent<Light>();
        Add<SnareFlasher>(snare.gameObject, new { start = 20f, end = 100f });

        Transform satellite = Make("satellite").transform;
        Add<Orbit>(satellite.gameObject, new { start = 0f, end = 115f, origin = Make("planet", new Vector3(0, 0, 10)).transform, radius = 4f, speed = new Vector3(0.5f, 0.3f, 0.2f) });

        Transform[] pulsing = { Make("pulse A").transform, Make("pulse B").transform };
        Make("mesh A", new Vector3(3, 0, 0), pulsing[0]).AddComponent<MeshRenderer>();
        Make("mesh B", new Vector3(0, 3, 0), pulsing[1]).AddComponent<MeshRenderer>();
        Pulse pulse = Add<Pulse>(Make("pulse"), new { start = 0f, end = 115f, origin = Make("pulse origin").transform, amplitude = 0.5f, targets = pulsing, cacheInitialPositions = true });
        pulse.gameObject.SendMessage("OnValidate");
        SceneLoader.Set(pulse, "cacheInitialPositions", false);

        MeshRenderer shown = Make("shown mesh").AddComponent<MeshRenderer>();
        Light fill = Make("fill light").AddComponent<Light>();
        Add<VisibleRange>(Make("visible range"), new { start = 30f, end = 80f, targets = new[] { shown.gameObject, fill.gameObject } });

        Material glow = new Material();
        Add<MaterialAnimation>(Make("material animation"), new { start = 0f, end = 115f, target = glow,
            floatAnimators = new[] { new { attribute = "_Glow", keys = new[] { new { time = 0f, value = 0f }, new { time = 1f, value = 1f } } } },
            vectorAnimators = new[] { new { attribute = "_Offset", keys = new[] { new { time = 0f, value = new Vector4(0, 0, 0, 1) }, new { time = 1f, value = new Vector4(4, 2, 0, 1) } } } },
            colorAnimators = new[] { new { attribute = "_Tint", keys = new[] { new { time = 0f, value = new Color(1, 0, 0) }, new { time = 1f, value = new Color(0, 0, 1) } } } } });

        foreach (GameObject go in scene) {
            go.SetActive(true);
        }

        float nextReport = 0;
        while (!Application.quitRequested) {
            Time.time += Time.captureFramerate > 0 ? 1f / Time.captureFramerate : 1f / 60;
            Time.frameCount++;
            Input.heldKeys.Clear();
            if (!Console.IsInputRedirected && Console.KeyAvailable && Console.ReadKey(true).Key == ConsoleKey.Escape) {
                Input.heldKeys.Add(KeyCode.Escape);
            }
            foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" }) {
                foreach (MonoBehaviour behaviour in scene.Where(go => go.activeSelf).SelectMany(go => go.GetComponents<MonoBehaviour>()).Where(b => b.enabled)) {
                    behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
                }
            }
            foreach (Camera camera in scene.Where(go => go.activeSelf).SelectMany(go => go.GetComponents<Camera>()).Where(c => c.enabled).OrderBy(c => c.depth)) {
                camera.Render();
            }

            if (Timeline.time >= nextReport) {
                nextReport += 5;
                Console.WriteLine($"{Timeline.time,6:F1}s | stack {stack.First(go => go.activeSelf).name} | align {aligned.localPosition} {aligned.localScale.x:F2} | align2 {aligned2.localPosition}"
                    + $" | animated {animated.localPosition} {animated.localRotation.eulerAngles.z:F0}deg | brain {string.Concat(brain.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.gameObject.activeSelf ? 1 : 0))}"
                    + $" | credits {(credits.gameObject.activeSelf ? credits.position.ToString() : "hidden")} | fov {mainCamera.fieldOfView:F1} | depth main {mainCamera.depth} rd {rd.GetComponent<Camera>().depth}"
                    + $" | key light {keyLight.range:F1} {keyLight.intensity:F2} {keyLight.color} | snare {snare.intensity:F2} | orbit {satellite.position} | pulse {pulsing[0].localPosition} {pulsing[1].localPosition}"
                    + $" | visible {(shown.enabled ? "on" : "off")}/{(fill.enabled ? "on" : "off")} | glow {glow.GetFloat("_Glow"):F2} {glow.GetVector("_Offset")} {glow.GetColor("_Tint")}"
                    + $" | rd preset {reactionDiffusion.preset} feed {feedback.GetFloat("_Feed"):F4}"
                    + $" | fx2 _Input1 is fx0's result {fx[2].GetTexture("_Input1") == fx[1].GetTexture("_MainTex")}");
            }
        }
        Console.WriteLine($"{Timeline.time,6:F1}s | quit at frame {Time.frameCount}");
    }
}
