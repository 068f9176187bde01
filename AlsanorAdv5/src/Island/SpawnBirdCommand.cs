/*
 * Spawns a bird of the stored type through the birds controller, then makes the aviary camera
 * follow the new bird's transform.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class SpawnBirdCommand : ICommand
    {
        private readonly BirdType birdType;

        public SpawnBirdCommand(BirdType birdType)
        {
            this.birdType = birdType;
        }

        [Inject]
        public BirdsController BirdsController { private get; set; }
        [Inject]
        public AviaryStateService AviaryStateService { private get; set; }

        public void Execute()
        {
            var bird = BirdsController.SpawnBird(birdType);
            // Must come after spawning, since the follow target is the bird that was just created.
            AviaryStateService.SetCameraFollowTarget(bird.transform);
        }
    }
}
