/*
 * Returns the map texture for a world point. Children are asked in order, and the first
 * MapRegionCube that matches wins; with no match the result is null.
 */
using UnityEngine;
namespace debrisEye.VR
{
    /// <summary>
    /// 地図情報を取得する
    /// 子の地図領域情報から点が一致する領域の地図情報を返す。
    /// </summary>
    public class MapSearch : MonoBehaviour
    {
        public Texture GetMapInfo(Vector3 p)
        {
            foreach (Transform child in transform)
            {
                if (child.GetComponent<MapRegionCube>().GetMapImage(p, out var img))
                {
                    return img;
                }
            }
            return null;

        }
    }
}
