/*
 * Maps each VisitFriendsFunnelTrackingStep to the funnel "main", a step index and a step label,
 * using the enum's integer value as a position in a four-row table.
 */
namespace Alsanor.Adv5.Services
{
	public class VisitFriendsFunnelStepData
	{
		public readonly string Funnel;
		public readonly int StepIndex;
		public readonly string Step;

		public VisitFriendsFunnelStepData(string funnel, int stepIndex, string step)
		{
			Funnel = funnel;
			StepIndex = stepIndex;
			Step = step;
		}
	}

	public static class VisitFriendsFunnelStepExtensions
	{
		static readonly string TypeMain = "main";

		/// <summary>
		/// Row n serves enum integer n, so rows must keep enum order. StepIndex runs from 10 to 40
		/// and does not depend on row position. Values outside 0 to 3 throw
		/// IndexOutOfRangeException.
		/// </summary>
		static VisitFriendsFunnelStepData[] funnelStepsData = new VisitFriendsFunnelStepData[]
		{
			new VisitFriendsFunnelStepData(TypeMain, 10, "clear_shrub"),
			new VisitFriendsFunnelStepData(TypeMain, 20, "tap_on_boat"),
			new VisitFriendsFunnelStepData(TypeMain, 30, "visit_jack"),
			new VisitFriendsFunnelStepData(TypeMain, 40, "place_shrub"),
		};
		public static string GetFunnel(this VisitFriendsFunnelTrackingStep step) { return funnelStepsData[(int) step].Funnel; }
		public static int GetStepIndex(this VisitFriendsFunnelTrackingStep step) { return funnelStepsData[(int) step].StepIndex; }
		public static string GetStep(this VisitFriendsFunnelTrackingStep step) { return funnelStepsData[(int) step].Step; }
	}
}
