// The invite code, serial code and profile screens' entries: what their scene and prefab files would wire.
// No line of the game opens the invite and serial screens; here two buttons of the home UI open them.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes {
	static partial void CodeTables() {
		// the home UI holds the profile button and the two openers (after the home area's own wiring)
		wiring.TryGetValue(typeof(HomeMain), out var home);
		wiring[typeof(HomeMain)] = c => {
			home?.Invoke(c);
			var ui = ((HomeMain)c).homeUIPrefab;
			Bare("ButtonProfile", ui.transform).AddComponent<ButtonProfile>();
			Opener(ui, "buttonInviteCode", typeof(InviteCodeMain));
			Opener(ui, "buttonSerialCode", typeof(SerialCodeMain));
		};

		// windows: select, my code, input, input done; each field sits in the window its prefix names
		wiring[typeof(InviteCodeMain)] = c => {
			var m = (InviteCodeMain)c;
			foreach (var name in new[] { "w1", "w11", "w12", "w121" })
				m.activeManager.targets.Add(Bare(name, m.activeManager.transform));
			foreach (var name in new[] { "enabled", "disabled" })
				m.spriteInputInviteCode.targets.Add(Bare(name, m.spriteInputInviteCode.transform));
			foreach (var t in m.transform.Cast<Transform>().ToList())
				if (t.name.StartsWith("w1")) t.SetParent(m.activeManager.transform.Find(t.name.Split('_')[0]), false);
			EventDelegate.Add(m.w1_buttonMyInvite.onClick, m.toWindowMyInvite);
			EventDelegate.Add(m.w1_buttonInputInviteCode.onClick, m.toWindowInputInvite);
			var w = m.activeManager.targets;
			Button(w[0], "buttonClose", m.exit);
			Button(w[1], "buttonCopy", m.copyToClipboard);
			Button(w[1], "buttonLine", m.inviteByLine);
			Button(w[1], "buttonTwitter", m.inviteByTwitter);
			Button(w[1], "buttonBack", m.toWindowSelect);
			Button(w[2], "buttonSend", m.toWindowInputInviteResult);
			Button(w[2], "buttonBack", m.toWindowSelect);
			Button(w[3], "buttonOk", m.exit);
		};
		wiring[typeof(SerialCodeMain)] = c => {
			var m = (SerialCodeMain)c;
			Button(m.gameObject, "buttonSend", m.ToWindowSendInputSerialCode);
			Button(m.gameObject, "buttonClose", m.Exit);
		};
	}

	// a home UI button that opens a screen made from its prefab (an NGUI event delegate: kept by Instantiate)
	static void Opener(GameObject ui, string name, Type screen) {
		var prefab = Reference(screen.Name + "Prefab", true, null);
		prefab.AddComponent(screen);
		EventDelegate.Add(Bare(name, ui.transform).AddComponent<NGUIButtonBase>().onClick, () => UnityEngine.Object.Instantiate(prefab));
	}
}
