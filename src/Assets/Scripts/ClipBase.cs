/*
 * Base class for clips that react to the global Timeline.time inside a [start, end] window. Each
 * frame, in the Unity update loop chosen by updateMode, _Update classifies the time as Before,
 * Inside or After and calls the matching subclass hook. Before and After fire only on the
 * transition into that state. Entering the window calls EnterLeft or EnterRight once, and Inside
 * then runs every frame while in range. Enabled clips register themselves in the static instances
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public abstract class ClipBase : MonoBehaviour {

    enum State { Before, Inside, After, None }

    [SerializeField] public float start;
    [SerializeField] public float end;

    [SerializeField] public UpdateMode updateMode;

    /// <summary>
    /// Starting at None makes the first _Update always fire a hook, whatever the time is.
    /// </summary>
    State state = State.None;
    /// <summary>
    /// This list is shared by every clip and holds only currently enabled instances.
    /// </summary>
    public static List<ClipBase> instances = new List<ClipBase>();

    public void Update() {
        if (updateMode == UpdateMode.Default) {
            _Update();
        }
    }
    public void FixedUpdate() {
        if (updateMode == UpdateMode.Fixed) {
            _Update();
        }
    }
    public void LateUpdate() {
        if (updateMode == UpdateMode.Late) {
            _Update();
        }
    }

    public void _Update() {
        // Both bounds are inclusive: a time equal to start or end counts as Inside.
        if (Timeline.time < start) {
            if (state != State.Before) {
                Before();
                state = State.Before;
            }
        }
        else if (Timeline.time > end) {
            if (state != State.After) {
                After();
                state = State.After;
            }
        }
        else {
            if (state != State.Inside) {
                if (Time.time > end) {
                    EnterRight();
                }
                else {
                    EnterLeft();
                }
                state = State.Inside;
            }
            Inside();
        }
    }

    protected virtual void EditorUpdate() {}

    /// <summary>
    /// OnValidate runs after inspector edits, so subclasses use EditorUpdate to re-sort or rebuild
    /// serialized data.
    /// </summary>
    void OnValidate() {
        EditorUpdate();
    }

    protected virtual void Before() {}
    protected virtual void After() {}
    protected virtual void Inside() {}

    protected virtual void EnterLeft() {}
    protected virtual void EnterRight() {}

    protected virtual void OnEnable() {
        instances.Add(this);
    }
    protected virtual void OnDisable() {
        instances.Remove(this);
    }
}
