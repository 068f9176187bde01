/*
 * Keeps two separate id lists, one for the inbox and one for regular storage, and answers whether
 * an id is in the list chosen by a flag or by a slot's IsStorageListInbox. Ids are only ever
 * added.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class StorageSlotFilter
    {
        private List<string> DefaultIsoItems = new List<string>();
        private List<string> InboxIsoItems = new List<string>();

        public void AddIsoItemId(string isoItemId, bool isFromInbox)
        {
            List<string> list = isFromInbox ? InboxIsoItems : DefaultIsoItems;
            // Each id is kept once per list, though the same id may appear in both lists.
            if (!list.Contains(isoItemId)) list.Add(isoItemId);
        }

        /// <summary>
        /// An id of the placed items (not of the inbox).
        /// </summary>
        public void AddIsoItemId(string isoItemId)
        {
            AddIsoItemId(isoItemId, false);
        }

        public bool IsValid(string isoItemId, bool isFromInbox)
        {
            List<string> list = isFromInbox ? InboxIsoItems : DefaultIsoItems;
            return list.Contains(isoItemId);
        }

        public bool IsValid(StorageSlotState slot)
        {
            List<string> list = slot.IsStorageListInbox ? InboxIsoItems : DefaultIsoItems;
            return list.Contains(slot.Id);
        }
    }
}
