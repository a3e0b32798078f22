/*
 * Holds a serializable list of vertex positions for Unity serialization.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class jsontester
{
    public List<Vector3> vertex = new List<Vector3>();
}
