using System;
using UnityEngine;

namespace JALSADEX
{
    /// <summary>
    /// Settings read by the panels.
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// The page the Debris Wiki button opens: the DEBRISEYE_WIKI_URL environment variable, or
        /// the wiki page kept beside the application data (Wiki/index.html under dataPath).
        /// </summary>
        public static string WikiURL =>
            Environment.GetEnvironmentVariable("DEBRISEYE_WIKI_URL")
            ?? new Uri(Application.dataPath + "/Wiki/index.html").AbsoluteUri;
    }
}
