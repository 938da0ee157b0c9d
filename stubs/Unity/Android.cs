// Stand-in for the Android host as Unity reaches it (AndroidJavaClass / AndroidJavaObject): there is no Java VM here,
// so each call is written to the console and returns the type's default; a Java object asked for is a stand-in object
// of the same kind, so that calls on it go on being written.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string javaName;

        public AndroidJavaObject(string className, params object[] args) : this(true, className)
        {
            Debug.Log("[Android] new " + className + Arguments(args));
        }

        AndroidJavaObject(bool quiet, string javaName) { this.javaName = javaName; }

        public void Call(string method, params object[] args) => Debug.Log("[Android] " + javaName + "." + method + Arguments(args));

        public T Call<T>(string method, params object[] args)
        {
            Call(method, args);
            return default;
        }

        public T GetStatic<T>(string field)
        {
            Debug.Log("[Android] " + javaName + "." + field);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(true, javaName + "." + field) : default;
        }

        static string Arguments(object[] args) =>
            "(" + string.Join(", ", args.Select(a => a is Array array ? "[" + string.Join(",", array.Cast<object>()) + "]" : a?.ToString())) + ")";

        public override string ToString() => javaName;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
