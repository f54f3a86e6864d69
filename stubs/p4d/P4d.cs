// Stand-in for the Perforce server (p4d), which cannot be had here: keeps users and workspaces in memory
// and answers the p4api stand-in on 127.0.0.1, one JSON line a request and one an answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;

public class P4d
{
    /// <summary>
    /// Users and workspaces live only in these maps, so they are lost when the process ends, unlike
    /// a real p4d, which keeps them in its database.
    /// </summary>
    private readonly Dictionary<String, JsonNode> _users = new Dictionary<String, JsonNode>();
    private readonly Dictionary<String, JsonNode> _clients = new Dictionary<String, JsonNode>();

    public static void Main(String[] args)
    {
        Console.WriteLine("p4d stand-in listening on 127.0.0.1:" + Start(int.Parse(args[0])));
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>
    /// Starts a new, empty server on the port (0 takes a free one) and returns the port that it took.
    /// </summary>
    public static int Start(int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        P4d server = new P4d();
        new Thread(() =>
        {
            while (true)
            {
                TcpClient tcp = listener.AcceptTcpClient();
                new Thread(() => server.Serve(tcp)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    private void Serve(TcpClient tcp)
    {
        using (tcp)
        {
            StreamReader reader = new StreamReader(tcp.GetStream());
            StreamWriter writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
            String line;
            while ((line = reader.ReadLine()) != null)
            {
                JsonObject answer = new JsonObject();
                try
                {
                    lock (this)
                    {
                        answer["Data"] = Answer(JsonNode.Parse(line));
                    }
                }
                catch (Exception ex)
                {
                    answer["Error"] = ex.Message;
                }
                writer.WriteLine(answer.ToJsonString());
            }
        }
    }

    private JsonNode Answer(JsonNode request)
    {
        String user = (String)request["User"] ?? "";
        String arg = (String)request["Arg"];
        JsonNode spec = request["Spec"]?.DeepClone();
        switch ((String)request["Command"])
        {
            case "login":
                if (!_users.ContainsKey(user))
                {
                    throw new Exception("User " + user + " doesn't exist.");
                }
                String password = (String)_users[user]["Password"];
                if (!String.IsNullOrEmpty(password) && password != arg)
                {
                    throw new Exception("Password invalid.");
                }
                return null;
            case "users":
                return new JsonArray(_users.Values.Select(u => u.DeepClone()).ToArray());
            case "user":
                return _users.TryGetValue(arg, out spec) ? spec.DeepClone() : new JsonObject { ["Id"] = arg };
            case "user-save":
                // Anyone may save any user's spec here, unlike a real p4d, where changing another
                // user's spec needs a super user and the force flag.
                _users[(String)spec["Id"]] = spec;
                return null;
            case "clients":
                return new JsonArray(_clients.Values.Select(c => c.DeepClone()).ToArray());
            case "client":
                return _clients.TryGetValue(arg, out spec) ? spec.DeepClone() : new JsonObject { ["Name"] = arg, ["OwnerName"] = user };
            case "client-save":
                _clients[(String)spec["Name"]] = spec;
                return null;
        }
        return null;
    }
}
