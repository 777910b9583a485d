/*
 * Defines three integer codes for full, partial or disabled hit handling.
 */
using UnityEngine;

public class HitStatus
{
	public const int HIT_STATUS_FALSE = 0;				// 当たり判定その他全て不可
	public const int HIT_STATUS_TRUE = 1;				// 当たり判定その他全てOK
	public const int HIT_STATUS_SWIPE_FINISH = 2;		// 移動できないが当たり判定とコライダー操作はOK

};
