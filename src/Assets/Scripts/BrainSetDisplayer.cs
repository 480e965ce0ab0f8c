/*
 * Controls which children of owner are visible over time. A list of (set index, switch time) pairs
 * selects one of several visible sets, and each set lists the child indices to keep active. Inside
 * the clip, the latest switch already passed decides visibility. Before or after the clip, every
 * child is switched on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class BrainSetDisplayer : ClipBase {

    [Serializable]
    struct VisibleSet {
        public int[] entries;
    }

    [SerializeField] Transform owner;
    [SerializeField] VisibleSet[] visibleSets;
    [SerializeField] List<Vector2> activeSet_Time_Pairs;

    int Clamp(int value, int min, int max) {
        if (value < min) {
            return min;
        }
        if (value > max) {
            return max;
        }
        return value;
    }

    protected override void Before() {
        for (int i = 0; i < owner.childCount; ++i) {
            Transform child = owner.GetChild(i);
            child.gameObject.SetActive(true);
        }
    }

    protected override void After() {
        for (int i = 0; i < owner.childCount; ++i) {
            Transform child = owner.GetChild(i);
            child.gameObject.SetActive(true);
        }
    }

    protected override void Inside() {
        if (owner == null) {
            return;
        }
        // In each pair, x holds a visibleSets index and y holds a switch time. The clip's own
        // start and end are overwritten from the first and last switch times on every call.
        start = activeSet_Time_Pairs[0].y;
        end = activeSet_Time_Pairs[activeSet_Time_Pairs.Count - 1].y;
        // Scanning from the end finds the latest switch strictly passed. For example, pairs at y =
        // 2 and y = 5 with time 6 pick the second pair. If no switch time is passed yet, the
        // children are left unchanged.
        for (int i = activeSet_Time_Pairs.Count - 1; i >= 0; --i) {
            if (Timeline.time > activeSet_Time_Pairs[i].y) {
                for (int j = 0; j < owner.childCount; ++j) {
                    Transform child = owner.GetChild(j);
                    // Child j is active only if its index appears in the chosen set's entries.
                    bool visible = Array.Exists(visibleSets[(int)activeSet_Time_Pairs[i].x].entries, element => element == j);
                    child.gameObject.SetActive(visible);
                }
                break;
            }
        }
    }
}
