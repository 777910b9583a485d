/*
 * Drives the running game by taps to check the photo feature, the opening movie and the offer
 * button. Home readies a returning player, with a second room bought when asked, and restarts into
 * the home scene. Shoot confirms the photo dialog and returns its message, and PngWidth reads a
 * saved image's width from the file. The tests compare PlayerPrefs, the share cache file,
 * SocialConnector's fields and scene names against what each mode should give.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Photos and the album, the opening movie, the offer wall.
public class PhotoTests {
	// a returning player (with a second room bought) at home
	static void Home(GameRun run, bool secondRoom) {
		GameRun.CreatePlayer();
		// The purchase goes out before StartAgain, so the home that loads already has the second
		// room; the all-rooms shoot mode depends on it.
		if (secondRoom) GameRun.Send("Shop", "buyItem", ("payment_id", 13));
		run.StartAgain();
	}

	// tap the camera icon; the photo dialog asks, yes saves; its message
	static string Shoot() {
		Player.Tap("shootCameraIcon");
		// The yes button is tapped only after the photo dialog shows; if it does not show within
		// the limit of 10, the test fails.
		Assert.True(GameRun.WaitUntil(() => Player.Find("button_type_IIE_HAI/buttonYes") != null, 10));
		Player.Tap("button_type_IIE_HAI/buttonYes");
		return GameRun.Label("messageLabel");
	}

	static int PngWidth(string path) {
		var png = File.ReadAllBytes(path);
		// A PNG opens with an 8-byte signature, a 4-byte chunk length and the 4-byte IHDR type, so
		// bytes 16 to 19 hold the width, big-endian: 00 00 01 40 gives 0x140, which is 320.
		return png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
	}

	[Fact]
	public void ShootModesSaveTheShotAsTheModeSaysShareItAndTheAlbumListsIt() {
		using (var run = new GameRun()) {
			Home(run, true);
			var album = LoadDataBase<AlbumData>.Instance;
			// single: choose a cat, shoot; saved in the album's first slot, shared from the cache file
			Player.Tap("buttonShootMode");
			Player.Tap("homeSelectCursor");
			Assert.Equal("アルバムに保存したにゃ！", Shoot());
			Assert.NotEmpty(PlayerPrefs.GetString("photo_1", ""));
			// the preview shows the shot's own render texture
			var shooter = Object.FindObjectsOfType<homeShootController>()[0];
			Assert.Same(shooter.shootRenderCamera.targetTexture, shooter.transform.FindDeepChild("RenderCube").gameObject.renderer.material.mainTexture);
			Player.Tap("button_type_OK_WITH_SHARE/buttonNo");
			Assert.Equal("#りりとも #ねこさば ", SocialConnector.text);
			Assert.Equal(album.PHOTO_LOCAL_CACHE_PATH, SocialConnector.imagePath);
			// The shared cache file holds exactly the bytes saved base64-encoded under photo_1, so
			// sharing reuses the stored shot.
			Assert.Equal(System.Convert.FromBase64String(PlayerPrefs.GetString("photo_1")), File.ReadAllBytes(SocialConnector.imagePath));
			Assert.Equal(320, PngWidth(SocialConnector.imagePath));

			// frame and all rooms: the screen, or both rooms, as a PNG file
			SocialConnector.imagePath = null;
			Player.Tap("buttonframeShootMode");
			Assert.Equal("写真をシェアできるようにしたにゃ！", Shoot());
			Assert.Equal(640, PngWidth(album.PHOTO_LOCAL_CACHE_PATH));
			Player.Tap("button_type_OK_WITH_SHARE/buttonNo");
			Assert.Equal(album.PHOTO_LOCAL_CACHE_PATH, SocialConnector.imagePath);
			Player.Tap("buttonAllShootMode");
			Assert.Equal("写真をシェアできるようにしたにゃ！", Shoot());
			// Each wider mode doubles the width: 320 for a single cat, 640 for the frame, 1280 for
			// both rooms.
			Assert.Equal(1280, PngWidth(album.PHOTO_LOCAL_CACHE_PATH));
			Player.Tap("button_type_OK_WITH_SHARE/buttonYes");
			// a second photo saved in the single mode
			Player.Tap("buttonsingleShootMode");
			Player.Tap("homeSelectCursor");
			Shoot();
			Player.Tap("button_type_OK_WITH_SHARE/buttonYes");

			// the album lists both with their pictures; the second one opened and shared; home again
			Player.Tap("buttonReturn");
			Assert.True(GameRun.WaitUntil(() => Player.Find("buttonShootMode") != null, 60));
			Player.Tap("ButtonToggleMenu");
			Player.Tap("buttonAlbum");
			Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == "album" && Player.Find("photo2") != null));
			// Only the two single-mode shots reach the album; the frame and all-rooms shots went
			// to the cache file alone.
			Assert.Equal(new List<int> { 1, 2 }, album.photoIdList);
			Assert.Equal(320, Player.Find("photo1").GetComponent<UI2DSprite>().sprite2D.texture.width);
			Player.Tap("photo2");
			// The opened picture's texture carries the same name as its PlayerPrefs key.
			Assert.Equal("photo_2", Player.Find("photoSprite").GetComponent<UI2DSprite>().sprite2D.texture.name);
			Player.Tap("button_type_OK_WITH_SHARE/buttonNo");
			Assert.Equal(System.Convert.FromBase64String(PlayerPrefs.GetString("photo_2")), File.ReadAllBytes(SocialConnector.imagePath));
			Player.Tap("buttonReturn");
			Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == "home" && Player.Find("canLabel") != null));
		}
	}

	[Fact]
	public void WithOneRoomThereIsNoAllRoomsModeAndAFullAlbumSaysSoAndGoesBackToChoosingACat() {
		using (var run = new GameRun()) {
			// Every slot from 1 to PHOTO_MAX is filled before the player starts, so the next
			// single shot finds no free slot.
			for (int i = 1; i <= AlbumData.PHOTO_MAX; i++) PlayerPrefs.SetString("photo_" + i, "iVBORw0K");
			Home(run, false);
			Player.Tap("buttonShootMode");
			Assert.Null(Player.Find("buttonAllShootMode"));
			Player.Tap("homeSelectCursor");
			Assert.Equal("アルバムがいっぱいにゃ！", Shoot());
			Player.Tap("Button_ok");
			Assert.NotNull(Player.Find("homeSelectCursor"));
		}
	}

	[Fact]
	public void OpeningMovieButtonStopsTheBgmPlaysTheMovieAndReturnsToTheTitle() {
		using (var run = new GameRun()) {
			Player.Wait(60);
			Assert.True(NoahManager.Instance.bannerOpen);
			Player.Tap("ButtonOp");
			Assert.Equal("mediaPlayer", Application.loadedLevelName);
			Assert.False(NoahManager.Instance.bannerOpen);
			var movie = Player.Find("mediaPlayerCtrl").GetComponent<MediaPlayerCtrl>();
			var bgm = GameObject.Find("UtilSound").GetComponents<AudioSource>()[1];
			// Passes once the movie has moved past its start and the second AudioSource on
			// UtilSound, the background music, has stopped.
			Assert.True(GameRun.WaitUntil(() => movie.GetSeekPosition() > 0 && !bgm.isPlaying, 60));
			Assert.Equal("op.mp4", movie.file);

			Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == "title" && Player.Find("ButtonStart") != null));
			Player.Wait(1);
			Assert.False(MediaPlayerMain.opPlayFlg);
			Assert.True(NoahManager.Instance.bannerOpen);
		}
	}

	[Fact]
	public void OfferButtonShowsOnlyWithTheOfferFlagAndOpensTheOfferWall() {
		using (var run = new GameRun()) {
			Player.Wait(2);
			Assert.Null(Player.Find("ButtonOffer"));
			try {
				System.Environment.SetEnvironmentVariable("NOAH_OFFER", "1");
				run.Restart();
				Player.Wait(2);
				// Reset first, so only the tap on ButtonOffer can make the assertion below pass.
				NoahManager.Instance.offerOpen = false;
				Player.Tap("ButtonOffer");
				Assert.True(NoahManager.Instance.offerOpen);
			} finally {
				// Cleared in finally so the flag does not reach later tests, which share the
				// process environment.
				System.Environment.SetEnvironmentVariable("NOAH_OFFER", null);
			}
		}
	}
}
