/*
 * Holds the three bar prefabs and the container that progress bars are created in.
 */
using UnityEngine;

namespace Alsanor.Adv5.Shared
{
    public class ProgressView : MonoBehaviour
    {
        public BarView StartBarPrefab;
        public BarView BarPrefab;
        public BarView EndBarPrefab;
        public RectTransform Container;
    }
}
