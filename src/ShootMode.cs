/*
 * Switches the home screen between its default view and three photo modes. Each Start method first
 * tears down any previous shoot controller and cursors, then sets the mode buttons and Mode. It
 * then instantiates a new controller with its save type and capture size, and the controller's
 * restart event re-runs the same Start method. Single mode waits for homeMain to report a chosen
 * cursor before showing the controller and moving to SingleShoot. ReturnMode steps back from
 * SingleShoot to Single, or else fades back to the default view, which hides this object and shows
 * defaultModeNode.
 */
using UnityEngine;
using System;

/// <summary>
/// 撮影モードのためのクラス
/// </summary>
public class ShootModeManager : MonoBehaviour {
	[System.Serializable]
	/// <summary>
	/// モード状態
	/// </summary>
	public enum ShootMode {
		None = 0,		//特定なし 
		Single,			//単一モード
		SingleShoot,	//単一モードの撮影中
		Frame,			//フレーム切り取りモード
		All,
	}

	/// <summary>
	/// 現在のモードを返却する
	/// </summary>
	/// <returns>モード</returns>
	public ShootMode Mode {
		get;
		private set;
	}

	private HomeMain homeMain;

	protected void Awake() {
		this.Mode = ShootMode.None;
		// A scene object named homeMain must exist at Awake.
		this.homeMain = GameObject.Find ("homeMain").GetComponent<HomeMain>();
	}

	public GameObject defaultModeNode;
	public GameObject fadePrefab;

	public GameObject homeShootControllerPrefab;
	private GameObject shootController;


	public void ReturnMode() {
		// Going back from the shot only restarts cursor selection, with no fade.
		if(this.Mode == ShootMode.SingleShoot) {
			//単一モードの撮影中だったら
			StartSingleShootMode();
			return ;
		}

		var fadeObject = Instantiate(fadePrefab) as GameObject;
		Fade fade = fadeObject.GetComponent<Fade>();

		//白くフェードする
		fade.FadeOut(0.2f ,delegate() {
			this.SwitchDefaultMode();
			fade.FadeIn(0.2f, delegate() {
				GameObject.Destroy(fadeObject) ;
			});
		});
	}

	public void SwitchDefaultMode() {
		this.InitShootMode ();
		this.Mode = ShootMode.None;
		homeMain.BackDefaultMode ();
		// Deactivating this object hides the shoot buttons until SwitchShootMode activates it
		// again.
		this.gameObject.SetActive (false);
		this.defaultModeNode.SetActive (true);
	}

	public void SwitchShootMode(ShootMode mode) {
		// Activated first so the started mode is visible. SingleShoot has no case here and is
		// reached only through the single-mode cursor callback.
		if(!this.gameObject.activeSelf) {
			this.gameObject.SetActive(true);

		}

		switch(mode) {
		case ShootMode.None:
			this.SwitchDefaultMode();
			break;
		case ShootMode.Single:
			this.StartSingleShootMode();
			break;
		case ShootMode.Frame:
			this.StartFrameShootMode();
			break;
		case ShootMode.All:
			// With one room, an All request does nothing beyond activating this object.
			if( LoadDataBase<UserData>.Instance.status.roomMaxNum > 1)
				this.StartAllFrameShootMode();
			break;
		}
	}

	#region ShootModeProccess
	public void StartSingleShootMode() {
		this.InitShootMode();

		//シェイプは完全に選択モード用
		//カメラをスクロールするボタンの表示
		this.setupButton(ShootMode.Single);
		this.Mode = ShootMode.Single;
		//撮影できる環境にします
		this.shootController = Instantiate(this.homeShootControllerPrefab) as GameObject;

		var controller = this.shootController.GetComponent<homeShootController>();

		//単一モード時の挙動
		controller.SaveAs = homeShootController.SaveType.PREFS;

		// Capture is half the screen width at 3:2, so a 1280-pixel-wide screen gives 640 by 426,
		// since 640/3*2 = 426.67 is truncated. The render camera's size is scaled by the same
		// height ratio, so with 720 pixels and a main size of 5 it becomes 426/720*5, about 2.96,
		// keeping the world scale.
		int width = (int) (Camera.main.pixelWidth * 0.5f);
		int height = (int) ((width / 3f) * 2f);

		//カメラの大きさを変更させます
		controller.shootRenderCamera.orthographicSize=(height/ (float)Camera.main.pixelHeight) * Camera.main.orthographicSize;

		//カメラの大きさに合わせたレンダーテクスチャを生成させます
		controller.InitSnapSize(width, height);
		// Kept hidden until homeMain reports the chosen cursor.
		this.shootController.SetActive(false);

		homeMain.setupSingleShoot((GameObject cursor)=>{
			this.shootController.SetActive(true);

			this.setupButton(ShootMode.SingleShoot);
			this.Mode = ShootMode.SingleShoot;

			Vector3 position = cursor.transform.position;
			// Keeps the rect's own depth and places it 0.65 units above the cursor.
			position.z = controller.shootRectObj.transform.parent.position.z;
			position.y += 0.65f;
			//回転軸の親でコントロール
			controller.shootRectObj.transform.parent.position = position;

			// Registered inside the callback, so a restart hook is added only after a cursor is
			// chosen.
			controller.OnRestartEvent += this.StartSingleShootMode;
		});
	}

