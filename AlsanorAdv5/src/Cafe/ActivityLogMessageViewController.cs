/*
 * Declares the shared cell view with its time label, and the abstract base for activity log cell
 * controllers, which receives the scheduler and the localisation service by injection.
 */
namespace Alsanor.Adv5.Cafe {
    using Core;
    using MessageQueue;
    using Services;
    using TMPro;
    using UnityEngine;

    public class ActivityLogMessageView : MonoBehaviour, ICellView
    {
        public TextMeshProUGUI Time;
    }
    
    public abstract class ActivityLogMessageViewController : CellViewController<Message<LogEntry>, ActivityLogMessageView>
    {
        /// <summary>
        /// Format string that wraps its argument in a TextMeshPro colour tag.
        /// </summary>
        protected const string EmphasizedColor = "<color=#FEBD23>{0}</color>";

        [Inject]
        public IScheduler Scheduler { protected get; set; }

        [Inject]
        public LocalisationService LocalisationService { protected get; set; }
    }
}
