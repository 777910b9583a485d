/*
 * Keeps one object in a list active and the rest inactive, stepping forward through the list and
 * wrapping from the last back to the first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class ActiveManager : MonoBehaviour {
	public List<GameObject> targets;

	public void setUnique(GameObject target, bool active) {
		setAll(!active);
		target.SetActive(active);
	}

	public void setAll(bool active) {
		targets.ForEach(target => {
			target.SetActive(active);
		});
	}

	public void uniqueActiveFirst() {
		setUnique(targets[0], true);
	}

	public void uniqueActiveNext() {
		// Needs at least one target active in the hierarchy.
		GameObject first = targets.Where(x => x.activeInHierarchy).First();
		// Example: with 3 targets and index 2 active, (2 + 1) % 3 gives index 0.
		GameObject next  = targets[(targets.IndexOf(first) + 1) % targets.Count];
		setUnique(next, true);
	}
}
