using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Clubs
{
    /// <summary>
    /// Helpers for the club screens' views: an active copy of a (hidden) prototype view under a
    /// parent, and showing or hiding a whole list of views.
    /// </summary>
    public static class ComponentExtensions
    {
        public static T Clone<T>(this T prototype, Transform parent) where T : Component
        {
            T copy = Object.Instantiate(prototype, parent);
            copy.gameObject.SetActive(true);
            return copy;
        }

        public static void SetActive<T>(this IEnumerable<T> views, bool active) where T : Component
        {
            foreach (T view in views)
            {
                view.gameObject.SetActive(active);
            }
        }
    }
}
