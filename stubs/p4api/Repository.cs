// Stand-in for Perforce's .NET API (p4api.net, namespace Perforce.P4), which cannot be had here: a server's users and workspaces, reached through its connection.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Perforce.P4
{
    public class Repository
    {
        public Repository(Server server)
        {
            Connection = new Connection(server);
        }

        public Connection Connection { get; private set; }

        public User GetUser(String user)
        {
            return Connection.Run("user", user, null).Deserialize<User>();
        }

        public IList<User> GetUsers()
        {
            return Connection.Run("users", null, null).Deserialize<List<User>>();
        }

        public void UpdateUser(User user)
        {
            Connection.Run("user-save", null, user);
        }

        public Client GetClient(String client)
        {
            return Connection.Run("client", client, null).Deserialize<Client>();
        }

        public IList<Client> GetClients()
        {
            return Connection.Run("clients", null, null).Deserialize<List<Client>>();
        }

        public void UpdateClient(Client client)
        {
            Connection.Run("client-save", null, client);
        }
    }
}
