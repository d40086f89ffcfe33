// Stand-in for the device that Unity reports: Application, RuntimePlatform, SystemInfo, Screen and
// QualitySettings. Plain defaults (a folder under the user's home, LinuxPlayer, a desktop model,
// 640x960), each changed by an environment variable that the README names.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                var path = Setting("UNITY_PERSISTENT_DATA_PATH", Path.Combine(home, ".jester"));
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform
        {
            get { return (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), Setting("UNITY_PLATFORM", "LinuxPlayer")); }
        }

        internal static string Setting(string variable, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return Application.Setting("UNITY_DEVICE_MODEL", "PC"); }
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return int.Parse(Application.Setting("UNITY_SCREEN_WIDTH", "640")); }
        }

        public static int height
        {
            get { return int.Parse(Application.Setting("UNITY_SCREEN_HEIGHT", "960")); }
        }
    }

    /// <summary>Unity's six default quality levels, the fourth in use.</summary>
    public static class QualitySettings
    {
        private static int _level = 3;

        public static string[] names
        {
            get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; }
        }

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            _level = index;
        }
    }
}
