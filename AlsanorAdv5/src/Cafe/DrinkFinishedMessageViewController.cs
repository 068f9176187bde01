/*
 * Fills an activity-log row for a finished drink: the entry's local short time and a localized
 * message with the player count, the emphasized drink name, a heart icon and the hearts generated.
 * The View property casts the base view, so it is null when the row was built with another view
 * type.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe
{
	public class DrinkFinishedMessageViewController : ActivityLogMessageViewController
	{
		protected Future downloadingFuture;
		private DrinkFinishedMessageView View
		{
			get { return base.View as DrinkFinishedMessageView; }
		}

		public override void Update(MessageQueue.Message<LogEntry> data, int index)
		{
			// Entries of any other type leave the row unchanged.
			if (data.Content is DrinkFinishedLogEntry)
			{
				DrinkFinishedLogEntry logEntry = (data.Content as DrinkFinishedLogEntry);
				View.Time.text = logEntry.DisplayedDate.ToLocalTime().ToShortTimeString();
				CreateDrinkFinishedLog(logEntry);
			}
		}

		private void CreateDrinkFinishedLog(DrinkFinishedLogEntry logEntry)
		{
			// The drink name's text key is built from the drink type, so each drink type needs its
			// own "cafe.drink." entry.
			string drinkName = LocalisationService.GetText($"cafe.drink.{logEntry.DrinkType}");
			View.MessageText = LocalisationService.GetText(
				"activity_log.message.drink_finished",
				"amount", logEntry.PlayerAmount.ToString(),
				"drink_name", string.Format(EmphasizedColor, drinkName),
				"icon_heart", TextMeshProConstants.Heart.ToFormattedString(),
				"heart_amount", logEntry.GeneratedAmount.ToString());
			
			downloadingFuture.SafeDispose();
		}

		public override void Dispose()
		{
			downloadingFuture.SafeDispose();
			base.Dispose();
		}
	}
}
