/*
 * Hook that is handed a ParsedException to update; it returns nothing.
 */
namespace Alsanor.Services.ErrorAnalytics
{
    public interface IParsedExceptionUpdater
    {
        void UpdateParsedException(Internal.ParsedException parsedException);
    }
}
