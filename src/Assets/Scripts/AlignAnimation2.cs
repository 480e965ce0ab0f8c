/*
 * Drives a destination Transform's local position, rotation and scale from time-sorted keys that
 * reference other Transforms, within a ClipBase range. Sorting happens on Awake and on every
 * inspector change, because Sample assumes ascending key times. Outside the range the first or
 * last key is held. Inside the range the two keys around the current progress are blended through
 * WorldTransform.LerpLocal.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class AlignAnimation2 : ClipBase {

    [Serializable]
    public struct TransformKey {
        public float time;
        public Transform transform;
    }

    [SerializeField] public Transform destination;
    [SerializeField] public TransformKey[] keys = new TransformKey[0];

    void Awake() {
        Array.Sort(keys, (x, y) => x.time.CompareTo(y.time));
    }

    protected override void EditorUpdate() {
        Array.Sort(keys, (x, y) => x.time.CompareTo(y.time));
    }

    void Apply(WorldTransform key) {
        destination.localPosition = key.translate;
        destination.localRotation = Quaternion.Euler(key.rotate);
        destination.localScale = key.scale;
    }

    void Sample(float localTime) {
        // Clamping to the end keys here guarantees that the loop below finds a key later than
        // localTime.
        if (localTime <= keys[0].time) {
            Apply(new WorldTransform(keys[0].transform, false));
            return;
        }
        if (localTime >= keys[keys.Length - 1].time) {
            Apply(new WorldTransform(keys[keys.Length - 1].transform, false));
            return;
        }
        for (int i = 1; i < keys.Length; ++i) {
            if (keys[i].time > localTime) {
                // This is linear weight between neighbours. For example, keys at 0 and 0.5 with
                // localTime 0.1 give t = 0.2.
                float t = (localTime - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                Apply(WorldTransform.LerpLocal(keys[i - 1].transform, keys[i].transform, t));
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
        // Key times are fractions of the clip. For example, start 4 and end 8 with Timeline.time 7
        // sample at 0.75.
        Sample((Timeline.time - start) / (end - start));
    }
}
