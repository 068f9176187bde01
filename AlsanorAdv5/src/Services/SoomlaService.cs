/*
 * Starts SoomlaTraceback reporting with the current environment's app key and the SBS user id, and
 * adds the tracking id as an extra id. NullSoomlaService offers the same Init as a no-op.
 */
using Soomla.Traceback;
using static Alsanor.Services.SBS;
using Alsanor.Services.Tracking;

public interface ISoomlaService
{
	void Init();
}

namespace Alsanor.Adv5.Services
{
	using Alsanor.Adv5.Core;

public class MobileSoomlaService : ISoomlaService
{
	public void Init()
	{
		// Test mode and version validation are both on only in the CI environment.
		bool shouldValidateVersion = AppEnvironment.GetCurrent () == AppEnvironment.CI;
		string key = AppEnvironment.GetCurrent ().SoomlaAppKey;
		string user = Authentication.GetUserContext ().user_id;

		SoomlaConfig config = new SoomlaConfig();
		config.UserId = user;
		config.TestMode = shouldValidateVersion;
		config.ValidateVersions = shouldValidateVersion;


		SoomlaTraceback.Initialize(key, config);
		SoomlaTraceback.AddExtraUserId(Tracking.Id);
	}
}

public class NullSoomlaService : ISoomlaService
{
	#region ISoomlaService implementation

	public void Init ()
	{
	}

	#endregion
}
}
