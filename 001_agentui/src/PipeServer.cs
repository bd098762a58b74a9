/*
 * Receives whole UTF-16 messages over a named pipe on a background thread, serving one client at a
 * time. Each connection is read until the client closes it, then decoded and passed to any
 * subscribed handler. A new pipe instance is then created for the next client.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;

public class PipeServer
{
    private readonly string m_pipeName;
    public delegate void MessageHandler(string message);
    public event MessageHandler messageHandlerCb;

    public PipeServer(string pipeName)
    {
        m_pipeName = pipeName;
    }

    public void Start()
    {
        // Background, so the endless loop does not keep the process alive.
        var thread = new Thread(ServerThread) { IsBackground = true };
        thread.Start();
    }

    private void ServerThread()
    {
        while (true)
        {
            using (NamedPipeServerStream server = new NamedPipeServerStream(
                m_pipeName,
                PipeDirection.InOut,
                1,
                PipeTransmissionMode.Byte,
                PipeOptions.Asynchronous))
            {
                Console.WriteLine("Waiting for client connection...");
                server.WaitForConnection();
                Console.WriteLine("Client connected.");

                try
                {
                    var buffer = new MemoryStream();
                    // Reads until the client closes its end, so a message of any length arrives
                    // whole.
                    server.CopyTo(buffer);
                    // An empty connection produces no handler call.
                    if (buffer.Length > 0)
                    {
                        string message = Encoding.Unicode.GetString(buffer.ToArray());
                        if (messageHandlerCb != null)
                        {
                            // Runs on the server thread, so no new client is accepted until it
                            // returns.
                            messageHandlerCb(message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only logged; the loop then disposes this instance and waits
                    // again.
                    Console.WriteLine("Error: " + ex.Message);
                }
            }
        }
    }
}
