// The collection, cat detail, dress list and dress-up scenes' entries: what their scene and prefab files would wire.
using UnityEngine;

public static partial class Scenes {
	// a SimpleModel's hit areas (colliderListN's order) and where they sit on the model, in world units
	static readonly (string name, float x, float y)[] modelHits = {
		("hitHead", 0, 1.6f), ("face", 0, 0.8f), ("neck", 0, 0.1f), ("breast", 0, -0.6f),
		("ear1", -1.1f, 2.3f), ("ear2", 1.1f, 2.3f), ("tail", 1.8f, -1.8f), ("abdomen", 0, -1.4f),
	};

	static partial void CollectionTables() {
		prefabFields.UnionWith(new[] { "textWindow", "lvUpEffect", "voiceReleaseEffect", "UIBuilder" });
		contents["collection"] = new[] { typeof(CollectionScrollList) };
		contents["dressList"] = new[] { typeof(DressScrollList) };
		// a list's scroll view (a plain object: a bare one would grow scroll bars and centerOnChild children)
		foreach (var t in new[] { typeof(ScrollListView), typeof(VoiceScrollListView), typeof(VoiceCategoryScrollListView) })
			wiring[t] = c => {
				foreach (Transform child in c.transform) if (child.name == "dragFrame") return;
				var frame = new GameObject("dragFrame");
				frame.transform.SetParent(c.transform, false);
				frame.AddComponent<UIPanel>();
				frame.AddComponent<UIScrollView>();
				if (c is VoiceScrollListView) frame.AddComponent<UICenterOnChild>();
			};
		wiring[typeof(CollectionScrollCatItem)] = c => c.GetComponent<SimpleButton>().onClickEvent.AddListener(((CollectionScrollCatItem)c).MoveCatDetail);
		wiring[typeof(CollectionMain)] = c => Button(c.gameObject, "buttonReturn", () => LoadDataBase<HomeData>.Instance.homeInit());
		wiring[typeof(CollectionCatDetailMain)] = c => {
			var m = (CollectionCatDetailMain)c;
			m.profileWindowPrefab.AddComponent<CatProfileWindow>();
			m.voiceWindowPrefab.AddComponent<CatVoiceListWindow>();
			Button(c.gameObject, "buttonReturn", () => LoadDataBase<CollectionData>.Instance.collectionInit());
		};
		wiring[typeof(CatProfileWindow)] = c => Button(c.gameObject, "buttonClose", () => Object.Destroy(c.gameObject));
		wiring[typeof(DressUpMain)] = c => Button(c.gameObject, "buttonReturn", () => LoadDataBase<HomeData>.Instance.homeInit());
		// the model's hit areas for the three sizes; only hit_<sizeType> is switched on
		wiring[typeof(SimpleModel)] = c => {
			var model = (SimpleModel)c;
			var lists = new Collider[3][];
			for (int size = 1; size <= 3; size++) {
				var hit = Bare("hit_" + size, c.transform);
				hit.SetActive(false);
				lists[size - 1] = new Collider[modelHits.Length];
				for (int i = 0; i < modelHits.Length; i++) {
					var area = Bare(modelHits[i].name, hit.transform);
					area.transform.localPosition = new Vector3(modelHits[i].x, modelHits[i].y);
					var box = area.AddComponent<BoxCollider>();
					box.size = new Vector3(1.4f, 0.6f, 0.2f);
					lists[size - 1][i] = box;
				}
			}
			model.colliderList1 = lists[0];
			model.colliderList2 = lists[1];
			model.colliderList3 = lists[2];
		};
		// the level's digit sprites (a digit shows the one PicNum sets, none is pending)
		wiring[typeof(PicNum)] = c => {
			var n = (PicNum)c;
			n.numSprite = Sprites("num", 10);
			n.number1.nextSprite = n.number2.nextSprite = n.number3.nextSprite = null;
		};
	}
}
