/*
 * Controls one name slot. Display records the item, shows its localised name and puts the animator
 * back in idle. Collect plays the collect animation. Contains compares the recorded item by
 * reference so the bar can locate the slot.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.TimeAttack
{
    public class ItemNameViewController
    {
        readonly ItemNameView view;
        SceneItem item;
        readonly int IdleTrigger = Animator.StringToHash("idle");
        readonly int CollectTrigger = Animator.StringToHash("collect");

        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        public ItemNameViewController(ItemNameView view)
        {
            this.view = view;
        }

        public void Display(SceneItem sceneItem)
        {
            item = sceneItem;
            view.ItemName.text = LocalisationService.GetHOItemName(sceneItem.name);
            // Clearing triggers first keeps a pending trigger from the previous item, such as
            // collect, from playing after the new name appears.
            view.Animator.ResetAllTriggers();
            view.Animator.SetTrigger(IdleTrigger);
        }

        public void Collect()
        {
            view.Animator.SetTrigger(CollectTrigger);
        }

        public bool Contains(SceneItem item)
        {
            // Before the first Display the stored item is null, so Contains(null) is true.
            return this.item == item;
        }

        public Vector3 GetViewWorldPosition()
        {
            return view.transform.position;
        }
    }
}
