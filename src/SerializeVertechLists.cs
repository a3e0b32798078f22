/*
 * Serializable wrappers that convert a list of Vector3 vertices, or a list of model names, to and
 * from JSON with JsonUtility. The JSON stays an object with a vertex or models field.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class JsonToVertices
{
  public List<Vector3> vertex = new List<Vector3>();

  public JsonToVertices(List<Vector3> vtx)
  {
    vertex = vtx;

  }

  public string ToVerticesJson()
  {
    return JsonUtility.ToJson(this);
  }

  public static JsonToVertices Convert(string jsonString)
  {
    return JsonUtility.FromJson<JsonToVertices>(jsonString);
  }
}

[System.Serializable]
public class JsonToModels
{
  public List<string> models = new List<string>();

  public static JsonToModels Convert(string jsonString)
  {
    return JsonUtility.FromJson<JsonToModels>(jsonString);
  }
}
