/*
 * Extension helpers on Unity transforms. They set single position coordinates in local or world
 * space, clear children and UI listeners, apply a layer down a hierarchy and insert a child at a
 * sorted sibling position. They also collect or find components among children and copy
 * LayoutElement sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Core
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Sets the z value of local position to zero.
        /// </summary>
        public static void SetLocalZValueToZero(this Transform transform)
        {
            transform.SetLocalZ(0);
        }

        /// <summary>
        /// The same, called by name where the class is imported with using static.
        /// </summary>
        public static void SetLocalZValueToZero(RectTransform transform)
        {
            transform.SetLocalZ(0);
        }

        public static void SetLocalX(this Transform transform, float x)
        {
            // localPosition returns a Vector3 copy, so the coordinate is changed on the copy and
            // assigned back. Assigning transform.localPosition.x directly does not compile.
            var localPosition = transform.localPosition;
            localPosition.x = x;
            transform.localPosition = localPosition;
        }

        public static void SetLocalY(this Transform transform, float y)
        {
            var localPosition = transform.localPosition;
            localPosition.y = y;
            transform.localPosition = localPosition;
        }

        public static void SetLocalZ(this Transform transform, float z)
        {
            var localPosition = transform.localPosition;
            localPosition.z = z;
            transform.localPosition = localPosition;
        }

        public static void SetWorldX(this Transform transform, float x)
        {
            var worldPosition = transform.position;
            worldPosition.x = x;
            transform.position = worldPosition;
        }

        public static void SetWorldY(this Transform transform, float y)
        {
            var worldPosition = transform.position;
            worldPosition.y = y;
            transform.position = worldPosition;
        }

        public static void SetWorldZ(this Transform transform, float z)
        {
            var worldPosition = transform.position;
            worldPosition.z = z;
            transform.position = worldPosition;
        }

        public static void RemoveChildren(this Transform transform)
        {
            // Object.Destroy takes effect at the end of the frame. Enumerating the children while
            // destroying them is therefore allowed, and they still count as children until then.
            foreach (Transform t in transform)
            {
                UnityEngine.Object.Destroy(t.gameObject);
            }
        }

        public static void RemoveAllButtonListeners(this Transform transform)
        {
            // The true argument includes inactive objects. The search covers the transform itself
            // as well as all its descendants.
            var buttons = transform.GetComponentsInChildren<Button>(true);
            foreach (var b in buttons)
                b.onClick.RemoveAllListeners();
        }

        public static void RemoveAllPointerListeners(this Transform transform)
        {
            var pointerListeners = transform.GetComponentsInChildren<PointerListener>(true);
            foreach (var listener in pointerListeners)
                listener.RemoveAllListeners();
        }

        public static void RemoveAllPointerListeners(this MonoBehaviour behaviour)
        {
            RemoveAllPointerListeners(behaviour.transform);
        }

        public static void RemoveAllButtonListeners(this MonoBehaviour behaviour)
        {
            RemoveAllButtonListeners(behaviour.transform);
        }

        /// <summary>
        /// <see cref="https://docs.unity3d.com/ScriptReference/GameObject-layer.html"/>
        /// </summary>
        public static void SetLayer(this Transform transform, int layer)
        {
            transform.gameObject.layer = layer;
            foreach (Transform t in transform)
            {
                // Recurses depth-first, so every descendant, not just the direct children, gets
                // the layer.
                t.SetLayer(layer);
            }
        }

        /// <summary>
        /// Sets a parent and sorts between the siblings
        /// </summary>
        public static void SetParentSortedInHierarchy(this Transform transform, Transform parent,
            Func<Transform, Transform, bool> sortingFunc)
        {
            if (!transform || !parent)
                return;

            if (transform.parent != parent)
            {
                // SetParent places the transform as the last child, so in both branches it starts
                // at the end of the sibling list.
                transform.SetParent(parent);
            }
            else
            {
                transform.SetAsLastSibling();
            }

            // Insertion step walking backwards from the sibling just before the transform. When
            // sortingFunc(transform, other) returns true, the transform stays right after that
            // sibling. Otherwise the sibling moves to the transform's index, shifting the
            // transform one place up. For children A, B, C plus T, if only sortingFunc(T, B) is
            // true, the order becomes A, B, T, C. If it never returns true, T ends up first.
            for (var i = parent.childCount - 2; i >= 0; i--)
            {
                var otherChild = parent.GetChild(i);

                if (otherChild && sortingFunc.Invoke(transform, otherChild))
                    return;

                otherChild.SetSiblingIndex(transform.GetSiblingIndex());
            }
        }

        public static List<T> GetComponentsInFirstChildren<T>(this Transform transform)
        {
            // Holds one entry per direct child in sibling order, including children that lack T.
            // Grandchildren are not searched.
            var list = new List<T>();

            for (var i = 0; i < transform.childCount; i++)
            {
                list.Add(transform.GetChild(i).GetComponent<T>());
            }

            return list;
        }

        public static void CopyLayoutElementFrom(this Transform transform, LayoutElement other)
        {
            // Only the six size values are copied; other LayoutElement settings on the target stay
            // as they were.
            var layoutElement = transform.GetOrAddLayoutElement();
            layoutElement.minWidth = other.minWidth;
            layoutElement.minHeight = other.minHeight;
            layoutElement.flexibleWidth = other.flexibleWidth;
            layoutElement.flexibleHeight = other.flexibleHeight;
            layoutElement.preferredWidth = other.preferredWidth;
            layoutElement.preferredHeight = other.preferredHeight;
        }

        public static void SetChildrenActive(this Transform transform, bool active)
        {
            // Direct children only. Deeper objects keep their own active flag but follow their
            // parent's state in the hierarchy.
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(active);
            }
        }

        private static LayoutElement GetOrAddLayoutElement(this Transform transform)
        {
            var component = transform.GetComponent<LayoutElement>();
            if (component == null)
            {
                component = transform.gameObject.AddComponent<LayoutElement>();
            }

            return component;
        }

        public static Transform Find(this Transform transform, string name, bool includeInactive)
        {
            // Transform.Find takes a path of child names, while this matches the exact name
            // anywhere in the subtree, including the transform itself. It returns the first match,
            // or null.
            return transform.GetComponentsInChildren<Transform>(includeInactive).FirstOrDefault(t => t.name == name);
        }

        /// <summary>
        /// Sets the anchored position in case the type is a <see cref="RectTransform">RectTransform</see>. (Used for testing purposes)
        /// </summary>
        /// <example>If an images parent is a UI element, it has to be a RectTransform.</example>
        /// <returns>True in case the type could be cast to RectTransform</returns>
        public static bool TrySetAnchoredPosition(this Transform transform, Vector2 anchordedPosition)
        {
            if (transform is RectTransform rectTransform)
            {
                rectTransform.anchoredPosition = anchordedPosition;
                return true;
            }

            return false;
        }
    }
}
