// Stand-in for Unity's Android Java bridge (Unity engine): AndroidJavaObject, AndroidJavaClass, AndroidJNI, AndroidJNIHelper and jvalue; off Android there is no Java VM: a class and a static object field give empty handles whose void calls do nothing (the toast a device without that activity would not show), every other call throws.
using System;

namespace UnityEngine
{
    public struct jvalue
    {
        public IntPtr l;
    }

    public class AndroidJavaObject : IDisposable
    {
        // An empty handle: a class or a static field's object that reaches no Java code.
        protected AndroidJavaObject()
        {
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            throw AndroidJNI.NotAvailable();
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw AndroidJNI.NotAvailable();
        }

        public T Get<T>(string fieldName)
        {
            throw AndroidJNI.NotAvailable();
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject();
            }
            throw AndroidJNI.NotAvailable();
        }

        public IntPtr GetRawObject()
        {
            throw AndroidJNI.NotAvailable();
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }

    public static class AndroidJNI
    {
        internal static Exception NotAvailable()
        {
            return new PlatformNotSupportedException("The Android Java bridge is only available in the Android player.");
        }

        public static IntPtr FindClass(string name)
        {
            throw NotAvailable();
        }

        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            throw NotAvailable();
        }

        public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            throw NotAvailable();
        }
    }

    public static class AndroidJNIHelper
    {
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
        {
            throw AndroidJNI.NotAvailable();
        }
    }
}
