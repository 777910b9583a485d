/*
 * Keeps one instance per type. The first object to call InstanceCheckOnAwake becomes Instance,
 * later ones destroy their own object, and OnDestroy clears Instance so the next scene's object
 * can take over.
 */
using UnityEngine;

// シーン内にだけ存在するシングルトン. 継承先のAwakeでInstanceCheckOnAwakeを呼ぶ
public class SingletonSceneLocalObject<T> : MonoBehaviour where T : SingletonSceneLocalObject<T> {
	public static T Instance { get; private set; }

	// 既に別のインスタンスがあれば自分を消す
	protected void InstanceCheckOnAwake() {
		if (Instance != null && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = (T)this;
	}

	protected virtual void OnDestroy() {
		if (Instance == this) {
			Instance = null;
		}
	}
}
