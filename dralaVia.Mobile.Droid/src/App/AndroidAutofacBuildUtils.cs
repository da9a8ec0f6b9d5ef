/*
 * Creates Autofac child lifetime scopes for Android components and registers each component in its
 * own scope. Each scope is begun from the application's root scope and tagged with a name from
 * Scopes. RegisterAndroidObject is the shared step: it exposes the instance as itself, as every
 * base class up to but not including object and Java.Lang.Object, and as all its interfaces. The
 * instance is externally owned, so disposing the scope leaves the Android object alone. The
 * activity and service helpers throw when the application is not an AndroidAutofacApplication,
 * while the broadcast receiver helper returns null instead.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Autofac;

namespace dralaVia.Mobile.Droid.App
{
    public static class AndroidAutofacBuildUtils
    {
        private static readonly Type TypeOfObject = typeof(object);
        private static readonly Type TypeOfJavaObject = typeof(Java.Lang.Object);


        /// <summary>
        /// Starts a standalone builder rather than a child of the application scope, so the caller
        /// must build and own the resulting container.
        /// </summary>
        public static ContainerBuilder BuilderForAndroidInstance<T>(this T instance)
        {
            if (instance == null) throw new ArgumentNullException(nameof(instance));
            return RegisterAndroidObject(new ContainerBuilder(), instance);
        }

        public static ILifetimeScope BuildActivityContainer<T>(this T act)
            where T : Android.App.Activity
        {
            if (act == null) throw new ArgumentNullException(nameof(act));
            var app = act.Application as AndroidAutofacApplication;
            if (app == null) throw new InvalidOperationException("L'application n'est pas une AndroidAutofacApplication");
            return app.Scope.BeginLifetimeScope(Scopes.Activity, builder => { RegisterAndroidObject(builder, act); });
        }


        public static ILifetimeScope BuildIntentServiceContainer<T>(this T act)
            where T : Android.App.IntentService
        {
            if (act == null) throw new ArgumentNullException(nameof(act));
            var app = act.Application as AndroidAutofacApplication;
            if (app == null) throw new InvalidOperationException("L'application n'est pas une AndroidAutofacApplication");
            return app.Scope.BeginLifetimeScope(Scopes.IntentService, builder => { RegisterAndroidObject(builder, act); });
        }


        public static ILifetimeScope BuildServiceContainer<T>(this T act)
            where T : Android.App.Service
        {
            if (act == null) throw new ArgumentNullException(nameof(act));
            var app = act.Application as AndroidAutofacApplication;
            if (app == null) throw new InvalidOperationException("L'application n'est pas une AndroidAutofacApplication");
            return app.Scope.BeginLifetimeScope(Scopes.Service, builder => { RegisterAndroidObject(builder, act); });
        }
        
        /// <summary>
        /// Any failure of the cast to AndroidAutofacApplication yields null instead of an
        /// exception, so callers must expect a null scope.
        /// </summary>
        public static ILifetimeScope BuildBroadcastReceiverScope(Context ctx)
        {
            if (ctx == null)
                throw new ArgumentNullException(nameof(ctx));
            
            AndroidAutofacApplication androidApp;
            try
            {
                androidApp = ctx.ApplicationContext.JavaCast<AndroidAutofacApplication>();
            }
            catch (Exception)
            {
                return null;
            }
            
            return androidApp
                .Scope
                .BeginLifetimeScope(Scopes.BroadcastReceiver, builder => { RegisterAndroidObject(builder, ctx); });
        }

        /// <summary>
        /// Walks BaseType upward from the runtime type, which is itself left out. For C : B :
        /// Java.Lang.Object the result is just [B].
        /// </summary>
        private static Type[] BuildBaseTypesHierarchy<T>(T act)
        {
            var baseTypes = new List<Type>();
            Type baseRecTyp = act.GetType().BaseType;
            while (baseRecTyp != null && baseRecTyp != TypeOfObject && baseRecTyp != TypeOfJavaObject)
            {
                baseTypes.Add(baseRecTyp);
                baseRecTyp = baseRecTyp.BaseType;
            }

            return baseTypes.ToArray();
        }

        private static ContainerBuilder RegisterAndroidObject(ContainerBuilder bld, object instance)
        {
            bld.RegisterInstance(instance)
                .AsSelf()
                .As(BuildBaseTypesHierarchy(instance))
                .AsImplementedInterfaces()
                .SingleInstance()
                .ExternallyOwned();

            return bld;
        }
    }
}
