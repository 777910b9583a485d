/*
 * Takes photos of a framed region of the home scene. A dedicated camera renders into a
 * RenderTexture, which is displayed on the "RenderCube" child, and homeShootMoveRect lets the user
 * position the frame. shootRect resizes the texture to the camera's output and hides the frame UI.
 * After a four-frame countdown, Update reads the texture into a Sprite and asks whether to keep
 * it. Depending on SaveAs, the sprite goes to the album or is written as a PNG for sharing. The
 * result dialogs call closeResult, which fires OnRestartEvent once and shows the frame UI again.
 */
using System;
using System.IO;
using UnityEngine;

public class homeShootController : MonoBehaviour {

	public enum SaveType
	{
		PREFS,
		TO_PNG
	}

	public SaveType SaveAs;

	public GameObject shootRectObj;
	public GameObject shootCameraIcon;

	public GameObject photoDialog;
	public Camera shootRenderCamera;

	private bool _shootFlag;
	private int _shootWait;

	private RenderTexture shootRenderTexture = null;
	private Sprite _shootSprite;

	public GameObject commonDialog;
	/// <summary>
	/// Scale applied to the texture so that neither side exceeds 2048. It is also passed to the
	/// frame so the frame can scale itself to match.
	/// </summary>
	private float cursorScaleAspect = 1f;
	public event Action OnRestartEvent;
	public homeShootMoveRect moveRect { get; private set; }
	protected void Start()
	{
		// Creates a default 255x170 texture unless InitSnapSize was already called.
		if(shootRenderTexture == null) InitSnapSize(255, 170);	
		var uiRoot = NGUITools.FindInParents<UIRoot>(SceneBase.NGUIPanel);
		var adjustScreen = new Vector3(uiRoot.pixelSizeAdjustment * Screen.width, uiRoot.pixelSizeAdjustment * Screen.height);
		Debug.LogWarning("screen pixel = (" + uiRoot.pixelSizeAdjustment + "), size = " + adjustScreen +
			"\nshootCamera size = " + this.shootRenderCamera.pixelRect + 
			"\nmainCamera size = " + Camera.main.pixelRect);
		this.moveRect = this.shootRectObj.GetComponentInChildren<homeShootMoveRect>();
		// The frame needs its render camera assigned before it can fit itself to that camera's
		// view.
		this.moveRect.renderTextureCamera = this.shootRenderCamera;
		this.moveRect.FitRenderCamera(this.cursorScaleAspect);
		GameObject renderTarget = this.transform.FindDeepChild("RenderCube").gameObject;
		renderTarget.renderer.material.mainTexture = this.shootRenderTexture;
	}
	
	public void InitSnapSize(int width, int height)
	{
		if (this.shootRenderTexture != null) {
			this.shootRenderTexture.Release ();		
			this.shootRenderTexture = null;
		}

		const int MAX_SIZE  = 2048;
		// Example: 4096x1024 gives a scale of 2048/4096 = 0.5 and a 2048x512 texture, while
		// 1000x800 keeps a scale of 1.
		if (width <= MAX_SIZE && height <= MAX_SIZE) {
			this.cursorScaleAspect = 1f;
		} else {
			// エッジが欠けない
			if( width < height){
				this.cursorScaleAspect = (float)MAX_SIZE / height;
			}else{
				this.cursorScaleAspect = (float)MAX_SIZE / width;
			}
		}
		var renderTexture = new RenderTexture (Mathf.FloorToInt(width * this.cursorScaleAspect), Mathf.FloorToInt(height * this.cursorScaleAspect), 24);
		// The old texture has already been released and cleared, so a failed Create returns with
		// shootRenderTexture left null.
		if (!renderTexture.Create ())
		{
			Debug.LogError("failed.: RenderTexture.Create()");
			renderTexture.Release ();
			return;
		}
		this.shootRenderTexture = renderTexture;
		this.shootRenderCamera.targetTexture = renderTexture;
		this.transform.FindDeepChild("RenderCube").gameObject.renderer.material.mainTexture = renderTexture;
	}

	void Update()
	{
		if (_shootFlag)
		{
			// The countdown lets the camera render a few frames after shootRect hides the frame
			// and the icon, and only then captures.
			_shootWait--;
			if (_shootWait <= 0)
			{
				_shootWait = 0;
				_shootFlag = false;
				shootRectByRenderTexture ();
				if (SaveAs == SaveType.PREFS) {
					var renderDialog = PhotoDialog.Popup (this.photoDialog, this._shootSprite,
						"写真を撮ったにゃ", "この写真を保存するにゃ？", PhotoDialog.Type.IIE_HAI);
					renderDialog.OnAgreeEvent += savePref;
					renderDialog.OnDisagreeEvent += closeResult;

				} else if (SaveAs == SaveType.TO_PNG) {
					var renderDialog = PhotoDialog.Popup (this.photoDialog, this._shootSprite,
						"写真を撮ったにゃ", "これでいいかにゃ？", PhotoDialog.Type.IIE_HAI);
					renderDialog.OnAgreeEvent += saveToPng;
					renderDialog.OnDisagreeEvent += closeResult;

				}
			}
		}
	}

