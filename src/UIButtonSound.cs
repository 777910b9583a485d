/*
 * On Awake, subscribes to this object's UIButton click event so that each click plays the sound
 * effect mapped from the chosen type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIButtonSound : MonoBehaviour {
	public enum Type {
		SHORT = 0,
		LONG  = 1,
		WINDOW= 2,
		BACK  = 3,
		SHUTTER=4,
	};

	/// <summary>
	/// Every sound lookup by type reads this table, and each of the five Type values has an entry.
	/// </summary>
	private static readonly IDictionary<Type, SEConst> senames = new Dictionary<Type, SEConst> {
		{Type.SHORT,  SEConst.SE_BUTTON_SHORT},
		{Type.LONG,   SEConst.SE_BUTTON_LONG},
		{Type.WINDOW, SEConst.SE_OPEN_WINDOW},
		{Type.BACK  , SEConst.SE_BUTTON_CANCEL	},
		{Type.SHUTTER,SEConst.SE_CAM_SHUTTER	}
	};

	public Type    type;
	public SEConst dbg_SEConst {
		get {return senames[type];}
	}

	void Awake() {
		EventDelegate.Add(GetComponent<UIButton>().onClick, playSound);
	}

	private void playSound() {
		UtilSound.playVolumeSE( senames[type] );
	}
}
