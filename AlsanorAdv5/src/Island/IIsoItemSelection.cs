/*
 * A handler pairing a check, DoesRespond, with an action, Respond, for an iso item.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public interface IIsoItemSelection
    {
        bool DoesRespond(IsoItemState isoItem);

        void Respond(IsoItemState isoItem);
    }
}
