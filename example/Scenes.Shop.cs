// The shop and house cat scenes' entries: what their scene and prefab files would wire.
using UnityEngine;

public static partial class Scenes {
	static partial void ShopTables() {
		prefabFields.UnionWith(new[] { "shopConfirmDialog", "completeDialog" });
		// the house cat scene: its menu of six slots (houseCat00..05, each a HouseCatSelectableItem it asks for)
		contents["houseCat"] = new[] { typeof(HouseCatMenu) };
		// a scroll view's centerOnChild is set by a UICenterOnChild of the scene, never grown as a bare child: such a
		// child would grow scroll views (and their centerOnChild) up its bare parents without end
		wiring[typeof(UICenterOnChild)] = c => {
			if (c.name == "centerOnChild" && c.gameObject.GetComponents<UIScrollView>().Length == 0) c.gameObject.SetActive(false);
		};
		// a shop item's backboard sprite by item type, and its drag (ShopItem reads the scroll view's panel)
		wiring[typeof(ShopItem)] = c => {
			var item = (ShopItem)c;
			if (item.backBoardSpriteList.Count == 0) item.backBoardSpriteList.AddRange(Sprites("shopBackBoard", 10));
			// its scroll view is the list's (ScrollListView.AddScrollItem), not a bare one of its own
			var drag = c.GetComponent<UIDragScrollView>();
			Object.Destroy(drag.scrollView.gameObject);
			drag.scrollView = null;
		};
	}
}
