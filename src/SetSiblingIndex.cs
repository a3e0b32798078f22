/*
 * At Start, moves this object to the serialized position among its siblings.
 */
using UnityEngine;

public class SetSiblingIndex : MonoBehaviour
{
    [SerializeField] private int index;
    void Start()
    {
        transform.SetSiblingIndex(index);
    }

    void Update()
    {
        
    }
}
