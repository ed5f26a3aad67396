/// <summary>
/// Declares an abstract contract for a recording session that combines camera video, microphone
/// audio and a bordered preview, plus permission checks; every member is abstract, so behavior,
/// defaults and call order come from subclasses.
/// </summary>
public abstract class NicoNicoCamera
{
    /// <summary>
    /// Equals float.MinValue, the most negative finite float value.
    /// </summary>
    public const float PreviewPositionNegative = float.MinValue;

    // Session
    public abstract bool IsRunning { get; }
    public abstract void StartSession();
    public abstract void StopSession();

    // Camera
    public abstract bool IsRecording { get; }
    public abstract bool IsVideoRecordingSupported { get; }
    public abstract int FramesPerSecond { get; set; }

    // Microphone
    public abstract bool IsAudioRecordingSupported { get; }
    public abstract float MicrophoneGain { get; set; }
    public abstract bool IsMicrophoneMuted { get; set; }
    public abstract bool IsAudioOnly { get; set; }

    // Preview
    public abstract bool IsPreviewVisible { get; set; }
    /// <summary>
    /// Four corner values, used as the type of CameraPreviewGravity.
    /// </summary>
    public enum PreviewGravity
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }
    public abstract PreviewGravity CameraPreviewGravity { get; set; }
    public abstract float PreviewMargin { set; get; }
    public abstract float PreviewPositionX { set; get; }
    public abstract float PreviewPositionY { set; get; }
    public abstract float PreviewWidth { get; set; }
    public abstract float PreviewHeight { get; set; }
    public abstract float PreviewBorderWidth { get; set; }
    public abstract UnityEngine.Color PreviewBorderColor { get; set; }
    /// <summary>
    /// Write-only: callers can assign a texture through this contract but have no getter to read it
    /// back.
    /// </summary>
    public abstract UnityEngine.Texture2D PreviewTextureId { set; }

    // Permission
    public abstract bool CheckCameraRecordingPermission();
    public abstract bool CheckMicrophoneRecordingPermission();
}
