// Stand-in: UnityEngine.AndroidJavaObject and AndroidJavaClass, handles on Java objects and
// classes. There is no Java here: class names dispatch to the C# stand-in Java classes below.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string m_ClassName;

        internal AndroidJavaObject(string className) { m_ClassName = className; }

        public void Call(string methodName, params object[] args) => Invoke(methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)Invoke(methodName, args);
        public void CallStatic(string methodName, params object[] args) => JavaClasses.CallStatic(m_ClassName, methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)JavaClasses.CallStatic(m_ClassName, methodName, args);
        public T GetStatic<T>(string fieldName) => (T)JavaClasses.GetStatic(m_ClassName, fieldName);

        /// <summary>
        /// An unknown method throws a plain Exception here, where Unity raises an
        /// AndroidJavaException carrying the Java error.
        /// </summary>
        internal virtual object Invoke(string methodName, object[] args) =>
            throw new Exception("java.lang.NoSuchMethodError: no method " + methodName + " in " + m_ClassName);

        public override string ToString() => m_ClassName;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
            if (!JavaClasses.Exists(className)) throw new Exception("java.lang.ClassNotFoundException: " + className);
        }
    }
}
