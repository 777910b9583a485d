/*
 * Runs queued callbacks strictly one at a time. exec starts the first, and each task must call
 * delete when it finishes to start the next. Load tasks call delete themselves after their
 * callback.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

// 素材読み込みなどの処理を1つずつ順に実行する. 各処理は終わったらdelete()を呼ぶ
public class TaskAsset {
	private Queue<VoidCallback> tasks = new Queue<VoidCallback>();

	public void add(VoidCallback task) {
		tasks.Enqueue(task);
	}

	// AssetBundleを読む処理を追加(fileNameが空ならバンドルごと)
	public void addLoadTask(LoadAssetBundle.AssetBundleType type, string fileName, Action<Object> func) {
		add(() => SceneBase.loadAssetbundle.loadAsset(type, fileName, (asset) => {
			func(asset);
			delete();
		}));
	}

	public void exec() {
		next();
	}

	// 実行中の処理が終わった
	public void delete() {
		next();
	}

	private void next() {
		if (tasks.Count > 0) {
			// A task that never calls delete stalls the queue; an empty queue just returns.
			tasks.Dequeue()();
		}
	}
}
