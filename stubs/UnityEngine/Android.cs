// Stand-in for the Unity engine (UnityEngine): AndroidJavaClass/AndroidJavaObject as the device and the app's Java activity; no renderer.
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal static string pickedImagePath;

        internal AndroidJavaObject() { }

        public T GetStatic<T>(string fieldName)
        {
            switch (fieldName)
            {
                case "currentActivity": return (T)(object)new AndroidJavaObject();
                case "pickedImagePath": return (T)(object)pickedImagePath;
                default: Console.WriteLine("AndroidJava: " + fieldName); return default;
            }
        }

        public void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "getInstallerString":
                    // A side-loaded app: the installer is empty, so the store check stays in force.
                    EngineHost.UnitySendMessage((string)args[0], (string)args[1], "");
                    break;
                case "getExternStorDir":
                    Directory.CreateDirectory(EngineHost.ExternalStorageDir);
                    EngineHost.UnitySendMessage((string)args[0], (string)args[1], EngineHost.ExternalStorageDir);
                    break;
                case "shareText":
                    Console.WriteLine($"shareText: {args[0]} | {args[1]} | {args[2]}");
                    break;
                case "addImageToGallery":
                    Console.WriteLine("addImageToGallery: " + args[0]);
                    break;
                case "loadImagefromGallery":
                    EngineHost.pendingPick = ((string)args[0], (string)args[1]);
                    Console.WriteLine("loadImagefromGallery: waiting for pick");
                    break;
                default:
                    Console.WriteLine("AndroidJava: " + methodName);
                    break;
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }

    public static partial class EngineHost
    {
        static string externalStorageDir;
        internal static (string objectName, string method)? pendingPick;

        // What the device answers for its external storage folder.
        public static string ExternalStorageDir
        {
            get => externalStorageDir ?? Application.persistentDataPath + "/external";
            set => externalStorageDir = value;
        }

        // The user picks a file in the gallery: the pending loadImagefromGallery call gets its answer.
        public static void AnswerPick(string file)
        {
            if (pendingPick == null) { Console.WriteLine("AnswerPick: no gallery pick is pending"); return; }
            var (objectName, method) = pendingPick.Value;
            pendingPick = null;
            AndroidJavaObject.pickedImagePath = file;
            UnitySendMessage(objectName, method, file);
        }

        // The Java side answers by object name and method, as UnitySendMessage does.
        internal static void UnitySendMessage(string objectName, string method, string value)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null) Console.WriteLine("SendMessage: object " + objectName + " not found!");
            else go.SendMessage(method, value);
        }
    }
}
