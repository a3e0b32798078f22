/*
 * After each frame's updates, turns the billboard toward the main camera around the vertical axis
 * only.
 */
using UnityEngine;

public class Compare3D : MonoBehaviour
{
  [SerializeField] private GameObject _billboard;
  [SerializeField] private GameObject _floor;

  void LateUpdate()
  {
    Vector3 v = Camera.main.transform.position - transform.position;
    v.y = 0.0f;
    _billboard.transform.rotation = Quaternion.LookRotation(v);
  }
}
