// Stands in for NLog for Unity's ServerSocketAppender (NLog.Unity): the log server that clients connect to; it opens no socket and keeps the lines in its history.
namespace NLog.Unity
{
    public class ServerSocketAppender : SocketAppender
    {
    }
}
