// Stand-in for Perforce's .NET API (p4api.net, namespace Perforce.P4), which cannot be had here: an error, whose message is the server's.
using System;

namespace Perforce.P4
{
    public class P4Exception : Exception
    {
        public P4Exception(String message) : base(message)
        {
        }
    }
}
