// The camera gacha, birth and self camera scenes: what their scene and prefab files would hold and wire.
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// Registers the camera gacha, birth and name-input entries in the shared contents,
	/// prefabFields and wiring tables. Each wiring action runs when a bare object with that
	/// component type wakes, through BareAwake.
	/// </summary>
	static partial void CameraTables() {
		// The cameraGacha scene's root gets one bare child per listed type, named after that type.
		contents["cameraGacha"] = new[] {
			typeof(ButtonCameraGachaOne), typeof(ButtonCameraGachaSR), typeof(ButtonCameraGachaList_Rare),
			typeof(ButtonCameraGachaList_SR), typeof(ButtonCameraGachaSelf), typeof(ButtonCameraGachaHome),
		};
		// A field named popupWindow becomes a template under the inactive prefabs root instead of
		// a child of its owner.
		prefabFields.Add("popupWindow");
		wiring[typeof(ButtonCameraGachaOne)] = c => ((ButtonCameraGachaOne)c).maskObj.SetActive(false);
		wiring[typeof(CameraGachaMain)] = c => {
			var main = (CameraGachaMain)c;
			main.cameraGachaLabelPrefab.AddComponent<CameraGachaLabel>();
			// the scene's controller points at the scene's main
			var go = new GameObject("CameraGachaController");
			go.transform.SetParent(main.transform, false);
			// The main is assigned before Fill runs. FillFields skips non-null fields, so
			// m_CameraGachaMain keeps this main instead of getting a new bare object.
			go.AddComponent<CameraGachaController>().m_CameraGachaMain = main;
			go.bare = true;
			Fill(go.GetComponent<CameraGachaController>());
		};
		wiring[typeof(BirthMain)] = c => ((BirthMain)c).birthPrefab.AddComponent<Birth>();
		// Three sprites named rarity0 to rarity2.
		wiring[typeof(BirthRarity)] = c => ((BirthRarity)c).raritySprite = Sprites("rarity", 3);
		wiring[typeof(UserCatNameInputWindow)] = c => {
			var w = (UserCatNameInputWindow)c;
			// unassigned: the window goes under the Panel
			Object.Destroy(w.parentGameObject);
			w.parentGameObject = null;
			Button(w.gameObject, "buttonYes", w.ToWindowCheckInputUserCatName);
		};
		wiring[typeof(UserCatNameInputConfirmWindow)] = c => {
			var w = (UserCatNameInputConfirmWindow)c;
			Button(w.gameObject, "buttonYes", w.ToWindowSendInputUserCatName);
			Button(w.gameObject, "buttonNo", w.Exit);
		};
		// The return button reloads the camera gacha scene through its data's init.
		wiring[typeof(CameraMain)] = c => Button(c.gameObject, "buttonReturn", () => LoadDataBase<CameraGachaData>.Instance.cameraGachaInit());
		wiring[typeof(cameraGachaListController)] = c => Button(c.gameObject, "buttonClose", ((cameraGachaListController)c).closeList);
	}
}
