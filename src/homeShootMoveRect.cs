/*
 * A touch-driven frame for the photo, built on SimpleButton. The button's on and off callbacks
 * start and stop dragging, and each frame the parent transform moves by the touch's world-space
 * delta. A two-finger pinch changes the render camera's orthographic size, which never goes below
 * minCameraScale. Each Update keeps the frame inside the main camera's view, or shrinks the render
 * camera when the sprite is wider than that view. It then rescales the sprite to cover the render
 * camera's world rectangle through FitRenderCamera.
 */
using UnityEngine;

public class homeShootMoveRect : SimpleButton
{
	public Camera renderTextureCamera;
	public float pinchScaleRate = 0.13f;
	private float minCameraScale = 0.35f;
	private float cursorOffsetScale = 1f;

	private bool fKeepOn = false;
	private Camera touchCamera;
	private SpriteRenderer shootRect;

	private bool isPinchStart = false;
	private float pinchDist;

	private bool _isMovable = true;
	/// <summary>
	/// Also toggles the Collider, so the button stops receiving touches while not movable.
	/// </summary>
	public bool Movable
	{
		get{ return _isMovable; }
		set{ 
			this._isMovable = value;
			this.GetComponent<Collider>().enabled = this._isMovable;
		}
	}

	Vector3 _startObjPosition = new Vector3();
	Vector3 _startPosition = new Vector3();
	Vector3 _nowPosition = new Vector3();

	protected override void Awake()
	{
		base.Awake ();
		this.Movable = true;

		this.useUnityAssignedMainCamera = true;
		this.fKeepOn = false;
		// The button's on and off states start and stop a drag.
		this.changeOnCallback = this.startMove;
		this.changeOffCallback = this.stopMove;
		this.touchCamera = Camera.main;
		shootRect = this.gameObject.GetComponent<SpriteRenderer> ();
	}	
	protected override void Start ()
	{
		base.Start ();
	}
	
	protected override void exec()
	{
		this.fKeepOn = false;
		Debug.Log ("==========================================================  EXE");
	
		base.exec ();
	}

	protected override void Update ()
	{
		base.Update ();
		// Dragging pauses during a pinch, so a two-finger gesture does not also move the frame.
		if(!this.isPinchStart && this.fKeepOn && this.Movable){
			this._nowPosition = this.getNowPosition ();
			var objPos = this._startObjPosition + this.getDeltaPosition ();
			this.gameObject.transform.parent.position = objPos;
		}


		//zoom
		Touch[] touches = Input.touches;
		if (touches.Length == 2 && this.Movable){
			if(!this.isPinchStart){
				this.isPinchStart = true;
				this.pinchDist = Vector3.Distance (touches [0].position, touches [1].position);
				Debug.LogWarning("isPinchStart. pos1="+touches[0].position+", pos2="+touches[1].position+", baseSize=" + this.renderTextureCamera.orthographicSize);
			}else{
				float nextDist = Vector3.Distance (touches [0].position, touches [1].position);
				// Example: fingers spreading 100 pixels in one frame at a deltaTime of 0.02, with
				// a rate of 0.13, add 0.26 to the orthographic size.
				float zoomSize = (nextDist - this.pinchDist) * this.pinchScaleRate * Time.deltaTime;
				this.renderTextureCamera.orthographicSize = Mathf.Max(this.renderTextureCamera.orthographicSize + zoomSize, this.minCameraScale);
				this.pinchDist = nextDist;
			}
		}else{
			this.isPinchStart = false;
		}

		if (this.Movable) {
			// 収まらない場合は縮小
			var pos = this.gameObject.transform.parent.position;
			var bounds = this.gameObject.GetComponent<SpriteRenderer>().bounds;
			var min = touchCamera.ViewportToWorldPoint(Vector3.zero);
			var max = touchCamera.ViewportToWorldPoint(Vector3.one);

			#region ベースのサイズが、タッチ可能範囲より大きい場合
			var spriteMinPos = bounds.min;
			var spriteMaxPos = bounds.max;
			var spriteWidth = spriteMaxPos.x - spriteMinPos.x;
			var viewWidth = max.x - min.x;
			// ベースのサイズが、タッチ可能範囲より大きい場合
			if (spriteWidth > viewWidth)
			{ 
				var scale = viewWidth / spriteWidth;
				renderTextureCamera.orthographicSize *= scale;
			}else{
				// Clamping the centre by the extents keeps the whole sprite bounds inside the
				// view.
				pos.x = Mathf.Clamp (pos.x, 
					min.x + bounds.extents.x,
					max.x - bounds.extents.x);
				pos.y = Mathf.Clamp (pos.y,
					min.y + bounds.extents.y,
					max.y - bounds.extents.y);

				this.gameObject.transform.parent.position = pos;
			}
			#endregion
		}

		this.FitRenderCamera();
	}

	public void FitRenderCamera()
	{
		this.FitRenderCamera(this.cursorOffsetScale);
	}

	public void FitRenderCamera(float cursorScale)
	{
		float scaleOffset = cursorScale;
		// Stored so the parameterless overload reuses the last scale. The ×10 applied when not
		// movable is not stored.
		this.cursorOffsetScale = cursorScale;
		if (!this.Movable) {
			scaleOffset *= 10f;
		}
		var renderMinPoint = renderTextureCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
		var renderMaxPoint = renderTextureCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
		var meshBound = shootRect.sprite.bounds;
		// Example: a render rect of 8x6 world units and a 4x3 sprite give a scale of (2, 2, 1)
		// times the offset.
		var afterScale = new Vector3((renderMaxPoint.x - renderMinPoint.x) / (meshBound.max.x - meshBound.min.x), 
			(renderMaxPoint.y - renderMinPoint.y) / (meshBound.max.y - meshBound.min.y), 1f) * scaleOffset;
		this.transform.localScale = afterScale;
	}

	public void startMove(GameObject button)
	{
		fKeepOn = true;
		Debug.Log ("==========================================================  ON");
		
		_startPosition = getNowPosition ();
		_nowPosition = getNowPosition ();
		_startObjPosition = this.gameObject.transform.parent.position;
	}

	public void stopMove(GameObject button)
	{
		Debug.Log ("==========================================================  OFF");
		fKeepOn = false;
	}

	/// <summary>
	/// Reads Input.touches[0], so at least one active touch is required.
	/// </summary>
	public Vector3 getNowPosition()
	{
		float x = 0.0f;
		float y = 0.0f;
		
		Touch[] touches = Input.touches;
		Touch touch1 = Input.touches[0];
		x = touch1.position.x;	
		y = touch1.position.y;	

		var v = touchCamera.ScreenToWorldPoint(new Vector3(x, y, 0) );
		Vector3 touchPoint = new Vector3(v.x, v.y, v.z);
		
		return new Vector3(touchPoint.x, touchPoint.y, touchPoint.z);
	}


	/// <summary>
	/// The drag offset from the press point in world units, which Update adds to the frame's
	/// starting position.
	/// </summary>
	public Vector3 getDeltaPosition()
	{
		return _nowPosition - _startPosition;
	}
}
