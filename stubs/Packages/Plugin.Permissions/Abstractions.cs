// Stand-in for Plugin.Permissions.Abstractions (package Plugin.Permissions, not served here).
namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Location,
        Storage
    }

    public enum PermissionStatus
    {
        Denied,
        Granted
    }
}
