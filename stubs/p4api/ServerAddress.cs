// Stand-in for Perforce's .NET API (p4api.net, namespace Perforce.P4), which cannot be had here: a server's address, "[protocol:]host:port".
using System;

namespace Perforce.P4
{
    public class ServerAddress
    {
        public ServerAddress(String uri)
        {
            Uri = uri;
        }

        public String Uri { get; private set; }
    }
}
