/*
 * Post-processes the camera image with a reaction–diffusion material once Timeline.time passes a
 * fixed start. The latest timed entry already passed selects a preset and a number of simulation
 * steps. Switching to a different entry, or the first frame after Awake, first blits src through
 * resetMtl. Each step then writes feed and kill values into mtl2 and mtl, copies dst into the
 * slave camera's target texture, and blits src through mtl into dst.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ReactionDiffusionReset : MonoBehaviour {

    [System.Serializable]
    public struct Preset {
        public float feed;
        /// <summary>
        /// Each preset pairs a feed value with a kill rate. Both are written to the _Feed and
        /// _KillRate shader properties.
        /// </summary>
        public float killRate;
        public Preset(float feed, float killRate) {
            this.feed = feed;
            this.killRate = killRate;
        }
    }

    [System.Serializable]
    class Entry {
        public float time;
        /// <summary>
        /// preset indexes presets, and steps is the number of blit iterations per frame while this
        /// entry is current.
        /// </summary>
        public int preset;
        public int steps;
        public Entry(float time, int preset, int steps) {
            this.time = time;
            this.preset = preset;
            this.steps = steps;
        }
    }

    [SerializeField] Material mtl, mtl2, resetMtl;
    [SerializeField] bool reset = false;
    [SerializeField] public int steps = 0;

    void Awake() {
        // Forces a reset blit on the first rendered frame after loading.
        reset = true;
    }

    [SerializeField] public Preset[] presets = new Preset[] {
        new Preset(0.0367f, 0.0649f),
        new Preset(0.0545f, 0.0620f),
        new Preset(0.0440f, 0.0649f),
    };

    /// <summary>
    /// Entries are expected in ascending time, since the scan below takes the last one that has
    /// been passed.
    /// </summary>
    [SerializeField] private Entry[] times = new Entry[] {
        new Entry(55.741936f, 0, 100),
        new Entry(61.935482f, 2, 100),
        new Entry(68.129036f, 4, 100),
        new Entry(105.29032f, 6, 100),
        new Entry(111.48387f, 8, 100),
    };

    [SerializeField] public int preset = 0;
    [SerializeField] private Camera slave;
    private int current = 0;

    void OnRenderImage (RenderTexture src, RenderTexture dst) {
        // Before this time the method returns without writing dst.
        if (Timeline.time < 55.74194f) {
            return;
        }

        // Scanning from the end picks the latest entry whose time is strictly passed.
        for (int i = times.Length - 1; i >= 0; --i) {
            if (Timeline.time > times[i].time) {
                // current starts at 0, so the first entry alone does not trigger a reset. The
                // reset forced in Awake covers that entry.
                if (i != current) {
                    reset = true;
                }
                current = i;
                preset = times[i].preset;
                steps = times[i].steps;
                break;
            }
        }
        
        if (reset) {
            reset = false;
            Graphics.Blit(src, dst, resetMtl);
        }
        // Out-of-range preset indices are clamped. For example, index 4 with three presets uses
        // the last preset.
        if (preset < 0) {
            preset = 0;
        }
        if (preset >= presets.Length) {
            preset = presets.Length - 1;
        }

        for (int i = 0; i < steps; ++i) {
            mtl2.SetFloat("_Feed", presets[preset].feed);
            mtl2.SetFloat("_KillRate", presets[preset].killRate);
            // The buffer resolution follows src, so the shaders receive the current screen size in
            // pixels.
            mtl2.SetVector("_BufferResolution", new Vector2(src.width, src.height));
            Graphics.Blit(dst, slave.targetTexture);

            mtl.SetFloat("_Feed", presets[preset].feed);
            mtl.SetFloat("_KillRate", presets[preset].killRate);
            mtl.SetVector("_BufferResolution", new Vector2(src.width, src.height));
            Graphics.Blit(src, dst, mtl);
        }
    }
}
