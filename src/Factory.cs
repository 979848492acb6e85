using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Object pool of the game scene, keyed by prefab name. An inactive pooled object is free; callers
/// activate what they get and deactivate it to give it back.
/// </summary>
public class Factory : MonoBehaviour {

	public GameObject[] prefabs;

	Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

	/// <summary>
	/// Hands out an inactive copy of the prefab with that name, making a new one when none is free;
	/// null when no prefab has that name.
	/// </summary>
	public GameObject GetObject(string name) {
		List<GameObject> list;
		if (!pool.TryGetValue(name, out list)) {
			list = new List<GameObject>();
			pool[name] = list;
		}
		foreach (GameObject o in list) {
			if (o != null && !o.activeSelf)
				return o;
		}
		foreach (GameObject prefab in prefabs) {
			if (prefab.name != name)
				continue;
			GameObject copy = Instantiate(prefab);
			copy.name = name;
			copy.SetActive(false);
			copy.transform.parent = transform;
			list.Add(copy);
			return copy;
		}
		Debug.Log("Factory: no prefab named " + name);
		return null;
	}

	public void Clean() {
		Clean(false);
	}

	/// <summary>
	/// Takes the pooled objects back: each is deactivated and put back under the factory. With
	/// keepActive the objects still active in the scene (the power arrow's flight, its coins and
	/// clouds) stay out; only those already inactive, such as objects left under a released piece,
	/// are taken back.
	/// </summary>
	public void Clean(bool keepActive) {
		foreach (List<GameObject> list in pool.Values) {
			foreach (GameObject o in list) {
				if (o == null || (keepActive && o.activeInHierarchy))
					continue;
				o.SetActive(false);
				o.transform.parent = transform;
			}
		}
	}
}
