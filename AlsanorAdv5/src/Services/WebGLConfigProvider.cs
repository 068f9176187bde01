/*
 * Builds the WebGL SBS config service from the current environment's game id and public key, the
 * client config version and the Facebook id.
 */
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Services;
using Alsanor.Services.ConfigServiceV2;
using Alsanor.Core.Storage;

namespace Alsanor.Adv5.Services
{
	public class WebGLConfigProvider : SBSConfigProvider
	{
		[Inject]
		public IFacebookService FacebookService { private get; set; }

		protected override ISbsConfigService CreateService()
		{
			AppEnvironment env = AppEnvironment.GetCurrent();
			string gameId = env.SBSGameId;
			string version = ClientConfigService.GetConfigVersion();

			// Each call gets a fresh WebGLSbsStorage, so cached config lives only in that
			// instance's memory.
			return new SbsConfigService(SBS.Networking, gameId, FacebookService.FacebookId(), version, env.SBSPublicKey, new WebGLSbsStorage(), new WebGLSbsConfigValidation());
        }
	}
}
