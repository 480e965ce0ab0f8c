/*
 * Makes a group of targets pulse back and forth along directions that point away from origin. When
 * cacheInitialPositions is set, each inspector edit recomputes one direction per target from the
 * centre of its mesh bounds, with a random length. While that flag is set, or while the array
 * sizes disagree, Inside does nothing.
 */
using UnityEngine;

public class Pulse : ClipBase {
    [SerializeField] Transform origin;
    [SerializeField] float speed = 2.0f;
    [SerializeField] float amplitude = 0.05f;
    [SerializeField] Transform[] targets;
    [SerializeField] bool cacheInitialPositions;
    [SerializeField] Vector3[] directions;

    protected override void EditorUpdate() {
        if (cacheInitialPositions) {
            directions = new Vector3[targets.Length];
            for (int i = 0; i < targets.Length; ++i) {
                // The target is reset to its rest position so that its bounds are measured without
                // any leftover pulse offset.
                targets[i].localPosition = Vector3.zero;

                // Merges the bounds of every MeshRenderer under the target. The target needs at
                // least one MeshRenderer for bounds.Value to exist.
                Bounds? bounds = null;
                foreach (var r in targets[i].GetComponentsInChildren<MeshRenderer>()) {
                    var box = r.GetComponent<Renderer>().bounds;
                    if (!bounds.HasValue) {
                        bounds = box;
                    }
                    else {
                        var merged = bounds.Value;
                        merged.Encapsulate(box);
                        bounds = merged;
                    }
                }
                // The random length from 0.2 to 1 gives each target its own pulse strength.
                directions[i] = (bounds.Value.center - origin.position).normalized * Random.Range(0.2f, 1.0f);
            }
        }
    }
    protected override void Inside() {
        // Pulsing pauses while directions are being recomputed or no longer match targets one to
        // one.
        if (cacheInitialPositions || directions.Length != targets.Length) {
            return;
        }
        for (int i = 0; i < targets.Length; ++i) {
            targets[i].localPosition =
                directions[i] *
                Mathf.Sin(i + (Timeline.time * speed)) *
                amplitude;
        }
    }

}
