/*
 * Six message kinds numbered 0 to 5, with None as the default value.
 */
namespace dralaVia.Mobile.Models
{
    public enum MessageType
    {
        None,
        Warning,
        Info,
        Danger,
        Success,
        WorkInProgress
    }
}
