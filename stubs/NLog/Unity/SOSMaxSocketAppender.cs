// Stands in for NLog for Unity's SOSMaxSocketAppender (NLog.Unity): sends to the SOS max log viewer; it opens no socket and keeps the lines in its history.
namespace NLog.Unity
{
    public class SOSMaxSocketAppender : SocketAppender
    {
    }
}
