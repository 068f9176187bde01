namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Star and mastery boxes the player holds, over the saved StarBoxState. Opened mastery boxes
    /// are counted; at the drop threshold the next one drops an iso item and the count restarts.
    /// </summary>
    public class StarBoxStateService
    {
        [Inject] public StarBoxConfigService StarBoxConfigService { private get; set; }

        public StarBoxState State { get; protected set; }

        public void Init(StarBoxState state)
        {
            State = state;
        }

        public int GetAmount(BoxType type)
        {
            return type == BoxType.MasteryBox ? State.MasteryBoxes : State.StarBoxes;
        }

        public void Add(BoxType type, int amount)
        {
            if (type == BoxType.MasteryBox)
            {
                State.MasteryBoxes += amount;
            }
            else
            {
                State.StarBoxes += amount;
            }
        }

        /// <summary>
        /// Takes boxes out; never below zero. Returns false when there are not enough.
        /// </summary>
        public bool Consume(BoxType type, int amount = 1)
        {
            if (GetAmount(type) < amount) return false;

            Add(type, -amount);
            if (type == BoxType.MasteryBox)
            {
                State.MasteryBoxesCount += amount;
            }

            return true;
        }

        public void SetMasteryCounter(int count)
        {
            State.MasteryBoxesCount = count;
        }

        public virtual bool ShouldDropIsoItem()
        {
            return State.MasteryBoxesCount >= StarBoxConfigService.DropIsoItemThreshold;
        }

        /// <summary>
        /// An iso item dropped: counting starts over.
        /// </summary>
        public void ResetMasteryCounter()
        {
            State.MasteryBoxesCount = 0;
        }
    }
}
