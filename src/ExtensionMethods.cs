/*
 * Transform and int helpers: a depth-first search for a descendant by name, and left zero padding
 * for display.
 */
using UnityEngine;

public static class ExtensionMethods {
	// 子孫から名前で探す(深さ優先). 無ければ直下をFindする
	public static Transform FindDeepChild(this Transform parent, string name) {
		// The Find fallback also resolves a path such as "a/b", which the name search never
		// matches.
		return search(parent, name) ?? parent.Find(name);
	}

	private static Transform search(Transform parent, string name) {
		foreach (Transform child in parent) {
			if (child.name == name) {
				return child;
			}
			Transform found = search(child, name);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	// n桁になるよう0で埋める
	public static string fillZero(this int value, int digitNum) {
		// For example, 7.fillZero(2) gives "07", while longer values are not cut: 123.fillZero(2)
		// stays "123".
		return value.ToString().PadLeft(digitNum, '0');
	}
}
