// Stand-in for StandaloneFileBrowser (SFB, gkngkc/UnityStandaloneFileBrowser), a native file
// dialog not available here.
using System.Collections.Generic;
using UnityEngine;

namespace SFB
{
    /// <summary>A named group of file extensions shown in the dialog's filter list.</summary>
    public struct ExtensionFilter
    {
        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
        }
    }

    /// <summary>
    /// The file dialog. Nothing is shown: each dialog returns the next choice that the host's part
    /// or a test queued with QueueChoice, or an empty array (the user cancelled) when none is queued.
    /// </summary>
    public static class StandaloneFileBrowser
    {
        private static readonly Queue<string[]> s_Choices = new Queue<string[]>();

        /// <summary>Host/test hook: the path(s) the user will pick in the next dialog.</summary>
        public static void QueueChoice(params string[] paths)
        {
            s_Choices.Enqueue(paths);
        }

        /// <summary>Returns the queued choice; without multiselect only its first path.</summary>
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            var paths = s_Choices.Count > 0 ? s_Choices.Dequeue() : new string[0];
            if (!multiselect && paths.Length > 1)
            {
                paths = new[] { paths[0] };
            }
            EngineLoop.WriteLog("[OpenFilePanel] " + title + " -> " + (paths.Length == 0 ? "(cancelled)" : string.Join(", ", paths)));
            return paths;
        }
    }
}
