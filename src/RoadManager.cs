using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a set of used road slots so the same road is not picked again until the marks are cleared.
/// </summary>
public class RoadManager : MonoBehaviour {

	public static RoadManager self;

	public GameObject[] roads; // the only roads to generate randomly
	public bool[] usedSign; // whether a road has been generated
	public int usedCount; // how many roads has been generated

	void Awake() {
		self = this;
		usedSign = new bool[roads.Length];
		reset();
	}

	// reset sign
	void reset() {
		usedCount = 0;
		for (int i = 0; i < usedSign.Length; i++) {
			usedSign[i] = false;
		}
	}

	/* Select an unused road to generate next
	 */
	public void generateNextRoad(List<NewRoadInfo> _infos) {
		_infos.Add(generateRoad());
	}

	/* Generate a road randomly
	 */
	NewRoadInfo generateRoad() {
		// roads must not be empty, or the indexing below fails.
		int id = Random.Range(0, roads.Length);
		while (usedSign[id]) {
			id = Random.Range(0, roads.Length);
		}
		// mark it
		usedCount++;
		usedSign[id] = true;
		// Clearing every mark once over half are used keeps the rejection loop above from spinning
		// forever; with 6 roads the reset follows the 4th pick.
		if (usedCount > roads.Length / 2) {
			reset();
		}

		// return its tag
		return new NewRoadInfo {
			Tag = roads[id].name
		};
	}
}
