/*
 * Plays the opening movie only when opPlayFlg is set, otherwise it goes straight to the title.
 * Update waits for the end, then clears the flag, unloads and returns.
 */
using UnityEngine;

/// <summary>
/// ムービー再生. タイトルのOPボタンで来て, オープニングムービーが終わったらタイトルへ戻る
/// </summary>
public class MediaPlayerMain : SceneBase
{
	//オープニングムービーを再生する
	public static bool opPlayFlg;

	const string OP_MOVIE_FILE = "op.mp4";

	// Editorでの設定項目
	public MediaPlayer mediaPlayer;

	private bool playing;

	void Start()
	{
		if (!opPlayFlg) {
			moveScene("title");
			return;
		}
		mediaPlayer.Load(OP_MOVIE_FILE);
		mediaPlayer.Play();
		playing = true;
	}

	void Update()
	{
		// playing makes the end handling run once even if IsEnd stays true.
		if (playing && mediaPlayer.IsEnd) {
			playing = false;
			opPlayFlg = false;
			mediaPlayer.Unload();
			moveScene("title");
		}
	}
}
