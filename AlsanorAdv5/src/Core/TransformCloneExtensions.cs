using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Copies of a prototype object placed beside it in the hierarchy.
    /// </summary>
    public static class TransformCloneExtensions
    {
        /// <summary>
        /// A copy of the transform under the same parent; the copy is active when asked, and keeps
        /// the prototype's world position when asked, else its local one.
        /// </summary>
        public static Transform CloneInHierarchy(this Transform prototype, bool active, bool worldPositionStays = true)
        {
            var clone = Object.Instantiate(prototype.gameObject).transform;
            clone.SetParent(prototype.parent, worldPositionStays);
            if (!worldPositionStays)
            {
                clone.localPosition = prototype.localPosition;
                clone.localScale = prototype.localScale;
            }
            else
            {
                clone.position = prototype.position;
            }
            clone.gameObject.SetActive(active);
            return clone;
        }
    }
}
