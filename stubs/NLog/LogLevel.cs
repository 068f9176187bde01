// Stands in for NLog for Unity's LogLevel (NLog): the levels of a log message, from Full (everything) to Off (nothing).
namespace NLog
{
    public enum LogLevel
    {
        Full,
        Debug,
        Info,
        Warn,
        Error,
        Assert,
        Off
    }
}
