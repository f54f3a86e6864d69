// Stand-in for Perforce's .NET API (p4api.net, namespace Perforce.P4), which cannot be had here: a workspace's options.
namespace Perforce.P4
{
    public enum ClientOption
    {
        None,
    }
}
