/*
 * Maps each FeedbackFunnelTrackingStep to a funnel name, a numeric step index and a step label for
 * tracking. It does this by using the enum's integer value as a position in a fixed table of
 * FeedbackFunnelStepData rows.
 */
namespace Alsanor.Adv5.Services
{
	public class FeedbackFunnelStepData
	{
		public readonly string Funnel;
		public readonly int StepIndex;
		public readonly string Step;

		public FeedbackFunnelStepData(string funnel, int stepIndex, string step)
		{
			Funnel = funnel;
			StepIndex = stepIndex;
			Step = step;
		}
	}

	public static class FeedbackFunnelTrackingStepExtensions
	{
		static readonly string TypeAll = "all";
		static readonly string TypePositive = "positive";
		static readonly string TypeNegative = "negative";

		/// <summary>
		/// Row n serves the enum value whose integer is n, so rows must stay in enum order, and a
		/// value outside 0 to 7 throws IndexOutOfRangeException. StepIndex is not the row position:
		/// maybe_later is row 4 but carries 0.
		/// </summary>
		static FeedbackFunnelStepData[] funnelStepsData = new FeedbackFunnelStepData[]
		{
			new FeedbackFunnelStepData(TypeAll, 10, "popup_enjoy"),
			new FeedbackFunnelStepData(TypePositive, 15, "june_loves_you"),
			new FeedbackFunnelStepData(TypePositive, 20, "rate_game"),
			new FeedbackFunnelStepData(TypePositive, 30, "submit"),
			new FeedbackFunnelStepData(TypePositive, 0, "maybe_later"),
			new FeedbackFunnelStepData(TypePositive, 40, "thank_you"),
			new FeedbackFunnelStepData(TypeNegative, 20, "we_are_sorry"),
			new FeedbackFunnelStepData(TypeNegative, 30, "feedback_form"),
		};
		public static string GetFunnel(this FeedbackFunnelTrackingStep step) { return funnelStepsData[(int) step].Funnel; }
		public static int GetStepIndex(this FeedbackFunnelTrackingStep step) { return funnelStepsData[(int) step].StepIndex; }
		public static string GetStep(this FeedbackFunnelTrackingStep step) { return funnelStepsData[(int) step].Step; }
	}
}
