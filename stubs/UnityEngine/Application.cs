// Stand-in for Unity's Application, SystemLanguage, Debug, WWW.EscapeURL and Handheld.
using System;
using System.Text;

namespace UnityEngine
{
    public enum SystemLanguage { English, Japanese, ChineseSimplified, ChineseTraditional }

    public enum AndroidActivityIndicatorStyle { Small }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Reads the LANG environment variable instead of the device language as Unity
                // does, and any language not matched here gives English.
                string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").Replace('-', '_');
                if (lang.StartsWith("ja")) return SystemLanguage.Japanese;
                if (lang.StartsWith("zh_CN") || lang.StartsWith("zh_SG")) return SystemLanguage.ChineseSimplified;
                if (lang.StartsWith("zh_TW") || lang.StartsWith("zh_HK")) return SystemLanguage.ChineseTraditional;
                return SystemLanguage.English;
            }
        }

        public static AsyncOperation LoadLevelAsync(int index) { return Engine.QueueLevel(index); }

        /// <summary>
        /// Only logs the URL, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Engine.Log("open url: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Engine.Log("error: " + message); }
    }

    public class WWW
    {
        // Form encoding as Unity's: a space becomes '+', reserved and non-ASCII bytes %XX.
        public static string EscapeURL(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                if (b == ' ') sb.Append('+');
                else if (b < 32 || b > 126 || "@&;:<>=?\"'/\\!#%+$,{}|^[]`".IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("X2"));
                else sb.Append((char)b);
            }
            return sb.ToString();
        }
    }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
    }
}
