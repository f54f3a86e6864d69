// Stand-in for Perforce's .NET API (p4api.net, namespace Perforce.P4), which cannot be had here: a workspace's (client's) spec.
using System;

namespace Perforce.P4
{
    public class Client
    {
        public String Name { get; set; }
        public String OwnerName { get; set; }
        public String Root { get; set; }
        public String Description { get; set; }
        public ClientOption Options { get; set; }
    }
}
