// Stand-in for UnityEngine's Android bridge (AndroidJavaClass, AndroidJavaObject): no Java runs; each call is logged.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Every call made on the bridge, as "Class.method(args)", in order.</summary>
        public static readonly List<string> calls = new List<string>();
        protected readonly string className;
        readonly object[] arguments;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            arguments = args;
            Log("new", args);
        }

        protected void Log(string method, object[] args)
        {
            string entry = className + "." + method + "(" + string.Join(", ", args) + ")";
            calls.Add(entry);
            Debug.Log("Android " + entry);
        }

        /// <summary>A java.io.File answers exists() from the real file; other calls give an empty answer.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Log(methodName, args);
            if (className == "java.io.File" && methodName == "exists" && typeof(T) == typeof(bool))
                return (T)(object)File.Exists((string)arguments[0]);
            return Answer<T>(methodName);
        }

        public void Call(string methodName, params object[] args) { Log(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return Answer<T>(methodName);
        }

        /// <summary>A static field reads as its own name.</summary>
        public T GetStatic<T>(string fieldName)
        {
            Log(fieldName, new object[0]);
            return Answer<T>(fieldName);
        }

        static T Answer<T>(string name)
        {
            if (typeof(T) == typeof(string)) return (T)(object)name;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
            return default(T);
        }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
