// Stand-in for Perforce's .NET API (p4api.net, namespace Perforce.P4), which cannot be had here: a server, by its address.
namespace Perforce.P4
{
    public class Server
    {
        public Server(ServerAddress address)
        {
            Address = address;
        }

        public ServerAddress Address { get; private set; }
    }
}
