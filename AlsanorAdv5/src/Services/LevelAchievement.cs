namespace Alsanor.Adv5.Services
{
	public class LevelAchievement : IIncrementalAchievement
	{
		[Inject]
		public FlowerStateService FlowerStateService { get; private set; }

		public string GetId ()
		{
			return string.Empty;
		}

		public int GetProgress ()
		{
			// June's level, which rises with the flowers on the island.
			return FlowerStateService.GetJuneLevel ();
		}
	}
}
