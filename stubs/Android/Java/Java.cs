// Stand-in for the Android platform (Mono.Android): the Java peer base types Java.Lang.Object,
// Java.Lang.Class, Java.IO.File and the Android.Runtime binding helpers. There is no Java VM here, so a
// "Java object" is a plain managed object with a unique non-zero handle until it is disposed.
using System;
using System.Threading;

namespace Java.Lang
{
    public class Object : global::Android.Runtime.IJavaObject
    {
        static long _lastHandle;
        readonly object _value;

        public Object()
        {
            Handle = new IntPtr(Interlocked.Increment(ref _lastHandle));
        }

        public Object(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
        {
            Handle = handle != IntPtr.Zero ? handle : new IntPtr(Interlocked.Increment(ref _lastHandle));
        }

        Object(object value) : this()
        {
            _value = value;
        }

        /// <summary>Zero once the peer is disposed.</summary>
        public IntPtr Handle { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            Handle = IntPtr.Zero;
        }

        // Boxing of primitives as java.lang.Integer does, e.g. for Marker.Tag.
        public static implicit operator Object(int value) => new Object(value);

        public static explicit operator int(Object value)
        {
            if (value?._value is int i)
                return i;
            throw new InvalidCastException("Java object is not a java.lang.Integer");
        }

        public override string ToString() => _value?.ToString() ?? base.ToString();
    }

    public sealed class Class : Object
    {
        Class(Type type)
        {
            Type = type;
        }

        internal Type Type { get; }

        public string Name => Type.FullName;

        public static Class FromType(Type type) => new Class(type ?? throw new ArgumentNullException(nameof(type)));
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path ?? throw new ArgumentNullException(nameof(path));
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);

        public override string ToString() => Path;
    }
}

namespace Java.Interop
{
    /// <summary>Marks a managed method to be exported to Java under the given name.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }

        public ExportAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public static class Extensions
    {
        /// <summary>Without a Java VM every peer is already its managed type: a checked managed cast.</summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            if (instance == null)
                return null;
            return instance as TResult
                   ?? throw new InvalidCastException($"Unable to convert instance of type '{instance.GetType().FullName}' to type '{typeof(TResult).FullName}'.");
        }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// On a device this copies the resource ids of library projects into the app's Resource class.
        /// Nothing here ships Android resources, so there is nothing to update.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}
