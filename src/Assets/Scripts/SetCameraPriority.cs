/*
 * Sets this object's Camera depth to target on entering the clip range from either side, and back
 * to fallback once time leaves the range. Because higher depth renders later, the in-range camera
 * draws over cameras with lower depth.
 */
using UnityEngine;

public class SetCameraPriority : ClipBase {
    [SerializeField] int target;
    [SerializeField] int fallback = -1;

    protected override void Before() {
        GetComponent<Camera>().depth = fallback;
    }
    protected override void After() {
        GetComponent<Camera>().depth = fallback;
    }
    protected override void EnterLeft() {
        GetComponent<Camera>().depth = target;
    }
    protected override void EnterRight() {
        GetComponent<Camera>().depth = target;
    }
}
