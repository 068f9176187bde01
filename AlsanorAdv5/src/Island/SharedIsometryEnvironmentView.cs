/*
 * Holds each island's scene references for the shared environment and runs UpdateAction every
 * frame. UpdateAction does nothing until a controller assigns its own update.
 */
using System;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class SharedIsometryEnvironmentView : MonoBehaviour
    {
        public Action UpdateAction = () => { };
        
        public BoxCollider2D InteractionBoundsReference;
        public Camera CameraReference;
        public IsometryWaterView IsometryWaterView;
        public IsometryRegionsView IsometryRegionsView;

        private void Update()
        {
            UpdateAction?.Invoke();
        }
    }
}
