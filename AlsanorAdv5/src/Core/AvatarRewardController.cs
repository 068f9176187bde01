/*
 * Grants an avatar as a reward. Init reads the reward config's Id as an integer avatar id,
 * GetGenericSprite fetches that avatar's image through a download command, and Claim records the
 * id among the player profile's unlocked avatars. Init must run before the other members, because
 * it sets the parsed id they all test.
 */
using System.Collections.Generic;
using NLog;
using UnityEngine;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.PlayerProfiles;

namespace Alsanor.Adv5.Core
{
  public class AvatarRewardController : RewardController
  {
    readonly Log Log = Log.Logger<AvatarRewardController>();

    [Inject] public PlayerProfileStateService PlayerProfileStateService { private get; set; }
    [Inject] public InjectionService InjectionService { private get; set; }
    
    /// <summary>
    /// Empty when Config.Id is not an integer. In that case the sprite is a blank placeholder and
    /// Claim grants nothing.
    /// </summary>
    private OptionalResult<int> avatarId;

    public void Init(RewardConfig config)
    {
      base.Init(config, config.Id, config.Amount);
      // Reset before parsing, so a second Init with a bad id does not keep the earlier avatar.
      avatarId = OptionalResult.None;
      int id;
      if (int.TryParse(Config.Id, out id))
      {
        avatarId = id;
      } else {
        Log.Warn("Could not parse avatar reward id: '{0}'", Config.Id);
      }
    }

    public override IEnumerator<Sprite> GetGenericSprite(DownloadMonitor monitor = null)
    {
      if(avatarId.HasValue)
        return InjectionService.Inject(new DownloadAvatarImageCommand(avatarId.Value)).Execute();
      return Coroutines.Coroutines.Yield<Sprite>(new Sprite());
    }

    public override string GetTitleText()
    {
      return LocalisationService.GetRewardName(Config.Type);
    }

    public override string GetSubtitleText()
    {
      return string.Empty;
    }

    public override void Claim()
    {
      if (avatarId.HasValue)
        PlayerProfileStateService.State.UnlockedAvatars.Add(avatarId.Value);
    }

    public override Dictionary<string, object> DefaultTrackingParameters()
    {
      return new Dictionary<string, object>(){
        {"currency", Config.Type.ToString().ToLower()},
        {"stype2", Config.Id.ToLower()},
        {"qty", Config.Amount}
      };
    }
  }
}
