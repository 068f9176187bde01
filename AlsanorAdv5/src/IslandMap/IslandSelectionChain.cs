/*
 * Chain of responsibility for island selection. Handlers are asked in the order they were added,
 * and only the first whose DoesRespond accepts the optional island id handles it. If none accepts,
 * nothing happens.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandSelectionChain
    {
        private readonly List<IIslandSelection> chain = new List<IIslandSelection>();

        public void Add(IIslandSelection selection)
        {
            chain.Add(selection);
        }

        public void Execute(OptionalResult<IslandId> island)
        {
            foreach (var selection in chain)
            {
                if (selection.DoesRespond(island))
                {
                    selection.Respond(island);
                    break;
                }
            }
        }
    }
}
