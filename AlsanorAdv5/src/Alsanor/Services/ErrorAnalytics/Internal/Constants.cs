/*
 * Fixed names and limits for error analytics metadata. MetaKeyOverflowError begins with
 * MetaPrefix. Because these are consts, every value is compiled into the code that uses it, so
 * changing one means rebuilding its callers.
 */
namespace Alsanor.Services.ErrorAnalytics.Internal
{
    public static class Constants 
    {
        public const string MetaPrefix = "__SDK_EA_";
        public const string MetaKeyOverflowError = "__SDK_EA_overflow_error";
        public const int MaxMetaDataSize = 1500;
        public const int MaxParseableExceptionLogSize = 200;
        public const string UserMetaDataObjectsKey = "SerializedObjects";
    }
}
