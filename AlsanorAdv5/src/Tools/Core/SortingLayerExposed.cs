/*
 * Defines an empty MonoBehaviour component that adds no fields or behaviour beyond what
 * MonoBehaviour itself provides.
 */
using UnityEngine;

namespace Alsanor.Adv5.Tools.Core {
	public class SortingLayerExposed : MonoBehaviour {
	}
}
