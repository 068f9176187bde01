namespace Alsanor.PubSub.Network
{
    /// <summary>
    /// Empty type with no members.
    /// </summary>
    public class WebGLTransport
    {
    }
}
