/*
 * Decides whether development localisation is active, meaning the CI environment plus a stored
 * preference flag, and builds paths and bundle names for its assets. The last two helpers apply
 * unconditionally, so callers must check first.
 */
using System.IO;

using Alsanor.Adv5.Core;

public class DevLocaUtils
{
    public static bool IsUsingDevelopmentLocalisation()
    {
        return AppEnvironment.GetCurrent() == AppEnvironment.CI && PlayerPrefsUtil.GetBool(PlayerPrefsConstants.LocalisationDev);
    }

    public static string GetAssetPathChanges()
    {
        // Yields an empty suffix when inactive, so callers can concatenate unconditionally.
        return
            IsUsingDevelopmentLocalisation() ?
            "/" + AssetBundleConstants.LocalisationDevIdentifier
            : string.Empty;
    }

    public static string PrependDevPath(string path)
    {
        return Path.Combine(AssetBundleConstants.LocalisationDevIdentifier, path);
    }

    public static string AppendDevBundleModifier(string path)
    {
        return path + AssetBundleConstants.LocalisationDevBundleModifier;
    }
}
