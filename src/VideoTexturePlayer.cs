/*
 * Controls one entry of VTP.videoTextures, chosen by videoInstanceIndex, for loading, pausing,
 * volume and end detection.
 */
using UnityEngine;

public class VideoTexturePlayer : MonoBehaviour{

    int videoInstanceIndex;

    public bool IsEnd
    {
        get
        {
            // Reading this has side effects: when the loaded video's time reaches its duration, it
            // pauses the video and calls videoEnded before returning true.
            VideoTexture vt = VTP.videoTextures[videoInstanceIndex];
            if (vt != null && vt.IsVideoLoaded && vt.VideoTime >= vt.VideoDuration) {
                
                vt.IsPaused = true;
                vt.videoEnded();

                return true;
            }
            return false;
        }
    }

    public void IsPaused(bool isPaused) {
        VideoTexture vt = VTP.videoTextures[videoInstanceIndex];
        if (vt != null) {
            vt.IsPaused = isPaused;
        }
    }



    public void Load(string fileName) {
        VideoTexture vt = VTP.videoTextures[videoInstanceIndex];
        // The file name is prefixed with "/StreamingAssets/" and stored at the same index in that
        // texture's videoPaths.
        vt.videoPaths[videoInstanceIndex] = "/StreamingAssets/" + fileName;
        vt.load();
    }

    void OnDestroy() {
        VideoTexture vt = VTP.videoTextures[videoInstanceIndex];
        if (vt != null) {
            vt.IsPaused = true;
            vt.videoEnded();
            vt.OnDestroy();
        }
    }

    public int Volume { set {
            VideoTexture vt = VTP.videoTextures[videoInstanceIndex];
            if (vt != null) {
                // Maps 0–100 to 0–1, so 75 becomes 0.75.
                vt.VideoVolume = (float)value / 100;
            }
    }}

}
