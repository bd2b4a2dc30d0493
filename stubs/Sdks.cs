// Stand-ins for the SDKs the game calls: Unity's Android bridge, with the ad SDK's activity
// (com.unity3d.player.UnityPlayer's currentActivity) and android.widget.Toast on its Java side,
// TalkingData analytics and Bugly crash reporting. Each prints the calls it gets; the ad SDK's
// answers reach the game as messages that the host sends to the "SDKManager" object.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        private readonly string name;

        public AndroidJavaObject(string name)
        {
            this.name = name;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "runOnUiThread")
            {
                ((AndroidJavaRunnable)args[0])();
                return;
            }
            Debug.Log(methodName == "show" ? "Toast: " + name : "Activity." + methodName + "(" + string.Join(", ", args) + ")");
        }

        // currentActivity, or Toast's LENGTH_LONG.
        public T GetStatic<T>(string fieldName)
        {
            return (T)(typeof(T) == typeof(int) ? (object)1 : new AndroidJavaObject(fieldName));
        }

        // Toast.makeText(context, text, duration): the toast, named by its text.
        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)(object)new AndroidJavaObject(args[1].ToString());
        }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        Console.WriteLine("TalkingData account: " + accountId);
        return new TDGAAccount();
    }
}

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
        Console.WriteLine("TalkingData start: " + appId + ", " + channelId);
    }

    public static void OnEnd()
    {
        Console.WriteLine("TalkingData end");
    }

    public static string GetDeviceId()
    {
        return "device-" + Environment.MachineName;
    }
}

public static class BuglyAgent
{
    public static void ConfigDebugMode(bool enable)
    {
        Console.WriteLine("Bugly debug mode: " + enable);
    }

    public static void InitWithAppId(string appId)
    {
        Console.WriteLine("Bugly init: " + appId);
    }

    public static void EnableExceptionHandler()
    {
        Console.WriteLine("Bugly exception handler on");
    }
}
