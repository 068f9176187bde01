using System;
using WebSocketSharp;

namespace Alsanor.PubSub.Network
{
    /// <summary>
    /// ITransport over websocket-sharp; the library raises its events off the main thread, and they
    /// are forwarded to the handler unchanged.
    /// </summary>
    public class CSharpTransport : ITransport
    {
        private IWebSocketEventHandler webSocketEventHandler;
        private readonly WebSocket client;

        public CSharpTransport(string serverUrl, IWebSocketEventHandler webSocketEventHandler)
        {
            this.webSocketEventHandler = webSocketEventHandler;

            client = new WebSocket(serverUrl);

            client.OnOpen += OnOpen;
            client.OnClose += OnClose;
            client.OnError += OnError;
            client.OnMessage += OnMessage;
        }

        public virtual void Open()
        {
            // Returns at once; the result arrives later through OnOpen or OnError.
            // The library's ConnectAsync needs delegate BeginInvoke, which .NET does not support.
            System.Threading.Tasks.Task.Run(() => client.Connect());
        }

        public virtual void SetProxy(string url, string user, string password)
        {
            if (client != null)
            {
                client.SetProxy(url, user, password);
            }
        }

        public virtual bool IsOpen()
        {
            // Reads the live socket state, not a cached flag.
            return client.ReadyState == WebSocketState.Open;
        }

        public virtual void Close(UInt16 code)
        {
            System.Threading.Tasks.Task.Run(() => client.Close(code));
        }

        public virtual void SendString(string payload)
        {
            client.Send(payload);
        }


        public virtual void SendBinary(byte[] payload)
        {
            client.Send(payload);
        }

        public virtual void SendPing(string payload)
        {
            // Sends a websocket control ping carrying the payload, not a text frame.
            client.Ping(payload);
        }

        public void SetEventHandler(IWebSocketEventHandler webSocketEventHandler)
        {
            this.webSocketEventHandler = webSocketEventHandler;
        }

        protected void OnOpen(object sender, EventArgs e)
        {
            // Each callback is ignored while no handler is set, so events that arrive before
            // SetEventHandler are lost.
            if (webSocketEventHandler == null)
            {
                return;
            }

            webSocketEventHandler.WebSocketOnOpen();
        }

        protected void OnClose(object sender, CloseEventArgs e)
        {
            if (webSocketEventHandler == null)
            {
                return;
            }

            webSocketEventHandler.WebSocketOnClose(e.Code.ToString());
        }

        protected void OnError(object sender, ErrorEventArgs e)
        {
            if (webSocketEventHandler == null)
            {
                return;
            }

            webSocketEventHandler.WebSocketOnError(e.Message);
        }

        protected void OnMessage(object sender, MessageEventArgs e)
        {
            if (webSocketEventHandler == null)
            {
                return;
            }

            // Text frames go to WebSocketOnMessage and binary frames to WebSocketOnData; other
            // frame types are not forwarded.
            if (e.IsText)
            {
                webSocketEventHandler.WebSocketOnMessage(e.Data);
            }

            if (e.IsBinary)
            {
                webSocketEventHandler.WebSocketOnData(e.RawData);
            }
        }
    }
}
