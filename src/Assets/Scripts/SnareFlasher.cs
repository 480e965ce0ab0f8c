using UnityEngine;

public class SnareFlasher : ClipBase {
    protected override void Before() {
        GetComponent<Light>().intensity = 0.0f;
    }
    protected override void After() {
        GetComponent<Light>().intensity = 0.0f;
    }
    protected override void Inside() {
        const float bpm = 155.0f;
        const float hr = 1.0f / (bpm / 60.0f);
        float bt = ((Timeline.time - hr) / (2 * hr));
        bt = bt - (int)bt;
        bt = 1 - bt;
        GetComponent<Light>().intensity = Mathf.Pow(bt, 4) * 2;
    }
}
