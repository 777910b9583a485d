// The shop and house cat scenes' entries: what their scene and prefab files would wire.

public static partial class Scenes {
	static partial void ShopTables() {
		prefabFields.UnionWith(new[] { "shopConfirmDialog", "completeDialog" });
		// the house cat scene: its menu of six slots (houseCat00..05, each a HouseCatSelectableItem it asks for)
		contents["houseCat"] = new[] { typeof(HouseCatMenu) };
		// a shop item's backboard sprite by item type, and its drag (ShopItem reads the list's scroll view's panel)
		wiring[typeof(ShopItem)] = c => {
			var item = (ShopItem)c;
			if (item.backBoardSpriteList.Count == 0) item.backBoardSpriteList.AddRange(Sprites("shopBackBoard", 10));
			c.GetComponent<UIDragScrollView>();
		};
	}
}
