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
    /// A handle on a Java object; no Java runs here. A handle is named after how it was got, keeps
    /// the calls made on it that return something (an Intent its action, type and extras) and hands
    /// back a handle named after the call; a static string field reads as its qualified name. A call
    /// that returns nothing (an action, as startActivity) writes one log line: its target and its
    /// arguments, each handle with the calls it kept.
    /// </summary>
    public class AndroidJavaObject
    {
        private readonly string m_name;
        private readonly System.Collections.Generic.List<string> m_calls = new System.Collections.Generic.List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            m_name = args.Length == 0 ? className : className + "(" + Describe(args) + ")";
        }

        public void Call(string methodName, params object[] args)
        {
            Console.Error.WriteLine("[AndroidJava] " + this + "." + methodName + "(" + Describe(args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            string call = methodName + "(" + Describe(args) + ")";
            m_calls.Add(call);
            return Result<T>(m_name + "." + call);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Result<T>(m_name + "." + methodName + "(" + Describe(args) + ")");
        }

        public T GetStatic<T>(string fieldName)
        {
            return Result<T>(m_name + "." + fieldName);
        }

        private static T Result<T>(string name)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject(name);
            }
            if (typeof(T) == typeof(string))
            {
                return (T)(object)name;
            }
            return default(T);
        }

        private static string Describe(object[] args)
        {
            var parts = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                parts[i] = args[i] is string ? "\"" + args[i] + "\"" : Convert.ToString(args[i]);
            }
            return string.Join(", ", parts);
        }

        public override string ToString()
        {
            return m_calls.Count == 0 ? m_name : m_name + "{" + string.Join(", ", m_calls) + "}";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