	public void shootRect()
	{
		// Dividing by the current scale recovers the unscaled size, so InitSnapSize can recompute
		// it. For example, a pixel width of 1024 at scale 0.5 becomes 2048.
		int i_shootWidth = Mathf.FloorToInt(shootRenderCamera.pixelWidth / this.cursorScaleAspect);
		int i_shootHeight = Mathf.FloorToInt(shootRenderCamera.pixelHeight / this.cursorScaleAspect);

		this.InitSnapSize(i_shootWidth, i_shootHeight);

		_shootFlag = true;
		_shootWait = 4;
		this.shootRectObj.SetActive (false);
		shootCameraIcon.SetActive (false);

	}

	public void shootRectByRenderTexture()
	{
		// The camera is paused while ReadPixels copies from RenderTexture.active. The previous
		// sprite and its texture are destroyed before the new ones replace them, and the new
		// sprite's pivot is its bottom-left corner.
		this.shootRenderCamera.enabled = false;
		int width = this.shootRenderTexture.width;
		int height = this.shootRenderTexture.height;

		RenderTexture.active = this.shootRenderTexture;
		if (this._shootSprite != null) {
			Destroy(this._shootSprite.texture);
			Destroy(this._shootSprite);
		}
		var texture = new Texture2D (width, height, TextureFormat.RGB24, false);
		texture.ReadPixels (new Rect (0, 0, width, height), 0, 0);
		texture.Apply ();
		this._shootSprite = Sprite.Create (texture, new Rect(0, 0, width, height), Vector2.zero);
		RenderTexture.active = null;
		this.shootRenderCamera.enabled = true;

	}

	public void saveToPng()
	{
		string savePath = LoadDataBase<AlbumData>.Instance.PHOTO_LOCAL_CACHE_PATH;
		Debug.LogWarning("save png file. path = " + savePath);
		try {
			// Writes to the album's single cache path, replacing any earlier file there. A failure
			// shows an error whose close runs closeResult.
			File.WriteAllBytes(savePath, this._shootSprite.texture.EncodeToPNG ());	
		} catch (Exception e) {
			Debug.LogError (e.StackTrace);
			DialogPopup.popup(this.commonDialog, "写真のシェアに失敗したにゃ！", "写真を撮ったにゃ",
				closeResult, null, DialogPopup.Type.OK);
			return;
		}
		OpenCompleteSaveDialog("写真をシェアできるようにしたにゃ！",
				onShareEvent: () => {
					SharePhoto(savePath);
				});

	}
	public void savePref ()
	{
		var albumData = LoadDataBase<AlbumData>.Instance;
		// On success the album returns the new photo id. Sharing then copies that photo to local
		// storage first, through ShareLocalPhoto.
		albumData.SavePhotoInEmpty (this._shootSprite,
			savePhotoId => {
				OpenCompleteSaveDialog("アルバムに保存したにゃ！",
					onShareEvent: () => {
						ShareLocalPhoto(savePhotoId);
					});
			},
			errorMessage => {
				var closeResultEvent = new VoidCallback(closeResult);
				DialogPopup.popup(this.commonDialog, errorMessage, null, closeResultEvent, null,
					DialogPopup.Type.OK);
			});
	}

	/// <summary>
	/// Agree, disagree and share all end in closeResult. The share handler was added before
	/// closeResult, so it runs first.
	/// </summary>
	private void OpenCompleteSaveDialog(string message, Action onShareEvent = null) {
		var completeDialog = PhotoDialog.Popup (
			this.photoDialog, this._shootSprite, "写真を撮ったにゃ",
			message, PhotoDialog.Type.OK_WITH_SHARE);
		completeDialog.OnAgreeEvent += closeResult;
		completeDialog.OnDisagreeEvent += closeResult;
		if (onShareEvent != null) {
			completeDialog.OnShareEvent += onShareEvent;
			completeDialog.OnShareEvent += closeResult;
		}
	}

	public void closeResult()
	{
		// The event is cleared after firing, so subscribers run once per capture.
		if (this.OnRestartEvent != null) {
			this.OnRestartEvent ();
			this.OnRestartEvent = null;
		}

		this.shootRectObj.SetActive (true);
		shootCameraIcon.SetActive (true);
	}

	private void ShareLocalPhoto(int photoId) {
		var albumData = LoadDataBase<AlbumData>.Instance;
		albumData.SaveLocalStorageInCache(photoId,
			savePath => {
				SharePhoto(savePath);
			},
			errorMessage => {
				DialogPopup.popup(this.commonDialog, errorMessage, null, null, null, DialogPopup.Type.OK);
			});
	}

	private void SharePhoto(string shareFilePath) {
		SocialConnector.Share("#りりとも #ねこさば ", "http://app.example", shareFilePath);
	}

	/// <summary>
	/// Draws the render camera's viewport as a red rectangle in the editor.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		var minPoint = this.shootRenderCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
		var maxPoint = this.shootRenderCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
		var leftTop = new Vector3(minPoint.x, maxPoint.y, minPoint.z);
		var rightBottom = new Vector3(maxPoint.x, minPoint.y, maxPoint.z);
		Gizmos.DrawLine(minPoint, leftTop);
		Gizmos.DrawLine(leftTop, maxPoint);
		Gizmos.DrawLine(maxPoint, rightBottom);
		Gizmos.DrawLine(rightBottom, minPoint);
	}

}
