/*
 * Holds the boost id "starboost" in a mutable static field.
 */
namespace Alsanor.Adv5.Core
{
	public class BoostConstants
	{
		public static string StarBoost = "starboost";
	}
}
