/*
 * Animates a Light's range, intensity and color from keys placed on normalized clip progress.
 * LightData holds one snapshot of these three values and blends two snapshots linearly.
 * LightAnimator finds the keys around the current progress and writes the blend to the target
 * light. Outside the clip it holds the first or last key.
 */
using UnityEngine;

/// <summary>
/// Snapshot of light settings, where radius corresponds to Light.range.
/// </summary>
[System.Serializable]
class LightData {
    public float radius;
    public float intensity;
    public Color color;

    public LightData(float radius, float intensity, Color color) {
        this.radius = radius;
        this.intensity = intensity;
        this.color = color;
    }

    public LightData(Light source) {
        this.radius = source.range;
        this.intensity = source.intensity;
        this.color = source.color;
    }

    /// <summary>
    /// Each component is blended as left + (right - left) * weight. For example, radii 2 and 6 at
    /// weight 0.5 give 4. Color is blended channel by channel in the same way.
    /// </summary>
    public static LightData LerpLocal(LightData left, LightData right, float weight) {
        return new LightData(
            (right.radius - left.radius) * weight + left.radius,
            (right.intensity - left.intensity) * weight + left.intensity,
            (right.color - left.color) * weight + left.color);
    }
}

public class LightAnimator : ClipBase {
    [System.Serializable]
    private struct LightKey {
        public float time;
        public LightData data;
    }

    [SerializeField] private Light target;
    [SerializeField] private LightKey[] keys = new LightKey[0];

    void Apply(LightData key) {
        target.range = key.radius;
        target.intensity = key.intensity;
        target.color = key.color;
    }

    /// <summary>
    /// Nothing in this class sorts keys, so they must be authored in ascending time for the
    /// bracketing search to work.
    /// </summary>
    void Sample(float localTime) {
        if (localTime <= keys[0].time) {
            Apply(keys[0].data);
            return;
        }
        if (localTime >= keys[keys.Length - 1].time) {
            Apply(keys[keys.Length - 1].data);
            return;
        }
        for (int i = 1; i < keys.Length; ++i) {
            if (keys[i].time > localTime) {
                // For example, keys at 0.5 and 1 with localTime 0.75 give t = 0.5.
                float t = (localTime - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                Apply(LightData.LerpLocal(keys[i - 1].data, keys[i].data, t));
                break;
            }
        }
    }

    protected override void Before() {
        if (keys.Length == 0) {
            return;
        }
        Sample(keys[0].time);
    }

    protected override void After() {
        if (keys.Length == 0) {
            return;
        }
        Sample(keys[keys.Length - 1].time);
    }

    protected override void Inside() {
        if (keys.Length == 0) {
            return;
        }
        // For example, start 10 and end 30 at time 15 give a progress of 0.25.
        Sample((Timeline.time - start) / (end - start));
    }
}
