/*
 * Holds the bird camera, the flock views and the aviary spawn point for the controller.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class BirdsRoot : SceneRoot<BirdsRoot, BirdsController>
    {
        public Camera Camera;
        public FlockView[] FlockView;

        public Transform AviaryPosition;
    }
}
