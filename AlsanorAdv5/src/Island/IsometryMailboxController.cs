/*
 * Places the mailbox at its grid origin plus a fixed offset. Once a second, through the scheduler,
 * it shows the full or empty sprite depending on whether there are unread messages.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island {
    
    public class IsometryMailboxController : StaticItemViewController
    {
        [Inject]
        public MailboxStateService MailboxStateService { private get; set; }

        [Inject]
        public IScheduler Scheduler { private get; set; }
        
        private IsometryMailboxView view;
        
        private System.IDisposable updateLoop;
        
        
        public void Init(IsometryMailboxView mailboxView, IsoItemState isoItem) {
            view = mailboxView;
            // The tick is scheduled before base.Init, and Dispose releases it before base disposal
            // so no tick runs against a disposed view.
            updateLoop = Scheduler.ScheduleSecond("mailbox", OnTick);
            
            base.Init(view, isoItem);
        }
        
        protected override void Setup() {
            View.gameObject.SetActive(true);
            View.transform.position = Grid.GridToWorldPosition(IsoItem.Origin) + MailboxConstants.IsometryItemOffset;
        }
        
        private void OnTick() {
            view.Item.sprite = MailboxStateService.HasUnreadMessages()
                ? view.fullSprite
                : view.emptySprite;
        }
            
        public override void Dispose() {
            updateLoop.SafeDispose();
            base.Dispose();
        }
    }
}
