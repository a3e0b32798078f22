using UnityEngine;

/// <summary>
/// Has no logic; Start and Update are empty.
/// </summary>
public class VRButton : MonoBehaviour
{
  // Start is called before the first frame update
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }
}
