/*
 * Sends one string to a named pipe on the local machine per call: each Send opens a fresh
 * connection, writes the text as UTF-16 bytes and closes the pipe, reporting the outcome as an
 * ErrCode.
 */
using System;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Text;

public class PipeClient
{
    private readonly string m_pipeName;
    private const string PIPE_PREFIX = @"\\.\pipe\";

    [DllImport("kernel32.dll", 
        EntryPoint = "WaitNamedPipe",
        CharSet = CharSet.Auto,
        SetLastError = true)]
    static extern bool WaitNamedPipe(string lpNamedPipeName, uint nTimeOut);

    public PipeClient(string pipeName)
    {
        m_pipeName = pipeName;
    }

    public ErrCode Send(string message)
    {
        ErrCode ret = ErrCode.ErrWriteFile;
        NamedPipeClientStream client = null;

        try
        {
            client = new NamedPipeClientStream(
                ".", 
                m_pipeName,
                PipeDirection.InOut,
                PipeOptions.None);

            // Waits up to 5000 ms for a server instance to be free; the Win32 call needs the full
            // pipe path, hence the prefix.
            if (!WaitNamedPipe(PIPE_PREFIX + m_pipeName, 5000))
            {
                ret = ErrCode.ErrConnectionError;
                return ret;
            }

            client.Connect();

            byte[] payload = Encoding.Unicode.GetBytes(message);

            client.Write(payload, 0, payload.Length);
            client.Flush();

            ret = ErrCode.ErrOk;
        }
        catch (Exception)
        {
            ret = ErrCode.ErrWriteFile;
        }
        finally
        {
            // Closing ends the stream, which is what tells the reader the message is complete.
            if (client != null) client.Close();
        }

        return ret;
    }
}
