/*
 * Releases a finished bird. Execute spawns a bird of the current type before the base incubation
 * command runs. The UpdateUserState override runs the base update and sends release tracking.
 * Then, in one save, it clears the bird in progress and adds the bird type.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Aviary
{
    public class FinishHatchingAndReleaseBirdCommand : FinishIncubationAndStartHatchingCommand
    {
        [Inject] public ITrackingService TrackingService { protected get; set; }

        public FinishHatchingAndReleaseBirdCommand(IsoItemState isoItem) : base(isoItem)
        {
        }

        public override void Execute()
        {
            var birdType = (BirdType) AviaryStateService.GetBird();
            InjectionService.Inject(new SpawnBirdCommand(birdType)).Execute();
            base.Execute();
        }

        protected override void UpdateUserState(BirdType birdType, int flowersToAdd)
        {
            base.UpdateUserState(birdType, flowersToAdd);
            // The name and bird id are read before the save that resets the bird in progress; a
            // name without a value is tracked as an empty string.
            var birdName = AviaryStateService.GetCurrentBirdName();

            SendTracking(birdName.HasValue ? birdName.Value : string.Empty, AviaryStateService.GetBird());

            GameStateService.Save(() =>
            {
                AviaryStateService.ResetBirdInProgress();
                AviaryStateService.AddBird(birdType);
            });
        }

        private void SendTracking(string birdName, int birdId)
        {
            var trackingParameters = new Dictionary<string, object>();
            trackingParameters.SafeAdd("user_action", "release_bird");
            trackingParameters.SafeAdd("bird_id", birdId);
            trackingParameters.SafeAdd("bird_name", birdName);
            TrackingService.Track("aviary", trackingParameters);
        }
    }
}
