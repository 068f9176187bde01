/*
 * The same check-and-act pair as IIsoItemSelection, but for an island wrapped in OptionalResult,
 * which may be absent.
 */
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
    public interface IIslandSelection
    {
        bool DoesRespond(OptionalResult<IslandId> selectedIsland);

        void Respond(OptionalResult<IslandId> selectedIsland);
    }
}
