using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Start
{
    /// <summary>
    /// Gives the AudioService the sound effects: the clips of the "sfx" asset bundle, each under
    /// the AudioId of its name (e.g. "iso_ui_popup_open.wav"). The bundle loads in the background;
    /// effects play from the moment their clips are there.
    /// </summary>
    public class AudioRegistry
    {
        private readonly NLog.Log Log = NLog.Log.Logger<AudioRegistry>();

        [Inject] public AudioService AudioService { private get; set; }
        [Inject] public AssetBundleService AssetBundleService { private get; set; }

        public Future<object> Loading { get; private set; }

        public void Init()
        {
            Loading = Coroutines.Coroutines.Start(
                AssetBundleService.LoadAssetBundle(AssetBundleConstants.SFXBundleFormat)
                    .ContinueWith((AssetBundle bundle) => Register(bundle))
                    .Catch(exception => Log.Warn("no sound effects: {0}", exception.Message)));
        }

        private void Register(AssetBundle bundle)
        {
            foreach (var clip in bundle.LoadAllAssets<AudioClip>())
            {
                AudioId id;
                if (Enum.TryParse(clip.name, true, out id))
                {
                    AudioService.RegisterSFX(id, clip);
                }
            }
        }
    }
}
