/*
 * Tries click handlers in the order they were added, and only the first whose DoesRespond accepts
 * the item gets to respond. Execute returns false when none accepts, which includes an empty
 * chain.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    public class HandlePointerClickChain
    {
        private readonly List<IHandlePointerClick> chain = new List<IHandlePointerClick>();

        public void Add(IHandlePointerClick selection)
        {
            chain.Add(selection);
        }

        public bool Execute(Transform item, int itemsCount)
        {
            foreach(IHandlePointerClick interaction in chain)
            {
                if(interaction.DoesRespond(item, itemsCount))
                {
                    interaction.Respond(item);
                    return true;
                }
            }

            return false;
        }
    }
}
