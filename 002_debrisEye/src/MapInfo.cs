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
      // Changes the texture on the Image's material, not its sprite.
      img.material.mainTexture = mapImage;
    }
  }
}
