// Stand-in of the Unity engine: Application, Debug, SystemInfo, Handheld and the Android bridge.
// It plays a release build on an Android phone; log lines go to standard error.
#region __ USINGS __
using System;
using System.IO;
#endregion // USINGS

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static string identifier
        {
            get { return "com.example.puzzle"; }
        }

        public static string productName
        {
            get { return "Puzzle"; }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The folder in env GAME_DATA_DIR (created if missing), by default a folder in the temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Path.GetTempPath(), "game-data");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void OpenURL(string url)
        {
            Console.Error.WriteLine("[Application.OpenURL] " + url);
        }

        public static void Quit()
        {
            Console.Error.WriteLine("[Application.Quit]");
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            Console.Error.WriteLine(message ?? "Null");
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("[warning] " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("[error] " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("[exception] " + exception);
        }
    }

    public static class SystemInfo
    {
        /// <summary>A stable id, kept in the data folder (made once).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "device-id.txt");
                if (File.Exists(path))
                {
                    string id = File.ReadAllText(path).Trim();
                    if (id.Length > 0)
                    {
                        return id;
                    }
                }
                string made = Guid.NewGuid().ToString("N");
                File.WriteAllText(path, made);
                return made;
            }
        }

        public static string operatingSystem
        {
            get { return "Android OS 8.0.0 / API-26"; }
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.Error.WriteLine("[Handheld.Vibrate]");
        }
    }

    /// <summary>
    /// A handle on a Java object: each call writes one log line. A call that returns a Java object
    /// gives a new handle on it, so chained calls go on; other results are default(T).
    /// </summary>
    public class AndroidJavaObject
    {
        private readonly string m_className;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            LogCall(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            LogCall(methodName, args);
            return Result<T>(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            LogCall(methodName, args);
            return Result<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            LogCall(fieldName, null);
            return Result<T>(fieldName);
        }

        private void LogCall(string member, object[] args)
        {
            Console.Error.WriteLine("[AndroidJava] " + m_className + "." + member + (args == null ? "" : "(" + string.Join(", ", args) + ")"));
        }

        private T Result<T>(string member)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject(m_className + "." + member);
            }
            return default(T);
        }

        public override string ToString()
        {
            return m_className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
