// Stand-in for the agent service that agentui's conflicting-apps dialog talks to. It serves pipe
// garsavoBusinessAgent; on run_av_detection it sends the apps of the JSON file it was started with
// to pipe garsavoBusinessAgentUI as an av_products message, then one uninstall_result for each
// entry of the file's "uninstalled" list not reported yet; on quit it ends. The file is read anew
// at every detection:
//   { "apps": [ { "id": "a1", "name": "Shield", "version": "2.1", "icon": "shield.exe,0" } ],
//     "uninstalled": [ { "id": "a1", "exit_code": 0 } ] }
// Messages are UTF-16 text, one a connection, as agentui's PipeClient and PipeServer use them;
// each is sent once the dialog has closed the connection of the one before.
using System.IO.Pipes;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

if (args.Length != 1)
{
    Console.Error.WriteLine("usage: dotnet AgentService.dll <apps.json>");
    return 2;
}

var reported = new HashSet<string>();
while (true)
{
    string message;
    using (var server = new NamedPipeServerStream("garsavoBusinessAgent", PipeDirection.InOut, 1))
    {
        server.WaitForConnection();
        using var reader = new StreamReader(server, Encoding.Unicode);
        message = reader.ReadToEnd();
    }

    var cmd = JsonNode.Parse(message)?["cmd"]?.GetValue<string>();
    Console.WriteLine(cmd);
    if (cmd == "quit")
    {
        return 0;
    }

    if (cmd != "run_av_detection")
    {
        continue;
    }

    var file = JsonNode.Parse(File.ReadAllText(args[0]));
    Send("av_products", new JsonObject { ["apps"] = file["apps"]?.DeepClone() ?? new JsonArray() });
    foreach (var result in file["uninstalled"]?.AsArray() ?? new JsonArray())
    {
        if (reported.Add(result["id"].ToString()))
        {
            Send("uninstall_result", result.DeepClone());
        }
    }
}

static void Send(string type, JsonNode data)
{
    // A connection that reaches the dialog's pipe as the dialog closes it is reset unread; the
    // message then goes again.
    var message = Encoding.Unicode.GetBytes(new JsonObject { ["msg_type"] = type, ["data"] = data }.ToJsonString());
    for (var attempt = 1; ; attempt++)
    {
        try
        {
            using var client = new NamedPipeClientStream(".", "garsavoBusinessAgentUI", PipeDirection.InOut);
            client.Connect(5000);
            client.Write(message);
            client.Flush();
            // The dialog reads a message up to the end of the sender's side, so only that side is
            // shut down; the next message waits until the dialog has taken this one and closed the
            // connection.
            using (var socket = new Socket(new SafeSocketHandle(client.SafePipeHandle.DangerousGetHandle(), false)))
            {
                socket.Shutdown(SocketShutdown.Send);
            }
            client.CopyTo(Stream.Null);
            Console.WriteLine("sent " + type);
            return;
        }
        catch (IOException) when (attempt < 5)
        {
        }
        catch (Exception e)
        {
            Console.WriteLine($"{type} not sent: {e.Message}");
            return;
        }
    }
}
