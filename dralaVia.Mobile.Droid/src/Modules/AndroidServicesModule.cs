/*
 * Autofac module that registers Android system services taken from the application passed in. Each
 * of the five services in Load is fetched once from that application, cast to its Java type and
 * exposed as itself, as its interfaces, and under a name equal to its service string. Every
 * registration is a single instance marked externally owned, so the container does not dispose it.
 */
using Android.Accounts;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.OS.Storage;
using Android.Runtime;
using Android.Views;
using Autofac;
using Java.Interop;

namespace dralaVia.Mobile.Droid.Modules
{
    public class AndroidServicesModule : Module
    {
        private readonly Application _ctx;

        public AndroidServicesModule(Application context)
        {
            _ctx = context;
        }

        protected override void Load(ContainerBuilder builder)
        {
            RegisterSystemService<ConnectivityManager>(builder, Context.ConnectivityService);
            RegisterSystemService<DownloadManager>(builder, Context.DownloadService);
            RegisterSystemService<StorageManager>(builder, Context.StorageService);
            RegisterSystemService<AccountManager>(builder, Context.AccountService);
            RegisterSystemService<PowerManager>(builder, Context.PowerService);

            // The inflater comes from whichever Context the container resolves, not from the
            // stored application, so a Context registration must exist.
            builder
                .Register(b => b.Resolve<Context>().GetSystemService(Context.LayoutInflaterService) as LayoutInflater)
                .AsSelf().SingleInstance().ExternallyOwned();

            base.Load(builder);
        }

        private void RegisterSystemService<T>(ContainerBuilder b, string name) where T : class, IJavaObject =>
            b.Register(_ => _ctx.GetSystemService(name).JavaCast<T>()).AsSelf().AsImplementedInterfaces().Named<T>(name)
                .SingleInstance().ExternallyOwned();
    }
}
