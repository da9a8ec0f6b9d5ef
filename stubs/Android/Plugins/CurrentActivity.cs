// Stand-in for the Plugin.CurrentActivity package (Android): tracks the activity in front through the
// application's activity lifecycle callbacks.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        /// <summary>The activity created or resumed last, until it is destroyed.</summary>
        Activity Activity { get; set; }

        Android.Content.Context AppContext { get; }

        void Init(Application application);

        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    class CurrentActivityImplementation : Java.Lang.Object, ICurrentActivity, Application.IActivityLifecycleCallbacks
    {
        Application _application;

        public Activity Activity { get; set; }

        public Android.Content.Context AppContext => _application ?? Application.Context;

        public void Init(Application application)
        {
            _application?.UnregisterActivityLifecycleCallbacks(this);
            _application = application;
            application.RegisterActivityLifecycleCallbacks(this);
        }

        public void Init(Activity activity, Bundle bundle)
        {
            Init(activity.Application);
            Activity = activity;
        }

        void Application.IActivityLifecycleCallbacks.OnActivityCreated(Activity activity, Bundle savedInstanceState) => Activity = activity;
        void Application.IActivityLifecycleCallbacks.OnActivityStarted(Activity activity) { }
        void Application.IActivityLifecycleCallbacks.OnActivityResumed(Activity activity) => Activity = activity;
        void Application.IActivityLifecycleCallbacks.OnActivityPaused(Activity activity) { }
        void Application.IActivityLifecycleCallbacks.OnActivityStopped(Activity activity) { }

        void Application.IActivityLifecycleCallbacks.OnActivityDestroyed(Activity activity)
        {
            if (Activity == activity)
                Activity = null;
        }
    }
}
