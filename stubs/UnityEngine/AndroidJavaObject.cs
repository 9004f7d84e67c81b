// Stand-in for the Unity engine: only the members the game calls (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    // Java is reached through .NET: a Java class is the .NET type whose full name is the Java class
    // name (looked for in the loaded assemblies, then in the assemblies beside the program), and
    // its methods and fields are called by name through reflection.
    public class AndroidJavaObject
    {
        const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
        static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>();

        internal Type m_Class;
        internal object m_Instance;   // null for a class

        internal AndroidJavaObject(Type type, object instance)
        {
            m_Class = type;
            m_Instance = instance;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(Invoke(methodName, args));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            object value = m_Class.InvokeMember(fieldName, Members | BindingFlags.Static | BindingFlags.GetField | BindingFlags.GetProperty, null, null, null);
            return Convert<FieldType>(value);
        }

        object Invoke(string methodName, object[] args)
        {
            return m_Class.InvokeMember(methodName, Members | BindingFlags.Instance | BindingFlags.InvokeMethod, null, m_Instance, args);
        }

        // A Java object comes back wrapped, as Unity hands it back.
        static T Convert<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return value == null ? default(T) : (T)(object)new AndroidJavaObject(value.GetType(), value);
            return (T)value;
        }

        internal static Type FindClass(string className)
        {
            Type type;
            if (classes.TryGetValue(className, out type)) return type;
            type = Search(AppDomain.CurrentDomain.GetAssemblies(), className);
            if (type == null)
            {
                List<Assembly> beside = new List<Assembly>();
                foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try { beside.Add(Assembly.LoadFrom(file)); }
                    catch (BadImageFormatException) { }
                }
                type = Search(beside.ToArray(), className);
            }
            if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
            classes[className] = type;
            return type;
        }

        static Type Search(Assembly[] assemblies, string className)
        {
            foreach (Assembly a in assemblies)
            {
                Type t = a.GetType(className);
                if (t != null) return t;
            }
            return null;
        }
    }
}
