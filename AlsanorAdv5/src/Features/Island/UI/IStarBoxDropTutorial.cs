using System.Collections;
using Alsanor.Adv5.Island;

namespace Features.Island.UI
{
    /// <summary>
    /// A tutorial about a card that a star box drops: StarBoxDropTutorialController waits for that
    /// card's flip, then starts it, or cancels it.
    /// </summary>
    public interface IStarBoxDropTutorial
    {
        StarBoxCardController StarboostCard { get; }

        IEnumerator StartTutorial();

        void OnTutorialCancel();
    }
}
