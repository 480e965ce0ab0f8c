/*
 * While in range, places this object at a fixed distance radius from origin and turns it to face
 * origin. The yaw around the up axis advances steadily at speed.y radians per second. The tilt
 * around the left axis swings as sin(time * speed.x) radians, so it stays within about ±57
 * degrees.
 */
using UnityEngine;

public class Orbit : ClipBase {
    [SerializeField] Transform origin;
    [SerializeField] float radius;
    [SerializeField] Vector3 speed;

    protected override void Inside() {
        transform.position = origin.position +
            Quaternion.AngleAxis(Mathf.Sin(Timeline.time * speed.x) * Mathf.Rad2Deg, Vector3.left) *
            Quaternion.AngleAxis(Timeline.time * speed.y * Mathf.Rad2Deg, Vector3.up) *
            Quaternion.AngleAxis(Mathf.Cos(Timeline.time * speed.z) * Mathf.Rad2Deg, Vector3.forward) *
            Vector3.forward * radius;
        transform.LookAt(origin);
    }

}
