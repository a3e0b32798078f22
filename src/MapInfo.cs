using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class MapInfo : MonoBehaviour
{
  public void SetMapImage(Texture mapImage)
  {
    Image img;
    if (TryGetComponent(out img))
    {
      // Without a sprite the Image draws its material's texture. The shared default UI material
      // is copied first so that the map does not show on every other image.
      img.sprite = null;
      if (img.material == Graphic.defaultGraphicMaterial)
      {
        img.material = new Material(img.material);
      }
      img.material.mainTexture = mapImage;
    }
  }
}
