/*
 * Holds the inspector-assigned FloatingFriendItem prefab reference for floating friend entries.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island {
    public class FloatingFriendView : MonoBehaviour {
        public FloatingFriendItem friendPrefab;
    }
}
