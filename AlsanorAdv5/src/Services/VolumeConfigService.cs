/*
 * Indexes volume configs by id for lookup.
 */
using System.Collections.Generic;
using Alsanor.Core.Extensions;
using System.Linq;

namespace Alsanor.Adv5.Services
{
    public class VolumeConfigService
    {
        System.Collections.Generic.Dictionary<int, VolumeConfig> volumes = new System.Collections.Generic.Dictionary<int, VolumeConfig> ();
        public void Init (List<VolumeConfig> volumeConfigs)
        {
            // Replaces the map wholesale; duplicate ids make ToDictionary throw ArgumentException.
            this.volumes = volumeConfigs.ToDictionary(volumeConfig => volumeConfig.Id, volumeConfig => volumeConfig);
        }
	
        public VolumeConfig GetVolumeConfig (int volumeId)
        {
            // Unknown ids, or any id before Init, return null instead of throwing.
            this.volumes.TryGetValue (volumeId, out VolumeConfig volumeConfig);
            return volumeConfig;
        }
    }
}
