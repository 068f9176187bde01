/*
 * Holds inspector-assigned references for one floating friend entry: its picture, animation
 * container, world-position follower and canvas group.
 */
using Alsanor.Adv5.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island {
    public class FloatingFriendItem : MonoBehaviour {
        public Image UserPicture;
        public RectTransform AnimationContainer;
        public UIFollowWorldPosition FollowWorldPosition;
        public CanvasGroup CanvasGroup;
    }
}
