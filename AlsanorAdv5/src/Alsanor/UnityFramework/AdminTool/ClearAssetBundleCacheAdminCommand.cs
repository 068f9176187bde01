/*
 * Only sets a PlayerPrefs flag and saves it immediately; no cache files are touched here.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.UnityFramework.AdminTool
{
	public class ClearAssetBundleCacheAdminCommand : AdminToolCommand
	{
		protected override void DoExecute()
		{
			Log.Debug("initiate clearing the asset bundle cache");
			PlayerPrefs.SetInt(PlayerPrefsConstants.CleanAssetCache, 1);
			PlayerPrefs.Save();
		}
	}
}
