/*
 * Serves plain text over HTTP by passing each request to a caller-supplied function on a
 * thread-pool thread and sending back the returned string as the UTF-8 response body. The
 * constructor validates its arguments and starts the listener, Start launches the accept loop that
 * dispatches each incoming context, and Stop closes the listener, which ends that loop.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;

internal sealed class HttpTextServer
{
    internal HttpTextServer(string[] prefixes, Func<HttpListenerRequest, string> method)
    {
        if (!HttpListener.IsSupported)
        {
            throw new NotSupportedException(StringLookup.gx(-129546562));
        }
        if (prefixes == null || prefixes.Length == 0)
        {
            throw new ArgumentException(StringLookup.gx(-129546501));
        }
        if (method == null)
        {
            throw new ArgumentException(StringLookup.gx(-129546520));
        }
        this.listener = new HttpListener();
        foreach (string item in prefixes)
        {
            this.listener.Prefixes.Add(item);
        }
        this.responderMethod = method;
        // Listening begins here, so requests queue up even before Start is called.
        this.listener.Start();
    }

    internal void Start()
    {
        ThreadPool.QueueUserWorkItem(new WaitCallback(this.ListenLoop));
    }

    public void Stop()
    {
        this.listener.Stop();
        this.listener.Close();
    }

    private void ListenLoop(object state)
    {
        try
        {
            // GetContext blocks until a request arrives. After Stop it throws, and the empty catch
            // lets the loop end quietly.
            while (this.listener.IsListening)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.HandleContext), this.listener.GetContext());
            }
        }
        catch
        {
        }
    }

    private void HandleContext(object state)
    {
        HttpListenerContext httpListenerContext = state as HttpListenerContext;
        try
        {
            byte[] bytes = Encoding.UTF8.GetBytes(this.responderMethod(httpListenerContext.Request));
            httpListenerContext.Response.ContentLength64 = bytes.Length;
            httpListenerContext.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        catch
        {
        }
        finally
        {
            // Closing the output stream ends the response, so a responder that throws still leaves
            // the client with an empty reply.
            httpListenerContext.Response.OutputStream.Close();
        }
    }

    private readonly HttpListener listener;

    private readonly Func<HttpListenerRequest, string> responderMethod;
}
