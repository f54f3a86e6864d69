// Stand-in for Perforce's .NET API (p4api.net, namespace Perforce.P4), which cannot be had here: a connection to the stand-in server stubs/p4d over TCP, one JSON line a request and one an answer; each request carries the connection's user.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Perforce.P4
{
    public class Connection
    {
        private readonly Server _server;
        private TcpClient _tcp;
        private StreamReader _reader;
        private StreamWriter _writer;

        internal Connection(Server server)
        {
            _server = server;
        }

        public String UserName { get; set; }

        public void Connect()
        {
            String address = _server.Address.Uri;
            try
            {
                // Only the last two pieces, host and port, are used, so a protocol such as ssl is
                // ignored and the link is plain TCP, unlike p4api.net, which uses SSL for it.
                String[] pieces = address.Split(':');
                _tcp = new TcpClient(pieces[pieces.Length - 2], int.Parse(pieces[pieces.Length - 1]));
            }
            catch (Exception ex)
            {
                throw new P4Exception("Connect to server " + address + " failed: " + ex.Message);
            }
            _reader = new StreamReader(_tcp.GetStream());
            _writer = new StreamWriter(_tcp.GetStream()) { AutoFlush = true };
            Run("info", null, null);
        }

        public void Login(String password)
        {
            Run("login", password, null);
        }

        public void Disconnect()
        {
            if (_tcp != null)
            {
                _tcp.Close();
            }
        }

        internal JsonNode Run(String command, String arg, Object spec)
        {
            JsonObject request = new JsonObject { ["Command"] = command, ["User"] = UserName, ["Arg"] = arg, ["Spec"] = JsonSerializer.SerializeToNode(spec) };
            _writer.WriteLine(request.ToJsonString());
            JsonNode answer = JsonNode.Parse(_reader.ReadLine());
            if (answer["Error"] != null)
            {
                throw new P4Exception((String)answer["Error"]);
            }
            return answer["Data"];
        }
    }
}
