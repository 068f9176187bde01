/*
 * Runs the island mailbox item. Init keeps the view, schedules a named per-second tick, then
 * passes the view and item state to the base controller. Setup activates the view and places it at
 * the item's grid origin plus a fixed mailbox offset. Each tick sets the full sprite when unread
 * messages exist and the empty sprite otherwise. Dispose cancels the scheduled tick before the
 * base cleanup runs.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island.Mailbox {
    public class IsometryMailboxController : StaticItemViewController {
        IsometryMailboxView view;
        System.IDisposable updateLoop;

        [Inject]
        public MailboxStateService MailboxStateService { private get; set; }
        [Inject]
        public IScheduler Scheduler { private get; set; }

        public void Init(IsometryMailboxView mailboxView, IsoItemState isoItem) {
            view = mailboxView;
            updateLoop = Scheduler.ScheduleSecond("mailbox", OnTick);
            base.Init(view, isoItem);
        }

        protected override void Setup() {
            View.gameObject.SetActive(true);
            View.transform.position = Grid.GridToWorldPosition(IsoItem.Origin) + MailboxConstants.IsometryItemOffset;
        }

        void OnTick() {
            view.Item.sprite = !MailboxStateService.HasUnreadMessages() ? view.emptySprite : view.fullSprite;
        }

        public override void Dispose() {
            updateLoop.Dispose();
            base.Dispose();
        }
    }
}
