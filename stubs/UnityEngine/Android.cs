// Stand-in for Unity 4's AndroidJNI and for the game's Android activity (CalnelixUnityPlayerActivity):
// the JNI calls are answered by the activity stand-in below, which prints each call as "android: name(args)".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct jvalue
	{
		public IntPtr l;
	}

	public static class AndroidJNI
	{
		// handles given out: classes, method ids, field ids and strings, each an index in this table
		private static List<string> handles = new List<string> { null };

		private static IntPtr Handle(string value)
		{
			handles.Add(value);
			return new IntPtr(handles.Count - 1);
		}

		private static string Lookup(IntPtr handle)
		{
			int i = handle.ToInt32();
			return i > 0 && i < handles.Count ? handles[i] : null;
		}

		public static IntPtr FindClass(string name) { return Handle(name); }
		public static IntPtr GetMethodID(IntPtr clazz, string name, string sig) { return Handle(name + " " + sig); }
		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return Handle(Lookup(clazz) + "." + name); }
		public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID) { return Handle(Lookup(fieldID)); }
		/// <summary>
		/// A field missing from the table below reads as 0 here, whereas on a device, looking up a
		/// field the class lacks fails.
		/// </summary>
		public static int GetStaticIntField(IntPtr clazz, IntPtr fieldID) { return CalnelixUnityPlayerActivity.StaticInt(Lookup(fieldID)); }
		// strings are local references: the phone's table holds 512 live ones and aborts the app past that
		internal static int localRefs;

		/// <summary>
		/// Only strings count toward the limit here, yet on a device FindClass and
		/// GetStaticObjectField return local references too.
		/// </summary>
		public static IntPtr NewStringUTF(string value)
		{
			if (++localRefs > 512)
			{
				throw new InvalidOperationException("JNI ERROR (app bug): local reference table overflow (max=512)");
			}
			return Handle(value);
		}

		public static void DeleteLocalRef(IntPtr obj)
		{
			localRefs--;
			handles[obj.ToInt32()] = null;
		}

		public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { Call(methodID, args); }
		public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return (string)Call(methodID, args); }
		public static bool CallBooleanMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return (bool)Call(methodID, args); }
		public static int CallIntMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return (int)Call(methodID, args); }

		/// <summary>
		/// The signature decides how each argument prints: an object argument (L...;) shows as its
		/// looked-up string in quotes, and any other type as the raw number. A missing argument
		/// shows as null or 0, and nothing is passed on to Java.
		/// </summary>
		private static object Call(IntPtr methodID, jvalue[] args)
		{
			string[] method = Lookup(methodID).Split(' ');
			string sig = method[1];
			List<string> shown = new List<string>();
			int a = 0;
			for (int i = 1; sig[i] != ')'; i++, a++)
			{
				if (sig[i] == 'L')
				{
					int end = sig.IndexOf(';', i);
					shown.Add(a < args.Length ? "\"" + Lookup(args[a].l) + "\"" : "null");
					i = end;
				}
				else
				{
					shown.Add(a < args.Length ? args[a].l.ToInt64().ToString() : "0");
				}
			}
			return CalnelixUnityPlayerActivity.Call(method[0], shown);
		}
	}

	/// Stand-in for the game's Android activity.
	public static class CalnelixUnityPlayerActivity
	{
		private const string AccountKey = "ANDROID_ACCOUNT_CREATED";
		private static bool bannerRemoved;

		/// The "no more ads" purchase: unpaid, unless a test's own call says otherwise.
		public static void SetBannerRemovedForTest(bool removed) { bannerRemoved = removed; }

		internal static void Reset() { bannerRemoved = false; }

		internal static int StaticInt(string field)
		{
			switch (field)
			{
				case "android/view/Gravity.TOP": return 48;
				case "android/view/Gravity.BOTTOM": return 80;
				case "android/view/Gravity.LEFT": return 3;
				case "android/view/Gravity.RIGHT": return 5;
				case "android/view/Gravity.CENTER": return 17;
				case "android/view/Gravity.CENTER_HORIZONTAL": return 1;
				case "android/view/Gravity.CENTER_VERTICAL": return 16;
				case "com/prilaro/android/library/thirdparty/admob/Admob.BANNER": return 1;
				case "com/prilaro/android/library/thirdparty/admob/Admob.IAB_BANNER": return 2;
				case "com/prilaro/android/library/thirdparty/admob/Admob.IAB_LEADERBOARD": return 3;
				case "com/prilaro/android/library/thirdparty/admob/Admob.IAB_MRECT": return 4;
			}
			return 0;
		}

		internal static object Call(string name, List<string> args)
		{
			Player.Print("android: " + name + "(" + string.Join(", ", args) + ")");
			switch (name)
			{
				case "startSocialActivity": PlayerPrefs.SetInt(AccountKey, 1); return null;
				case "isAccountCreated": return PlayerPrefs.GetInt(AccountKey, 0) == 1;
				case "isBannerRemoved": return bannerRemoved;
				case "isNetworkReachable": return true;
				case "getDeviceId": return Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? "device-1";
				case "getVersionCode": return 1;
				case "getVersionName": return "1.0";
				case "getAppPackageName": return "com.example.crazyshuttle";
				case "getDeviceModel": return "StandInPhone";
				case "getLanguage": return "en";
				case "getCountry": return "US";
				case "getInstallerPName": return "com.android.vending";
				case "getSecurityName": return "stand-in";
			}
			return null;
		}
	}
}
