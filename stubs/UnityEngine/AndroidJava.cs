// Stand-in for the Unity engine (UnityEngine.AndroidJavaObject, AndroidJavaClass): there is no Java VM here; calls return blank values, and a call of a Java method without result is printed and kept (Calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        /// <summary>The calls of Java methods without result, "class.method(args)", oldest first.</summary>
        public static readonly List<string> Calls = new List<string>();

        public void Call(string methodName, params object[] args)
        {
            var call = m_ClassName + "." + methodName + "(" + string.Join(", ", args) + ")";
            Calls.Add(call);
            Console.WriteLine("AndroidJavaObject: " + call);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Blank<ReturnType>(methodName); }

        public void CallStatic(string methodName, params object[] args) { }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Blank<ReturnType>(methodName); }

        public FieldType Get<FieldType>(string fieldName) { return Blank<FieldType>(fieldName); }

        public FieldType GetStatic<FieldType>(string fieldName) { return Blank<FieldType>(fieldName); }

        public void Dispose() { }

        private T Blank<T>(string member)
        {
            if (typeof(T) == typeof(string)) return (T)(object)"";
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_ClassName + "." + member);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
