/*
 * Sets up a combine puzzle of two pickups and the outcome they combine into. Init wraps the three
 * scene items as pickup components. It makes both inputs start when this component begins, with
 * the outcome as their combinable result, and it lets the outcome's completion complete the whole.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Assertions;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class SimpleCombinePickupsComponent : AdventureComponent, ITrackingCheckpoint
    {
        [Inject]
        public InjectionService InjectionService { private get; set; }

        public TrackingCheckpoint TrackingCheckpoint { get; private set; }
        public List<SimplePickupComponent> Pickups { get; private set; }

        public void Init(SimpleCombinePickup pickupA, SimpleCombinePickup pickupB, SimpleCombinePickup outcome, bool isTrackingCheckpoint)
        {
            CreateInternalComponents(new[] { pickupA, pickupB, outcome});
            SetupInternalComponents();

            TrackingCheckpoint = new TrackingCheckpoint(isTrackingCheckpoint);
        }

        private void CreateInternalComponents(IEnumerable<SimpleCombinePickup> internalPickups)
        {
            // Reusing the list lets Init run again without keeping pickups from an earlier call.
            if (Pickups == null)
            {
                Pickups = new List<SimplePickupComponent>();
            }
            else
            {
                Pickups.Clear();
            }

            foreach (SimpleCombinePickup pickup in internalPickups)
            {
                Pickups.Add(InjectionService.Inject(new SimplePickupComponent(pickup.SceneItem, string.Empty, true, false, pickup.InventoryImage)));
            }
        }

        private void SetupInternalComponents()
        {
            for (int i = 0; i < Pickups.Count; i++)
            {
                // With three pickups, indices 0 and 1 are the inputs and index 2, the last, is the
                // outcome.
                bool isCombinale = (i < Pickups.Count - 1);

                if (isCombinale)
                {
                    SimplePickupComponent outcome = Pickups.Last();

                    Pickups[i].SetCombinableResult(outcome);
                    AddBeginCommand(InjectionService.Inject(new ActivateSimpleComponentCommand(Pickups[i])));
                }
                else
                {
                    Pickups[i].OnComplete = delegate { Complete(); };   
                }
            }
        }

        public override void Complete()
        {
            // Clearing the outcome's handler stops a later completion of it from completing this
            // component a second time.
            Pickups.Last().OnComplete = null;
            TrackingCheckpoint.Trigger();
            base.Complete();
        }
    }
}
