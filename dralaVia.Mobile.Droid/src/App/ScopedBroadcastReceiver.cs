/*
 * Wraps each broadcast in a fresh broadcast-receiver scope that is disposed after HandleIntent
 * returns; subclasses implement HandleIntent, because OnReceive is sealed.
 */
using System;
using Android.Content;
using Android.Runtime;
using Autofac;

namespace dralaVia.Mobile.Droid.App
{
    public abstract class ScopedBroadcastReceiver : BroadcastReceiver
    {
        public sealed override void OnReceive(Context context, Intent intent)
        {
            // The scope is null when the application cast fails; using accepts null, but
            // HandleIntent then receives it.
            using (var scope = AndroidAutofacBuildUtils.BuildBroadcastReceiverScope(context))
            {
                this.HandleIntent(scope, context, intent);
            }
        }

        protected abstract void HandleIntent(ILifetimeScope scope, Context context, Intent intent);

        protected ScopedBroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected ScopedBroadcastReceiver() : base()
        {
        }
    }
}
