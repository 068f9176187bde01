/*
 * Holds the references an IsoItemUIController drives. Each Unity frame it forwards to OnUpdate,
 * where the controller reads Desaturation.
 */
using System;
using Alsanor.Adv5.Core;
using UnityEngine;

namespace Alsanor.Adv5.Shared
{
    public class IsoItemUIView : MonoBehaviour
    {
        public float Desaturation;
        public CanvasGroup ItemContainer;
        public ColorFxImage ItemImage;
        public IsoItemUIGroundView groundView;
        public IsoItemUIConnectableView IsoItemUIConnectableView;
        public LoadingProgressView LoadingProgressPrefab;

        /// <summary>
        /// Created at runtime by the controller, so it is kept out of serialization.
        /// </summary>
        [NonSerialized] public ColorFxImage AnimationImage = null;

        public Action OnUpdate { get; set; }

        public void Update()
        {
            OnUpdate.SafeInvoke();
        }
    }
}
