/*
 * Switches a list of GameObjects on and off by Timeline.time and expects entries in ascending time
 * order. Each Update activates an entry whose time has been reached while the next entry's time
 * has not, and deactivates every other entry. When no entry qualifies, such as before the first
 * time, the first target is switched on. OnDrawGizmos reruns Update so the scene view follows the
 * timeline in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Activation : MonoBehaviour {

    [System.Serializable]
    struct Key {
        public float time;
        public GameObject target;
    }

    [SerializeField] List<Key> stack;

    public void Update() {
        bool active = false;
        for (int i = 0; i < stack.Count; ++i) {
            if (Timeline.time >= stack[i].time) {
                // The last entry has no successor, so it stays active once its time is reached.
                if (i == stack.Count -1 || Timeline.time < stack[i + 1].time) {
                    if (!stack[i].target.activeSelf) {
                        stack[i].target.SetActive(true);
                    }
                    active = true;
                    continue;
                }
            }
            if (stack[i].target.activeSelf) {
                stack[i].target.SetActive(false);
            }
        }
        if (!active) {
            stack[0].target.SetActive(true);
        }
    }

    void OnDrawGizmos() {
        Update();
    }
}
