// Stand-in for Unity's Android Java bridge (Unity engine): AndroidJavaObject, AndroidJavaClass, AndroidJNI, AndroidJNIHelper and jvalue; off Android every call throws, as there is no Java VM.
using System;

namespace UnityEngine
{
    public struct jvalue
    {
        public IntPtr l;
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw AndroidJNI.NotAvailable();
        }

        public void Call(string methodName, params object[] args)
        {
            throw AndroidJNI.NotAvailable();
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
        public AndroidJavaClass(string className) : base(className)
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
