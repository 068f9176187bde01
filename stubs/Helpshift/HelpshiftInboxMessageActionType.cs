// Stand-in for the Helpshift Unity SDK: what an inbox message's action does.
namespace Helpshift
{
    public enum HelpshiftInboxMessageActionType
    {
        UNKNOWN,
        OPEN_DEEP_LINK
    }
}
