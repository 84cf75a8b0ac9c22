/*
 * Exposes the base server's GET and POST handler overrides as events, so callers can subscribe
 * instead of subclassing. Each override wraps the processor and the request kind in event args and
 * raises the matching event.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Bend.Util
{
    public class HttpServer_WithEvent : HttpServer
    {
        public enum RequestType
        {
            Post,
            Get,
            Invalid
        }
        public class HandledRequestEventArgs : EventArgs 
        {
            
            public HttpProcessor HttpProcessor { get; set;}
            public RequestType RequestType { get; set;}
        }
        public event System.EventHandler<HandledRequestEventArgs> handleGETRequested;
        public event System.EventHandler<HandledRequestEventArgs> handlePOSTRequested;

        public HttpServer_WithEvent(IPAddress localAdress, int port) : base(localAdress,port)
        {            

        }

        public override void handleGETRequest(HttpProcessor p)
        {
            // With no subscribers the event field is null, so this check prevents a
            // NullReferenceException, and the request then gets no handling here.
            if (handleGETRequested != null)
            {
                handleGETRequested(this, new HandledRequestEventArgs {HttpProcessor = p, RequestType = RequestType.Get});
            }
        }

        /// <summary>
        /// Subscribers receive only the processor and RequestType.Post. The inputData reader is not
        /// passed on.
        /// </summary>
        public override void handlePOSTRequest(HttpProcessor p, StreamReader inputData)
        {
            if (handlePOSTRequested != null)
            {
                handlePOSTRequested(this, new HandledRequestEventArgs {HttpProcessor = p, RequestType = RequestType.Post});
            }
        }
    }
}
