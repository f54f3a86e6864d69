using System;

namespace P4Connect
{
    /// <summary>
    /// The settings of one connection to a Perforce server.
    /// </summary>
    public class ConnectionConfig
    {
        public String Protocol;
        public String Host;
        public String Port;
        public String Server;
        public bool ServerValid;
        public String User;
        public String Password;
        public String Workspace;

        public ConnectionConfig(bool fromConfig)
        {
            if (fromConfig)
            {
                FromConfig();
            }
        }

        /// <summary>
        /// Joins the pieces into a Perforce address, "protocol:host:port" or "host:port".
        /// </summary>
        public static String ServerFromPieces(String protocol, String host, String port)
        {
            String server = host + ":" + port;
            return String.IsNullOrEmpty(protocol) ? server : protocol + ":" + server;
        }

        public void FromConfig()
        {
            Server = Config.ServerURI;
            User = Config.Username;
            Password = Config.Password;
            Workspace = Config.Workspace;
            // Two empty pieces in front, so that a missing protocol or host is empty.
            String[] pieces = ("::" + Server).Split(':');
            Protocol = pieces[pieces.Length - 3];
            Host = pieces[pieces.Length - 2];
            Port = pieces[pieces.Length - 1];
        }

        public void ToConfig()
        {
            Config.ServerURI = Server;
            Config.Username = User;
            Config.Password = Password;
            Config.Workspace = Workspace;
        }
    }
}
