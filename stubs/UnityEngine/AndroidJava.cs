// Stand-in for UnityEngine's Java bridge: calls go by name to the stand-ins marked [JavaClass("java.name")] in this assembly.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public class JavaClassAttribute : Attribute
    {
        static readonly Dictionary<string, object> instances = new Dictionary<string, object>();

        public readonly string javaName;

        public JavaClassAttribute(string javaName)
        {
            this.javaName = javaName;
        }

        // The one shared instance of the stand-in for that Java class.
        public static object Instance(string javaName)
        {
            object o;
            if (instances.TryGetValue(javaName, out o))
            {
                return o;
            }
            foreach (Type t in typeof(JavaClassAttribute).Assembly.GetTypes())
            {
                JavaClassAttribute a = t.GetCustomAttribute<JavaClassAttribute>();
                if (a != null && a.javaName == javaName)
                {
                    o = Activator.CreateInstance(t, true);
                    instances[javaName] = o;
                    return o;
                }
            }
            throw new AndroidJavaException("java.lang.ClassNotFoundException: " + javaName);
        }
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal object inner;

        internal AndroidJavaObject(object inner)
        {
            this.inner = inner;
        }

        public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, args)); }

        public T Get<T>(string fieldName)
        {
            FieldInfo f = inner.GetType().GetField(fieldName);
            if (f == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
            }
            return Wrap<T>(f.GetValue(inner));
        }

        /// <summary>
        /// This releases nothing, whereas Unity's Dispose frees the underlying Java reference.
        /// </summary>
        public void Dispose()
        {
        }

        protected object Invoke(string methodName, object[] args)
        {
            object[] a = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                a[i] = args[i] is AndroidJavaObject j ? j.inner : args[i];
            }
            MethodInfo found = null;
            foreach (MethodInfo m in inner.GetType().GetMethods())
            {
                // Methods are matched only by name and argument count, and the last match wins,
                // unlike the Java bridge, which matches the full signature built from the argument
                // types.
                if (m.Name == methodName && !m.IsStatic && m.GetParameters().Length == a.Length)
                {
                    found = m;
                }
            }
            if (found == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
            }
            try
            {
                return found.Invoke(inner, a);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static T Wrap<T>(object r)
        {
            if (r == null || r is T)
            {
                return (T)r;
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(r);
            }
            return (T)Convert.ChangeType(r, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Unlike Unity, each class name maps to one shared instance, so static and instance calls
        /// reach the same object.
        /// </summary>
        public AndroidJavaClass(string className) : base(JavaClassAttribute.Instance(className))
        {
        }

        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Call<T>(methodName, args); }
        public T GetStatic<T>(string fieldName) { return Get<T>(fieldName); }
    }
}
