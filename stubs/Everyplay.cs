// Stand-in for the Everyplay recording SDK: keeps the recording state and raises its two events; nothing is recorded.
using UnityEngine;

public static class Everyplay
{
    public delegate void ReadyForRecordingDelegate(bool enabled);
    public delegate void ThumbnailTextureReadyDelegate(Texture2D texture, bool portrait);
    public static event ReadyForRecordingDelegate ReadyForRecording;
    public static event ThumbnailTextureReadyDelegate ThumbnailTextureReady;

    static bool recording, paused;
    public static int recordingsPlayed { get; private set; }

    public static bool IsRecording() { return recording; }
    public static bool IsPaused() { return paused; }
    public static void StartRecording() { recording = true; paused = false; }
    public static void StopRecording() { recording = false; paused = false; }
    public static void PauseRecording() { if (recording) paused = true; }
    public static void ResumeRecording() { paused = false; }
    public static void PlayLastRecording() { recordingsPlayed++; }

    /// <summary>Hands a blank texture of the screen's size to the thumbnail listeners.</summary>
    public static void TakeThumbnail() { ThumbnailTextureReady?.Invoke(new Texture2D(Screen.width, Screen.height), Screen.height > Screen.width); }

    /// <summary>The host's side: the recorder reports whether it is ready.</summary>
    public static void SetReadyForRecording(bool ready) { ReadyForRecording?.Invoke(ready); }

    internal static void Reset()
    {
        recording = paused = false;
        recordingsPlayed = 0;
        ReadyForRecording = null;
        ThumbnailTextureReady = null;
    }
}
