/*
 * Marks an object tied to the region at (RegionX, RegionY); Origin is set only once Start runs.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island {
    public class RegionDependency : MonoBehaviour
    {
        public int RegionX;
        public int RegionY;

        public IntVector Origin { get; private set; }

        void Start() {
            Origin = new IntVector(RegionX, RegionY);
        }
    }
}
