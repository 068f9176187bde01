using Soomla.Traceback.Integrations;

namespace Soomla.Traceback.Integrations
{
/// <summary>
/// Describes the MoPub integration through the base class's overrides. The constructor is private,
/// so instances are created only inside this class.
/// </summary>
public class MoPubTracebackIntegration : NativeTracebackIntegration
{
    /// <summary>
    /// Tag for the integration
    /// </summary>
    private const string TAG = "SoomlaTraceback MoPubIntegration";

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="Soomla.Traceback.Integrations.MoPubTracebackIntegration"/> class.
    /// </summary>
    private MoPubTracebackIntegration()
    {
    }

    private static MoPubTracebackIntegration _instance = null;

    /// <summary>
    /// Created lazily on first access, and then the same instance is returned on every later
    /// access.
    /// </summary>
    private static MoPubTracebackIntegration Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MoPubTracebackIntegration();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Gets the name of the integration.
    /// </summary>
    /// <returns>The integration name.</returns>
    public override string GetIntegrationName()
    {
        // This is the integration key. The human-readable name is returned separately by
        // GetIntegrationDisplayName.
        return "mopub";
    }

    /// <summary>
    /// Gets the name of the integration display.
    /// </summary>
    /// <returns>The integration display name.</returns>
    public override string GetIntegrationDisplayName()
    {
        return "MoPub";
    }

    /// <summary>
    /// Gets the integration version.
    /// </summary>
    /// <returns>The integration version.</returns>
    public override string GetIntegrationVersion()
    {
        return "3.1.1";
    }

    /// <summary>
    /// Gets the dependencies.
    /// </summary>
    /// <returns>The dependencies.</returns>
    public override string[] GetDependencies()
    {
        // One native library per platform, the iOS static library and the Android jar. Keep these
        // paths in step with where the library files are placed.
        return new string[] {
            "Plugins/iOS/SoomlaTraceback/libMoPubTracebackIntegration.a",
            "Plugins/Android/SoomlaTraceback/libs/MoPubTracebackIntegration.jar",
        };
    }

    /// <summary>
    /// Gets the name of the iOS class.
    /// </summary>
    /// <returns>The iOS class name.</returns>
    public override string GetiOSClassName() {
        return "";
    }

    /// <summary>
    /// Gets the name of the Android class.
    /// </summary>
    /// <returns>The Android class name.</returns>
    public override string GetAndroidClassName() {
        return "";
    }
}
}
