/*
 * Scene references that StorageListController.Init reads to build the list.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class StorageListView : MonoBehaviour
    {
        public DraggableScrollRect ScrollRect;
        
        public StorageSlotView StorageSlot;
    }
}
