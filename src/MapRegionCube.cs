/*
 * Returns this object's map image when a world point lies inside its BoxCollider bounds; otherwise
 * it returns false and a null texture.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class MapRegionCube : MonoBehaviour
{
  [SerializeField] private Texture _mapImage;

  public bool GetMapImage(Vector3 p, out Texture mapImage)
  {
    BoxCollider cd;
    if (TryGetComponent(out cd))
    {
      if (cd.bounds.Contains(p))
      {
        mapImage = _mapImage;
        return true;
      }
    }

    mapImage = default;
    return false;
  }
}
