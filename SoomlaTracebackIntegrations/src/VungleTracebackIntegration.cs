using System;

namespace Soomla.Traceback.Integrations {
	public class VungleTracebackIntegration : NativeTracebackIntegration {

        private const string TAG = "SoomlaTraceback VungleIntegration";

	    private static VungleTracebackIntegration instance = null;

		private VungleTracebackIntegration() { }

		/// <summary>
		/// Lazily creates the single instance on first access; the check is not locked, so
		/// concurrent first access could create two.
		/// </summary>
		private static VungleTracebackIntegration Instance
		{
			get {
				if(instance == null) {
					instance = new VungleTracebackIntegration();
				}
				return instance;
			}
		}
		/**
	 	 * Returns the integration name.
	 	 * @return String
	 	 */
		public override string GetIntegrationName(){
		    return "vungle";
		}

		/**
		 * Returns the integration display name.
		 * @return String
		 */
		public override string GetIntegrationDisplayName(){
		    return "Vungle";
		}

		/**
		 * Returns the integration version.
		 * @return String
		 */
		public override string GetIntegrationVersion(){
		    return "4.0.4";
		}

		/**
		 * Returns an array of dependencies for this integration.
		 * @return Array of String
		 */
		public override string[] GetDependencies(){
		    // Paths are relative to the Unity Assets folder, one per platform: a static iOS
		    // library and an Android jar. Moving either file means updating its path here or the
		    // toolkit will not bundle it.
		    return new string[] {"Plugins/iOS/SoomlaTraceback/libVungleTracebackIntegration.a",
                                 	"Plugins/Android/SoomlaTraceback/libs/VungleTracebackIntegration.jar"};
		}

		/**
		 * Returns the iOS class name.
		 * @return String
		 */
		public override string GetiOSClassName(){
		    // Empty, so no native iOS class name is supplied.
		    return "";
		}

		/**
		 * Returns the Android class name.
		 * @return String
		 */
		public override string GetAndroidClassName(){
		    return "";
		}
	}
}
