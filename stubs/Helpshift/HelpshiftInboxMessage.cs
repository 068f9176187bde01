// Stand-in for the Helpshift Unity SDK: the campaign inbox message that the SDK hands to the game.
namespace Helpshift
{
    public interface HelpshiftInboxMessage
    {
        string GetIdentifier();
        string GetCoverImageFilePath();
        string GetIconImageFilePath();
        string GetTitle();
        string GetBody();
        double GetCreatedAt();
        double GetExpiryTimeStamp();
        bool HasExpiryTimestamp();
        bool GetReadStatus();
        bool GetSeenStatus();
        int GetCountOfActions();
        string GetActionTitle(int index);
        HelpshiftInboxMessageActionType GetActionType(int index);
        string GetActionData(int index);
    }
}
