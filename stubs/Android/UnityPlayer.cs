// Stand-in for the Android class com.unity3d.player.UnityPlayer: the current activity handle and
// messages from the Android side to a named GameObject, delivered on the next frame as Unity does.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static AndroidJavaObject currentActivity = new AndroidJavaObject("android.app.Activity");

        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            EngineHost.NextFrame(() => GameObject.Find(objectName).SendMessage(methodName, message));
        }
    }
}
