/*
 * Restricts an NGUI scroll view to drags that run close to an allowed axis. Reload switches the
 * view to Custom movement and remembers its original mode and movement vector. A drag start hooks
 * MoveCheck into Update, which compares the mouse direction with each axis and enables only the
 * axes within limitMaxAngle. MoveCheck unhooks itself once the mouse has moved or the drag ends.
 */
using UnityEngine;
using System;

public class SwipeAngleLimitter : MonoBehaviour 
{
	/// <summary>
	/// 制限対象のクラス
	/// </summary>
	public UIScrollView targetScrollView;

	/// <summary>
	/// スワイプの最大角度
	/// </summary>
	public float limitMaxAngle = 30f;

	/// <summary>
	/// 移動可能な最大値
	/// </summary>
	public float maxMovementPower = 1f;

	/// <summary>
	/// 更新処理
	/// </summary>
	private event Action onUpdate;

	/// <summary>
	/// 入力されていたUIScrollViewの移動情報
	/// </summary>
	private UIScrollView.Movement cachedMovement;

	/// <summary>
	/// mouseが移動する前の位置情報
	/// </summary>
	private Vector3 _preMousePos;

	/// <summary>
	/// ユーザ設定の移動情報
	/// </summary>
	private Vector2 cachedMovementValue;

	/// <summary>
	/// 移動に制限を掛けられるUIScrollViewの移動情報
	/// </summary>
	private Vector2 limitMovement;

	/// <summary>
	/// 立ち上がり
	/// </summary>
	protected virtual void Start()
	{
        _preMousePos = Input.mousePosition;
        //マウスが動いてることにしておく
        _preMousePos.x += 1f;
        Reload();
	}

	/// <summary>
	/// 移動情報の再読み込みを行います
	/// </summary>
	public virtual void Reload()
	{
		if (targetScrollView == null)
		{
			targetScrollView = this.gameObject.GetComponent<UIScrollView>();        
		}

		//カスタム設定の場合はデフォルトの移動情報を取らない
		if (targetScrollView.movement == UIScrollView.Movement.Custom)
		{
			cachedMovementValue = targetScrollView.customMovement;
		}
		else if (targetScrollView.movement == UIScrollView.Movement.Horizontal)
		{
			cachedMovementValue = new Vector2(maxMovementPower, 0f);
		}
		else if (targetScrollView.movement == UIScrollView.Movement.Vertical)
		{
			cachedMovementValue = new Vector2(0f, maxMovementPower);
		}
		else if (targetScrollView.movement == UIScrollView.Movement.Unrestricted)
		{
			cachedMovementValue = new Vector2(maxMovementPower, maxMovementPower);
		}
		// The original mode is saved before the view is forced to Custom, because MoveCheck uses
		// it to decide which axes to test.
		cachedMovement = targetScrollView.movement;
		targetScrollView.movement = UIScrollView.Movement.Custom;
		targetScrollView.customMovement = cachedMovementValue;
		limitMovement = Vector2.zero;

		//ドラッグした時に監視を行う
		targetScrollView.onDragStarted += () => {
            // The null check keeps MoveCheck from being added twice during one drag.
            if (onUpdate == null)
            {
                onUpdate += MoveCheck;
            }
		};
    }

	/// <summary>
	/// 更新処理、周囲を見たい時Updateに書いてると楽です
	/// </summary>
	protected virtual void Update()
	{
		if (onUpdate != null)
		{
			onUpdate();
		}
        // This is updated after the check, so MoveCheck always compares this frame's mouse
        // position with the previous frame's.
        _preMousePos = Input.mousePosition;
	}

	//フレームごとのスクロールの動きを見て、あと何ピクセル動かせるか見ておく
	private void MoveCheck()
	{
		//0除算回避
        limitMovement = Vector2.one * 1e-05f;
		var afterMousePos = Input.mousePosition;
		Vector3 dir = (afterMousePos -_preMousePos).normalized;

		//コントロール方向取る
		if (cachedMovement != UIScrollView.Movement.Vertical)
		{
			var angleRateRight = Vector2.Angle(dir, Vector2.right);
			var angleRateLeft = Vector2.Angle(dir, -Vector2.right);

			// Example with limitMaxAngle 30: a move of (1, 0.3) is about 17 degrees from right, so
			// x is allowed. It is about 73 degrees from up, so y keeps the tiny value.
			if (Mathf.Abs(angleRateRight) <= limitMaxAngle || Mathf.Abs(angleRateLeft) <= limitMaxAngle)
			{
				limitMovement.x = cachedMovementValue.x;
			}
		}
		
		if (cachedMovement != UIScrollView.Movement.Horizontal)
		{
			var angleRateUp = Vector2.Angle(dir, Vector2.up);
			var angleRateDown = Vector2.Angle(dir, -Vector2.up);
			
			if (Mathf.Abs(angleRateUp) <= limitMaxAngle || Mathf.Abs(angleRateDown) <= limitMaxAngle)
			{
				limitMovement.y = cachedMovementValue.y;
			}
		}

		//移動量反映
		targetScrollView.customMovement = limitMovement;

        // The limit is fixed by the first frame with mouse movement, or by the end of the drag.
        // customMovement then keeps that value for the rest of the drag.
        if ( (Input.mousePosition - _preMousePos).sqrMagnitude > 1e-05f || !targetScrollView.isDragging )
        {
			onUpdate = null;
		}
	}
}
