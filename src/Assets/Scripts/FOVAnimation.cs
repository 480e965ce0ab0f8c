/*
 * Animates a camera's field of view from keys whose times are fractions of the clip. Keys are
 * sorted on Awake and after inspector edits, because Sample depends on ascending order. Before the
 * clip the first key's FOV is applied and after it the last key's. Inside the clip the FOV is
 * interpolated linearly between the neighbouring keys.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class FOVAnimation : ClipBase {

    [Serializable]
    public struct FOVKey {
        public float time;
        public float fov;
    }

    [SerializeField] public Camera destination;
    [SerializeField] public FOVKey[] keys = new FOVKey[0];

    void Awake() {
        Array.Sort(keys, (x, y) => x.time.CompareTo(y.time));
    }

    protected override void EditorUpdate() {
        Array.Sort(keys, (x, y) => x.time.CompareTo(y.time));
    }

    void Sample(float localTime) {
        if (localTime <= keys[0].time) {
            destination.fieldOfView = keys[0].fov;
            return;
        }
        if (localTime >= keys[keys.Length - 1].time) {
            destination.fieldOfView = keys[keys.Length - 1].fov;
            return;
        }
        for (int i = 1; i < keys.Length; ++i) {
            if (keys[i].time > localTime) {
                float t = (localTime - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                // This is a linear blend. For example, FOVs of 60 and 40 with t = 0.25 give 55.
                destination.fieldOfView = ((keys[i].fov - keys[i - 1].fov) * t) + (keys[i - 1].fov);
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
        // Progress is normalized to 0..1. For example, start 2 and end 6 at time 3 sample at 0.25.
        Sample((Timeline.time - start) / (end - start));
    }
}
