using UnityEngine;

namespace JALSADEX
{
    /// <summary>
    /// The result of one pick: the world point that was hit and the name of the object hit.
    /// </summary>
    public class PickInfo
    {
        public Vector3 Pos { get; set; }
        public string Name { get; set; }
    }
}
