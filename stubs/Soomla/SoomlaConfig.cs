// Stand-in for the SOOMLA Traceback SDK: the settings handed to SoomlaTraceback.Initialize.
namespace Soomla.Traceback
{
    public class SoomlaConfig
    {
        public string UserId;
        public bool TestMode;
        public bool ValidateVersions;
    }
}
