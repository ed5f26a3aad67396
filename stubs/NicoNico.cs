// Stands in for the live-video SDK (NicoNico, NicoNicoPublisher) and its camera, a NicoNicoCamera
// that keeps the values set on it. Nothing is captured or sent: the publish view is taken as
// confirmed, ReadyForPublishing comes on the next frame, a started broadcast runs on the
// engine's clock, and the publish menu is taken as the user stopping the broadcast.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NicoNico {
	static NicoNico shared;
	public static NicoNico SharedInstance {
		get {
			if(shared == null) shared = new NicoNico();
			return shared;
		}
	}

	public bool IsEnabled { get { return true; } }
	public event Action<NicoNicoPublisher> ReadyForPublishing;
	public NicoNicoCamera Camera { get; private set; }
	public NicoNicoPublisher Publisher { get; private set; }

	NicoNico() {
		Camera = new camera();
	}

	class pump : MonoBehaviour {
	}

	public bool ShowPublishView(string title, string description, List<string> tags) {
		if(Publisher == null) Publisher = new NicoNicoPublisher();
		pump p = new GameObject("NicoNico").AddComponent<pump>();
		p.StartCoroutine(ready(p));
		return true;
	}

	IEnumerator ready(pump p) {
		yield return null;
		UnityEngine.Object.Destroy(p.gameObject);
		if(ReadyForPublishing != null) ReadyForPublishing(Publisher);
	}

	// the menu's stop, taken as chosen
	public void ShowPublishMenu() {
		if(Publisher != null) Publisher.stop();
	}

	class camera : NicoNicoCamera {
		bool running;
		public override bool IsRunning { get { return running; } }
		public override void StartSession() { running = true; }
		public override void StopSession() { running = false; }
		public override bool IsRecording { get { return running; } }
		public override bool IsVideoRecordingSupported { get { return false; } }
		public override int FramesPerSecond { get; set; }
		public override bool IsAudioRecordingSupported { get { return false; } }
		public override float MicrophoneGain { get; set; }
		public override bool IsMicrophoneMuted { get; set; }
		public override bool IsAudioOnly { get; set; }
		public override bool IsPreviewVisible { get; set; }
		public override PreviewGravity CameraPreviewGravity { get; set; }
		public override float PreviewMargin { get; set; }
		public override float PreviewPositionX { get; set; } = PreviewPositionNegative;
		public override float PreviewPositionY { get; set; } = PreviewPositionNegative;
		public override float PreviewWidth { get; set; }
		public override float PreviewHeight { get; set; }
		public override float PreviewBorderWidth { get; set; }
		public override Color PreviewBorderColor { get; set; }
		Texture2D previewTexture;
		public override Texture2D PreviewTextureId { set { previewTexture = value; } }
		public override bool CheckCameraRecordingPermission() { return false; }
		public override bool CheckMicrophoneRecordingPermission() { return false; }
	}
}

public class NicoNicoPublisher {
	public class VideoCompositionLayout {
		public enum Pattern {
			TypeA,
		}
		public Pattern pattern;
		public Texture2D texture;
		public VideoCompositionLayout(Pattern pattern, Texture2D texture) {
			this.pattern = pattern;
			this.texture = texture;
		}
	}

	float startTime;
	public bool IsPublishing { get; private set; }
	public bool IsPaused { get { return false; } }
	public float ElapsedTime { get { return IsPublishing ? Time.time - startTime : 0f; } }
	public VideoCompositionLayout PublishVideoCompositionLayout { get; set; }
	public Rect CommentStageRect { get; set; }

	public void StartPublishing() {
		if(IsPublishing) return;
		startTime = Time.time;
		IsPublishing = true;
	}

	internal void stop() {
		IsPublishing = false;
	}
}
