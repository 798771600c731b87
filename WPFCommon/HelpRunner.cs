using System.Diagnostics;

namespace WPFCommon
{
    /// <summary>
    /// Opens a help page in the default browser. The key names the tool the visit comes from (as
    /// the tools' other links do with utm_source); the anchor, when given, jumps to a section.
    /// </summary>
    public static class HelpRunner
    {
        public static void Run(string url, string key, string anchor)
        {
            var page = url + "?utm_source=" + key + "&utm_medium=help";
            if (!string.IsNullOrEmpty(anchor))
                page += "#" + anchor;
            Process.Start(page);
        }
    }
}
