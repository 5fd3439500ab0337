using System;

namespace Applications.Epu.Persistence
{
    /// <summary>An image file of the session, located under the session's storage folder.</summary>
    public class ImageFileInfo
    {
        private static readonly char[] Separators = { '\\', '/' };

        public string RootStoragePath { get; set; }
        public string FullFilePath { get; set; }

        /// <summary>The file path relative to the root storage path (the full path when the file lies elsewhere).</summary>
        public string RelativePath
        {
            get
            {
                // Trailing separators are trimmed, so "C:\Data\" and "C:\Data" behave alike. Both
                // paths must be set, or this throws.
                string root = RootStoragePath.TrimEnd(Separators);
                // The separator check keeps "C:\Database\a.mrc" from matching root "C:\Data". Case
                // is ignored, so "c:\data\x" matches as well.
                bool underRoot = FullFilePath.StartsWith(root, StringComparison.OrdinalIgnoreCase)
                    && FullFilePath.Length > root.Length
                    && Array.IndexOf(Separators, FullFilePath[root.Length]) >= 0;
                // For root "C:\Data" and file "C:\Data\Session\a.mrc", this gives "Session\a.mrc".
                // A path equal to the root comes back whole.
                return underRoot ? FullFilePath.Substring(root.Length + 1) : FullFilePath;
            }
        }
    }
}
