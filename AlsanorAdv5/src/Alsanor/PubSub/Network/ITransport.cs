/*
 * Two halves of a websocket link. ITransport opens and closes the link, sets a proxy, and sends
 * text, binary and ping frames. SetEventHandler registers the IWebSocketEventHandler that receives
 * the open, close, message, data, error and pong callbacks.
 */
namespace Alsanor.PubSub.Network
{
    public interface ITransport
    {
        void Open();
        void Close(ushort code);
        void SetProxy(string url, string user, string password);
        bool IsOpen();
        void SendString(string payload);
        void SendBinary(byte[] payload);
        void SendPing(string payload);
        void SetEventHandler(IWebSocketEventHandler webSocketEventHandler);
    }

    public interface IWebSocketEventHandler
    {
        void WebSocketOnOpen();
        void WebSocketOnClose(string code);
        void WebSocketOnMessage(string message);
        void WebSocketOnData(string base64Data);
        /// <summary>
        /// Incoming data arrives either as a base64 string or as raw bytes, so an implementer must
        /// provide both overloads.
        /// </summary>
        void WebSocketOnData(byte[] data);
        void WebSocketOnError(string description);
        void WebSocketOnPong(string pongPayload);
    }
}
