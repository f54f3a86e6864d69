// Stand-in for Perforce's .NET API (p4api.net, namespace Perforce.P4), which cannot be had here: a user's spec.
using System;

namespace Perforce.P4
{
    public class User
    {
        public String Id { get; set; }
        public String FullName { get; set; }
        public String EmailAddress { get; set; }
        public String Password { get; set; }
    }
}
