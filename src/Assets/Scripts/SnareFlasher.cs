/*
 * Flashes this object's Light on a cycle of two beats at 155 beats per minute while in range, and
 * keeps it at intensity 0 outside the range.
 */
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
        // One beat lasts 60 / 155 seconds, about 0.387 s, so the cycle lasts about 0.774 s.
        const float beatLength = 1.0f / (bpm / 60.0f);
        // The cycle starts one beat after time zero. The fraction 1 - phase then falls from 1
        // toward 0, and raising it to the fourth power times 2 gives a sharp peak of 2 that decays
        // quickly. Below one beat of time, truncation leaves a negative fraction, so 1 - phase
        // exceeds 1.
        float phase = ((Timeline.time - beatLength) / (2 * beatLength));
        phase = phase - (int)phase;
        phase = 1 - phase;
        GetComponent<Light>().intensity = Mathf.Pow(phase, 4) * 2;
    }
}
