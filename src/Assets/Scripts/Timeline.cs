/*
 * Provides the global clock that every clip reads. Timeline.time is the music playback position in
 * seconds, taken from the AudioSource's sample count. In record mode it is Time.time instead, with
 * Time.captureFramerate fixing the frame step and each frame saved as a numbered PNG. Escape
 * quits, and outside record mode the end of the music also quits.
 */
using System.IO;
using UnityEngine;

[ExecuteInEditMode]
public class Timeline : MonoBehaviour {
    /// <summary>
    /// Static so that the time getter works without a Timeline reference. The getter reads
    /// recordMode from the Timeline component on the music's object.
    /// </summary>
    static AudioSource music;

    [SerializeField] bool recordMode;

    [SerializeField] string recordFolder = "ScreenshotMovieOutput";
    [SerializeField] int recordFrameRate = 60;

    public static float time { get {
        if (music.GetComponent<Timeline>().recordMode) {
            return Time.time;
        }
        // The sample position is divided by the clip's sample rate. For example, 88200 samples at
        // 44100 Hz give 2 seconds.
        return ((float) music.timeSamples / music.clip.frequency);
    }
    }

    void InitRecording() {
        Time.captureFramerate = recordFrameRate;
        if (!Directory.Exists(recordFolder)) {
            Directory.CreateDirectory(recordFolder);
        }
        // The folder is resolved to an absolute path after creating it, and later frames save
        // inside it.
        recordFolder = Path.GetFullPath(recordFolder);
    }

    private void RecordingFrame() {
        // D04 pads the frame number to four digits. For example, frame 42 is saved as "shot
        // 0042.png".
        string filename = Path.Combine(recordFolder, string.Format("shot {0:D04}.png", Time.frameCount));

        // A frame whose file already exists is not captured again.
        if (File.Exists(filename)) {
            return;
        }

        Application.CaptureScreenshot(filename);
    }

    void Awake() {
        var source = GetComponent<AudioSource>();
        // Without an AudioSource on this object, any previously assigned static music source is
        // kept.
        if (source != null) {
            music = source;
        }
        music.Play();
        Cursor.visible = false;

        if (recordMode) {
            InitRecording();
        }
    }
    void Update() {
        if (recordMode) {
            RecordingFrame();
            if (Input.GetKey(KeyCode.Escape)) {
                Application.Quit();
            }
            return;
        }
        if (Input.GetKey(KeyCode.Escape) || (music != null && !music.isPlaying)) {
            Application.Quit();
        }
    }
}
