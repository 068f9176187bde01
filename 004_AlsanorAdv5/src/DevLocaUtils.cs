using System.IO;

using Alsanor.Adv5.Core;

public class DevLocaUtils
{
    public static bool IsUsingDevelopmentLocalisation()
    {
        // Development localisation applies only on CI builds that also have the player preference
        // set.
        return AppEnvironment.GetCurrent() == AppEnvironment.CI && PlayerPrefsUtil.GetBool(PlayerPrefsConstants.LocalisationDev);
    }

    public static string GetAssetPathChanges()
    {
        // Gives "/" plus the dev identifier to add to asset paths, or an empty string, so the path
        // is left as is.
        var modifier =
            IsUsingDevelopmentLocalisation() ?
            "/" + AssetBundleConstants.LocalisationDevIdentifier
            : string.Empty;

        return modifier;
    }

    public static string PrependDevPath(string path)
    {
        var result = Path.Combine(AssetBundleConstants.LocalisationDevIdentifier, path);
        return result;
    }

    public static string AppendDevBundleModifier(string path)
    {
        return path + AssetBundleConstants.LocalisationDevBundleModifier;
    }
}
