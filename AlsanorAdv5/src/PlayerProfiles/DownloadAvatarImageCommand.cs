/*
 * Resolves an avatar sprite by id as an asynchronous command. It checks
 * PlayerProfileAvatarImageCacheService first and loads from an asset bundle only on a cache miss.
 * Both injected services must be set before Execute runs, because the constructor only computes
 * names. A failed load logs a warning and yields null instead of propagating the exception.
 */
using System.Collections.Generic;
using NLog;
using UnityEngine;
using Alsanor.Coroutines;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.PlayerProfiles
{
    public class DownloadAvatarImageCommand : IResultCommandAsync<Sprite>
    {
        private readonly Log Log = Log.Logger<DownloadAvatarImageCommand>();
        
        [Inject]
        public PlayerProfileAvatarImageCacheService AvatarCacheService { private get; set; }
        
        [Inject]
        public AssetBundleService AssetBundleService { private get; set; }

        private readonly string assetName;
        private readonly int avatarId;

        /// <summary>
        /// The asset name is formatted once here. It is the key for both the cache lookup and the
        /// bundle asset.
        /// </summary>
        public DownloadAvatarImageCommand(int id)
        {
            avatarId = id;
            assetName = string.Format(AssetBundleConstants.PlayerAvatarBundleFormat, avatarId);
        }

        /// <summary>
        /// On a hit, the cached sprite is yielded at once, so no bundle request is made.
        /// </summary>
        public IEnumerator<Sprite> Execute()
        {
            var sprite = AvatarCacheService.GetSprite(assetName);
            
            return sprite.HasValue ? 
                Coroutines.Coroutines.Yield(sprite.Value) : 
                DownloadAsset();
        }

        /// <summary>
        /// The bundle path uses a different format string from the asset name but the same avatar
        /// id.
        /// </summary>
        private IEnumerator<Sprite> DownloadAsset()
        {
            var assetBundleName = string.Format(AssetBundleConstants.PlayerAvatarBundlePathFormat, avatarId);
            
            // Whatever the load yields is cached under assetName before it is returned, so later
            // commands for the same id hit the cache.
            return AssetBundleService.LoadAssetAsync<Sprite>(assetBundleName, assetName, null)
                .ContinueWith(sprite => {
                    AvatarCacheService.Cache(assetName, sprite);
                    return sprite;
                })
                .Catch(exception => {
                    Log.Warn("Could not download asset bundle: " + assetBundleName);
                    return null;
                });
        }
    }
}
