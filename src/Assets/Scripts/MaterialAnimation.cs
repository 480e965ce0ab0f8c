/*
 * Animates named properties of one material through float, vector and color tracks, each with its
 * own keys on normalized clip progress. Sample passes the same progress to every track, and each
 * track writes its interpolated value with SetFloat, SetVector or SetColor. Outside the clip,
 * progress falls below 0 or above 1, so every track holds its first or last key. Keys are never
 * sorted here and must be authored in ascending time.
 */
using UnityEngine;

public class MaterialAnimation : ClipBase {

    [System.Serializable]
    private struct FloatKey {
        public float time;
        public float value;
    }

    [System.Serializable]
    private struct VectorKey {
        public float time;
        public Vector4 value;
    }

    [System.Serializable]
    private struct ColorKey {
        public float time;
        public Color value;
    }

    /// <summary>
    /// A float track: one shader property name plus keys of plain float values.
    /// </summary>
    [System.Serializable]
    private class FloatTrack {
        [SerializeField] public string attribute;
        public FloatKey[] keys = new FloatKey[0];

        public FloatTrack() {}
        public void Sample(float localTime, Material target) {
            // A track with no keys writes nothing and leaves the property's current value.
            if (keys.Length == 0) {
                return;
            }
            // Progress at or before the first key, or at or after the last, writes the end value
            // unchanged.
            if (localTime <= keys[0].time) {
                target.SetFloat(attribute, keys[0].value);
                return;
            }
            if (localTime >= keys[keys.Length - 1].time) {
                target.SetFloat(attribute, keys[keys.Length - 1].value);
                return;
            }
            for (int i = 1; i < keys.Length; ++i) {
                if (keys[i].time > localTime) {
                    // For example, values 1 and 3 at keys 0 and 1 with localTime 0.5 write 2.
                    float t = (localTime - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                    target.SetFloat(attribute, ((keys[i].value - keys[i - 1].value) * t) + (keys[i - 1].value));
                    break;
                }
            }
        }
    }
    /// <summary>
    /// A vector track: one property name plus Vector4 keys, blended component by component.
    /// </summary>
    [System.Serializable]
    private class VectorTrack {
        [SerializeField] public string attribute;
        public VectorKey[] keys = new VectorKey[0];
        public VectorTrack() {}
        public void Sample(float localTime, Material target) {
            if (keys.Length == 0) {
                return;
            }
            if (localTime <= keys[0].time) {
                target.SetVector(attribute, keys[0].value);
                return;
            }
            if (localTime >= keys[keys.Length - 1].time) {
                target.SetVector(attribute, keys[keys.Length - 1].value);
                return;
            }
            for (int i = 1; i < keys.Length; ++i) {
                if (keys[i].time > localTime) {
                    float t = (localTime - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                    // Vector4.Lerp clamps t to 0..1, but the end-key checks above already keep t
                    // in that range.
                    target.SetVector(attribute, Vector4.Lerp(keys[i - 1].value, keys[i].value, t));
                    break;
                }
            }
        }
    }
    /// <summary>
    /// A color track: one property name plus Color keys.
    /// </summary>
    [System.Serializable]
    private class ColorTrack {
        [SerializeField] public string attribute;
        public ColorKey[] keys = new ColorKey[0];
        public ColorTrack() {}
        public void Sample(float localTime, Material target) {
            if (keys.Length == 0) {
                return;
            }
            if (localTime <= keys[0].time) {
                target.SetColor(attribute, keys[0].value);
                return;
            }
            if (localTime >= keys[keys.Length - 1].time) {
                target.SetColor(attribute, keys[keys.Length - 1].value);
                return;
            }
            for (int i = 1; i < keys.Length; ++i) {
                if (keys[i].time > localTime) {
                    float t = (localTime - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                    // For example, black to white at t = 0.5 writes mid grey in every channel.
                    target.SetColor(attribute, Color.Lerp(keys[i - 1].value, keys[i].value, t));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The same material instance is written by all tracks, so anything else that renders with it
    /// sees the animated values.
    /// </summary>
    [SerializeField] private Material target;
    [SerializeField] private FloatTrack[] floatAnimators = new FloatTrack[0];
    [SerializeField] private VectorTrack[] vectorAnimators = new VectorTrack[0];
    [SerializeField] private ColorTrack[] colorAnimators = new ColorTrack[0];

    /// <summary>
    /// Float tracks are applied first, then vector tracks, then color tracks.
    /// </summary>
    void Sample(float localTime) {
        foreach (FloatTrack animator in floatAnimators) {
            animator.Sample(localTime, target);
        }
        foreach (VectorTrack animator in vectorAnimators) {
            animator.Sample(localTime, target);
        }
        foreach (ColorTrack animator in colorAnimators) {
            animator.Sample(localTime, target);
        }
        
    }

    /// <summary>
    /// Before the clip the progress is negative. For example, start 10 and end 20 at time 5 give
    /// -0.5, so every track lands on its first key.
    /// </summary>
    protected override void Before() {
        Inside();
    }

    /// <summary>
    /// After the clip the progress exceeds 1, so every track lands on its last key.
    /// </summary>
    protected override void After() {
        Inside();
    }

    protected override void Inside() {
        Sample((Timeline.time - start) / (end - start));
    }
}