	public void StartFrameShootMode() {
		this.InitShootMode();

		//シェイプは完全に選択モード用
		//カメラをスクロールするボタンの表示
		this.setupButton(ShootMode.Frame);
		this.Mode = ShootMode.Frame;

		//撮影できる環境にします
		this.shootController = Instantiate(this.homeShootControllerPrefab) as GameObject;

		var controller = this.shootController.GetComponent<homeShootController>();
		controller.SaveAs = homeShootController.SaveType.TO_PNG;

		//カメラの大きさを変更はありません

		controller.shootRenderCamera.orthographicSize = Camera.main.orthographicSize;

		//カメラの大きさに合わせたレンダーテクスチャを生成させます
		Rect rect = Camera.main.pixelRect;
		// Capture matches the whole main camera view in pixels, and the rect cannot be moved.
		controller.InitSnapSize((int) rect.width, (int) rect.height);

		//カメラのコントローラーをセットします
		var controlButtons = controller.shootRectObj.GetComponentInChildren<homeShootMoveRect>();
		controlButtons.Movable = false;

		controller.OnRestartEvent += this.StartFrameShootMode;
	}

	public void StartAllFrameShootMode() {
		this.InitShootMode();

		//シェイプは完全に選択モード用
		//カメラをスクロールするボタンの表示
		this.setupButton(ShootMode.All);
		this.Mode = ShootMode.All;

		//撮影できる環境にします
		this.shootController = Instantiate(this.homeShootControllerPrefab) as GameObject;

		var controller = this.shootController.GetComponent<homeShootController>();
		controller.SaveAs = homeShootController.SaveType.TO_PNG;

		//カメラの大きさを変更はありません

		controller.shootRenderCamera.orthographicSize = Camera.main.orthographicSize;

		//カメラスクロール分のサイズを合わせます
		//拡張分のカメラを横にのばす
		//カメラの縦方の大きさは変わらない、イケメン
		var shootRect = controller.shootRenderCamera.rect;
		// Viewport width is scaled by rooms minus one, so 3 rooms turn a width of 1 into 2 while
		// height stays.
		shootRect.width *= LoadDataBase<UserData>.Instance.status.roomMaxNum -1 ;
		controller.shootRenderCamera.rect = shootRect;

		// Declared before assignment so the lambda can remove itself. Once the controller is
		// destroyed, the next swipe unsubscribes it.
		Action<Vector3> fitScreen = null;
		fitScreen = (sliderPos) => {
			if(controller == null) {
				homeMain.backGroundSlider.OnSwipeMove -= fitScreen;
				return ;
			}
			//カメラの表れ
			var parentPosition = controller.shootRectObj.transform.parent.position;
			parentPosition.x=sliderPos.x;
			// With two rooms, x is shifted by the midpoint of the slider's min and max.
			if(LoadDataBase<UserData>.Instance.status.roomMaxNum == 2) { //2部屋の場合、ちょっと大きさを変更します
				parentPosition.x -= Mathf.Lerp(homeMain.backGroundSlider.minSlideAreaX,homeMain.backGroundSlider.maxSlideAreaX,0.5f);
			}
			controller.shootRectObj.transform.parent.position = parentPosition;
			
			//カメラアイコン
			var cameraIconPosition = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f));
			cameraIconPosition.z = controller.shootCameraIcon.transform.position.z;
			controller.shootCameraIcon.transform.position = cameraIconPosition;
		};

		homeMain.backGroundSlider.OnSwipeMove += fitScreen;
		// Called once now so the rect matches the current slider position before any swipe.
		fitScreen(homeMain.backGroundSlider.position);
		
		//カメラをその数分横長にリサイズします
		Rect rect = Camera.main.pixelRect;
		// Snap width is screen width times room count, so 1280 pixels with 3 rooms gives 3840.
		controller.InitSnapSize((int) (rect.width * LoadDataBase<UserData>.Instance.status.roomMaxNum), (int) rect.height);

		//カメラのコントローラーをセットします
		var controlButtons = controller.shootRectObj.GetComponentInChildren<homeShootMoveRect>();
		controlButtons.Movable = false;
		controller.OnRestartEvent += this.StartAllFrameShootMode;
	}

	#endregion

	private void InitShootMode() {
		//なにか撮影できる環境が有った場合破棄します
		if(shootController != null) {
			// Destroy completes at frame end, so detaching first takes the object out of its
			// parent's children at once.
			shootController.transform.parent = null;
			GameObject.Destroy(shootController);
			shootController = null;
		}

		//ねこのカーソルも破棄します（家ネコの場合）
		var cursors = GameObject.Find("cursors");
		if(cursors != null) {
			cursors.transform.parent = null;
			GameObject.Destroy(cursors);
		}
	}

	//撮影作業中のボタンの挙動をまとめる
	private void setupButton(ShootMode overrideMode) {
		var overlayButton = this.transform.FindChild("buttonsingleShootMode").GetComponent<OverlayColorButton>();
		// Disables the button of the active mode; the single button stays off during both Single
		// and SingleShoot.
		overlayButton.EnableButton = ! (overrideMode == ShootMode.Single || overrideMode == ShootMode.SingleShoot);
		//フレームがすでに起動していたら押せない
		this.transform.FindChild("buttonframeShootMode").GetComponent<SimpleButton>().EnableButton = !(overrideMode == ShootMode.Frame);
		var allButton = this.transform.FindChild ("buttonAllShootMode").GetComponent<SimpleButton> ();
		allButton.EnableButton = !(overrideMode == ShootMode.All);
		//部屋数が２つ以上あれば有効になる
		allButton.gameObject.SetActive( LoadDataBase<UserData>.Instance.status.roomMaxNum > 1) ;
	}
}
