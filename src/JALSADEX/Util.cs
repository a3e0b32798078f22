using System;
using System.IO;
using UnityEngine;

namespace JALSADEX
{
    /// <summary>
    /// Shared helpers for the pin and memo data: new row ids and the folder that holds memo
    /// attachments.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// A new unique id for a pin, dose pin, memo, file, polygon or capture row. It holds no
        /// "_", since stored attachment names use "_" to end the id prefixes.
        /// </summary>
        public static string GetUUID()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// The full path of a stored attachment in the attach folder beside the DB folder. The
        /// folder is created if it is missing, so a file can be copied there at once.
        /// </summary>
        public static string BuildAttachFolderPath(string fileName)
        {
            var folder = Application.dataPath + "/../DB/AttachFile/";
            Directory.CreateDirectory(folder);
            return folder + fileName;
        }
    }
}
