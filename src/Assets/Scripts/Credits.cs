/*
 * Shows the target only while the clip is in range and moves it in a straight line from startPoint
 * to endPoint. At start the progress is 0 and at end it is 1. For example, halfway through the
 * clip the target sits at the midpoint.
 */
using UnityEngine;

public class Credits : ClipBase {
    [SerializeField] Transform target;
    [SerializeField] Transform startPoint, endPoint;

    protected override void Before() {
        target.gameObject.SetActive(false);
    }
    protected override void After() {
        target.gameObject.SetActive(false);
    }
    protected override void Inside() {
        if (!target.gameObject.activeSelf) {
            target.gameObject.SetActive(true);
        }

        float t = (Timeline.time - start) / (end - start);
        target.position = Vector3.Lerp(startPoint.position, endPoint.position, t);
    }
}
