/*
 * Drives a MediaPlayerCtrl video. Start puts the control's texture on the renderer, and Load,
 * Unload and Play pass through to the control. Play only seeks to zero and sets a flag. Update
 * then calls Play on the control every frame until the seek position moves past zero, reads the
 * duration, and counts elapsed frame time until IsEnd is raised.
 */
using UnityEngine;

public class MediaPlayer : MonoBehaviour {

    public MediaPlayerCtrl mediaPlayerCtrl;  // Link from inspector control.

    public Renderer renderer;  // Inspector settings
    private float currentDuration;
    private int maxDuration;
    private bool isPlay = false;
	private bool isEnd = false;
	private float volume = 1.0f;

	void Start() {
		renderer.material.mainTexture = (Texture2D)mediaPlayerCtrl.GetVideoTexture ();
	}

    void Update() {
        
        if (isPlay) {
        
            mediaPlayerCtrl.Play();
        
            if (mediaPlayerCtrl.GetSeekPosition() > 0) {
				isEnd = false;
                currentDuration = 0.0f;
                // The duration is read as milliseconds, because it is divided by 1000 below; for
                // example, 12500 becomes 12.5 seconds.
                maxDuration = (int)mediaPlayerCtrl.GetDuration();
				
				isPlay = false;
            }
        }
        
        mediaPlayerCtrl.SetVolume (volume);
        
        float durationSec = (float)maxDuration / 1000.0f;
        
        // Before the first confirmed start, maxDuration is 0, so nothing is counted and IsEnd
        // stays false.
        if (currentDuration < durationSec) {
            
            currentDuration += Time.deltaTime;
            
            if (currentDuration >= durationSec) {
                
                currentDuration = durationSec;
                isEnd = true;
            }
            
        }

    }


    private void OnGUI() {

        if (GUI.Button(new Rect(-10, 0, 0, 0), string.Empty)) {

        }

    }

    public bool IsEnd {
        get { return isEnd; }        
    }

    public bool IsLoop {
        get { return mediaPlayerCtrl.m_bLoop; }
        set { mediaPlayerCtrl.m_bLoop = value; }
    }

    public void Load(string fileName) {
        this.mediaPlayerCtrl.Load(fileName);
    }

    public void Unload() {
        this.mediaPlayerCtrl.UnLoad();
    }

    public void Play() {
        this.isPlay = true;
        this.mediaPlayerCtrl.SeekTo(0);
    }

    public int Volume {
        set {
            // Maps a 0–100 scale to 0–1, so 50 gives 0.5; Update applies this value to the control
            // every frame.
            volume = value / 100f;
        }
    }
}
