using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// A tapped pickup is taken: it leaves the scene for its inventory slot (or, when it is shown
    /// as a note, for the note UI), and its step is done.
    /// </summary>
    public class CollectPickupCommand : ICommand
    {
        readonly PickupComponent pickup;

        [Inject]
        public SlotsController SlotsController { private get; set; }

        [Inject]
        public AdventureUIController AdventureUIController { private get; set; }

        [Inject]
        public AdventureHintController AdventureHintController { private get; set; }

        [Inject]
        public AudioService AudioService { private get; set; }

        public CollectPickupCommand(PickupComponent pickup)
        {
            this.pickup = pickup;
        }

        public void Execute()
        {
            if (!pickup.IsActive)
            {
                return;
            }

            pickup.Hide();
            AdventureHintController.RemoveHint(pickup.Item);
            if (string.IsNullOrEmpty(pickup.NoteText))
            {
                SlotsController.Collect(pickup);
            }
            else
            {
                AdventureUIController.DisplayNote(pickup.NoteText);
            }

            AudioService.PlaySFX(AudioId.adv_manipulate_scene);
            pickup.Complete();
        }
    }
}
