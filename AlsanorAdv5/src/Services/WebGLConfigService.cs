/*
 * Overrides CreateService to build a ConfigServiceV2 service from the current environment's game
 * id and public key, the player's Facebook id and the client config version, with WebGL-specific
 * storage, validation and merge strategy.
 */
using Alsanor.Adv5.Core;
using Alsanor.Core;
using Alsanor.Services;
using Alsanor.Services.ConfigServiceV2;

namespace Alsanor.Adv5.Services
{
    public class WebGLConfigService : SbsConfigService
    {
        /// <summary>
        /// Must be injected before CreateService runs, which reads the Facebook id from it.
        /// </summary>
        [Inject] public IFacebookService FacebookService { private get; set; }

        protected override Alsanor.Services.ConfigServiceV2.ISbsConfigService CreateService()
        {
            var env = AppEnvironment.GetCurrent();
            var gameId = env.SBSGameId;
            var version = ClientConfigService.GetConfigVersion();
            
            return new Alsanor.Services.ConfigServiceV2.SbsConfigService(
                SBS.Networking,
                gameId, 
                FacebookService.FacebookId(),
                version,
                env.SBSPublicKey,
                new WebGLSbsConfigStorage(),
                new WebGLSbsConfigValidation(),
                new WebGLSbsConfigMergeStrategy());
        }
    }
}
