/*
 * Static sound player on one persistent object created on first use. SE plays as one-shots on a
 * shared source. BGM changes wait for a fade-out driven by updateBGM, then start the queued track.
 * Each character gets its own voice source, and voice clips load asynchronously from one of three
 * voice bundles chosen by character ID.
 */
using System.Collections.Generic;
using UnityEngine;

// SE・BGM・ボイスの再生. SE/BGMはResourcesの sound/定数名, ボイスはボイスのAssetBundleから読む
public class UtilSound {
	private const float BGM_FADE_TIME = 0.5f;	// 曲の切り替え時のフェードアウト秒

	private static GameObject root;
	private static AudioSource seSource;
	private static AudioSource bgmSource;
	private static Dictionary<int, AudioSource> voiceSources = new Dictionary<int, AudioSource>();
	private static string nextBGM;
	private static bool nextLoop;
	private static bool fadeOut;

	// 再生用のAudioSourceを持つ常駐オブジェクト
	private static void init() {
		if (root == null) {
			root = new GameObject("UtilSound");
			Object.DontDestroyOnLoad(root);
			seSource = root.AddComponent<AudioSource>();
			bgmSource = root.AddComponent<AudioSource>();
			// Drops sources that belonged to an earlier, destroyed root.
			voiceSources.Clear();
		}
	}

	private static AudioClip loadClip(string name) {
		return Resources.Load("sound/" + name, typeof(AudioClip)) as AudioClip;
	}

	public static void playVolumeSE(SEConst se) {
		if (se == SEConst.SE_NONE) return;
		init();
		seSource.PlayOneShot(loadClip(se.ToString().ToLower()), 1f);
	}

	// 別の曲が鳴っていればフェードアウトしてから切り替える
	public static void playVolumeBGM(BGMConst bgm, bool loop = true) {
		init();
		string name = bgm.ToString().ToLower();
		// Asking for the track already playing, while not fading, does nothing.
		if (bgmSource.isPlaying && !fadeOut && bgmSource.clip != null && bgmSource.clip.name == name) return;
		nextBGM = name;
		nextLoop = loop;
		if (bgmSource.isPlaying) {
			// This only flags the fade; the switch happens in updateBGM.
			fadeOut = true;
		} else {
			startNextBGM();
		}
	}

	public static void stopBGM() {
		init();
		nextBGM = null;
		// Fades out only if something is playing. nextBGM being null means silence afterwards.
		fadeOut = bgmSource.isPlaying;
	}

	// 毎フレーム(NowLoading.Update)
	public static void updateBGM() {
		if (root == null || !fadeOut) return;
		// Volume drops by 1 per 0.5 s, so full volume fades out in half a second.
		bgmSource.volume -= Time.deltaTime / BGM_FADE_TIME;
		if (bgmSource.volume <= 0f) {
			bgmSource.Stop();
			fadeOut = false;
			if (nextBGM != null) startNextBGM();
		}
	}

	private static void startNextBGM() {
		bgmSource.clip = loadClip(nextBGM);
		bgmSource.loop = nextLoop;
		bgmSource.volume = 1f;
		bgmSource.Play();
		nextBGM = null;
	}

	// 種類のボイス(値がボイスID)を鳴らし, そのIDを返す
	public static int playVolumeVoice(VoiceConst voice, int charaID, bool loop = false) {
		playVoiceByID((int)voice, charaID, loop);
		return (int)voice;
	}

	public static void playVoiceByID(int voiceID, int charaID, bool loop) {
		init();
		AudioSource source;
		// The source is created on the character's first voice and reused afterwards.
		if (!voiceSources.TryGetValue(charaID, out source)) {
			source = root.AddComponent<AudioSource>();
			voiceSources[charaID] = source;
		}
		// For example, with VER1 100 and VER2 200, character 150 uses bundle 2 and character 250
		// uses bundle 3.
		int ver = (charaID <= Environment.VER1_BUNDLE_CHARA_ID) ? 1 : (charaID <= Environment.VER2_BUNDLE_CHARA_ID) ? 2 : 3;
		// Relies on the three voice bundle types being consecutive in the enum.
		var type = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_VER1_VOICE + (ver - 1);
		// For example, character 12 with voice 3 loads voice_00012_00003.
		SceneBase.loadAssetbundle.loadAsset(type, "voice_" + charaID.fillZero(5) + "_" + voiceID.fillZero(5), typeof(AudioClip), true, (asset) => {
			// Stops the character's current line before playing the new clip.
			source.Stop();
			source.clip = asset as AudioClip;
			source.loop = loop;
			source.Play();
		});
	}

	public static AudioSource getVoiceAudioSource(int charaID) {
		AudioSource source;
		// Returns null when this character has not played a voice yet.
		voiceSources.TryGetValue(charaID, out source);
		return source;
	}

	public static bool isPlayVoice(int charaID) {
		AudioSource source = getVoiceAudioSource(charaID);
		return source != null && source.isPlaying;
	}
}
