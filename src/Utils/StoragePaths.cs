using System;
using UnityEngine;
using Alsanor.Futurama;
using Alsanor.ThreadSafe;

namespace Alsanor.Utils
{
    public class StoragePaths
    {
        public static string SecureStoragePath;
        public static string LargeStoragePath;
        public static string AlternativeSecureStoragePath;

        public static void Init()
        {
            #if UNITY_ANDROID && !UNITY_EDITOR
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

			SecureStoragePath = currentActivity.Call <AndroidJavaObject>("getApplicationInfo").Get<string>("dataDir") + "/files";
			AndroidJavaObject externalPath = new AndroidJavaObject("java.lang.String", string.Empty);
			AndroidJavaObject javaObject = currentActivity.Call<AndroidJavaObject>("getExternalFilesDir", externalPath);
			LargeStoragePath = javaObject.Call<string>("getAbsolutePath");
			Debug.Log ("SecureStoragePath: " + SecureStoragePath + " LargeStoragePath:" + LargeStoragePath);
			InitAlternativeSecureStoragePath();
            #else
            SecureStoragePath = LargeStoragePath = Application.persistentDataPath;
            #endif
        }

		/// <summary>
		///   This code is a workaround to achieve $HOME/Android/data/${applicationPackage}/files/ from native code
		///   The workaround is needed because there is no easy way to get native path returned by UnityPlayer.currentActivity because:
		///		- the object is instance of UnityPlayer inner class
		///		- there is no [Register ("getFilesDir", "()Ljava/io/File;", "GetGetFilesDirHandler")] attribute
		///		- methodInfo needed to access the class method is invalid 
		/// </summary>
		private static void InitAlternativeSecureStoragePath()
		{
			try
			{
				IntPtr c_ContextWrapper = AndroidJNI.FindClass("android/content/ContextWrapper");
				IntPtr m_getFilesDir = AndroidJNIHelper.GetMethodID(c_ContextWrapper, "getFilesDir", "()Ljava/io/File;");
				using (AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using (AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject> ("currentActivity"))
					{
						IntPtr filesDirObj = AndroidJNI.CallObjectMethod(activity.GetRawObject(), m_getFilesDir, new jvalue[0]);
						IntPtr c_File = AndroidJNI.FindClass("java/io/File");
						IntPtr m_getFilesDirPath = AndroidJNIHelper.GetMethodID(c_File, "getAbsolutePath", "()Ljava/lang/String;");
						AlternativeSecureStoragePath = AndroidJNI.CallStringMethod(filesDirObj, m_getFilesDirPath, new jvalue[0]);
					}
				}
			}
			catch (Exception e)
			{
				Log.Warning ("STORAGE PATH : FAILED TO ACCESS ALTERNATIVE SECURE STORAGE PATH ", e.ToString());
			}
		}
    }
}
