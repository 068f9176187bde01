/*
 * Scene root for island construction that holds the prefab lists for initial, upgrade and landmark
 * constructions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island {
	public class IslandConstructionRoot : SceneRoot<IslandConstructionRoot, IslandConstructionController> {
		public List<GameObject> InitialConstructionPrefabs;
		public List<GameObject> UpgradeConstructionPrefabs;
		public List<GameObject> LandmarkConstructionPrefabs;
	}
}
