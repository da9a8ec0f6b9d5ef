/*
 * Tag names that mark each kind of child lifetime scope begun in AndroidAutofacBuildUtils.
 */
namespace dralaVia.Mobile.Droid.App
{
    public static class Scopes
    {
        public const string Activity = "activity";
        public const string IntentService = "intent_service";
        public const string Service = "service";
        public const string BroadcastReceiver = "broadcast_receiver";
    }
}
