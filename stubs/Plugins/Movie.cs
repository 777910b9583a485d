// Stand-in for the movie player plug-ins MediaPlayerCtrl (EasyMovieTexture) and VideoTexture/VTP (Video Texture Pro):
// no decoding; a loaded movie plays for MOVIE_MSEC of game time (Time.deltaTime), then stops at its end.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public const int MOVIE_MSEC = 3000;

	public bool m_bLoop;
	public string file;
	public float volume = 1f;
	bool loaded, playing;
	float position; // ms
	Texture2D texture;

	public Texture GetVideoTexture() { return texture ??= new Texture2D(16, 16); }
	public void Load(string fileName) { file = fileName; loaded = true; playing = false; position = 0; }
	public void UnLoad() { loaded = playing = false; position = 0; }
	public void Play() { playing = loaded; }
	public void SeekTo(int msec) { position = msec; }
	public int GetSeekPosition() { return (int)position; }
	public int GetDuration() { return loaded ? MOVIE_MSEC : 0; }
	public void SetVolume(float v) { volume = v; }

	void Update()
	{
		if (!playing) return;
		position += Time.deltaTime * 1000;
		if (position < MOVIE_MSEC) return;
		if (m_bLoop) position -= MOVIE_MSEC;
		else { position = MOVIE_MSEC; playing = false; }
	}
}

// the registry of video textures; a VideoTexture takes the first free slot when it wakes
public static class VTP
{
	public static VideoTexture[] videoTextures = new VideoTexture[4];
}

public class VideoTexture : MonoBehaviour
{
	public const float MOVIE_SECONDS = 3f;

	public string[] videoPaths = new string[VTP.videoTextures.Length];
	public bool IsVideoLoaded { get; private set; }
	public bool IsPaused { get; set; }
	public float VideoTime { get; private set; }
	public float VideoDuration { get; private set; }
	public float VideoVolume { get; set; } = 1f;
	public bool ended;
	int slot = -1;

	void Awake()
	{
		slot = System.Array.IndexOf(VTP.videoTextures, null);
		if (slot >= 0) VTP.videoTextures[slot] = this;
	}

	// loads (and starts) the movie at this texture's path
	public void load()
	{
		Debug.Log("movie: " + videoPaths[slot]);
		IsVideoLoaded = true;
		IsPaused = ended = false;
		VideoTime = 0;
		VideoDuration = MOVIE_SECONDS;
	}

	public void videoEnded() { ended = true; IsPaused = true; }

	public void OnDestroy()
	{
		IsVideoLoaded = false;
		if (slot >= 0 && VTP.videoTextures[slot] == this) VTP.videoTextures[slot] = null;
	}

	void Update()
	{
		if (IsVideoLoaded && !IsPaused) VideoTime = Mathf.Min(VideoTime + Time.deltaTime, VideoDuration);
	}
}
