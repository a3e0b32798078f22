using System.Collections.Generic;
using UnityEngine;

public class ModelsJson
{
    public List<string> models;

    public ModelsJson(List<string> cms)
    {
        models = cms;
    }

    public string ToModelsJson()
    {
        // Produces {"models":[...]}, the same shape JsonToModels.Convert reads.
        return JsonUtility.ToJson(this);
    }

    public List<string> JsonToList(string json)
    {
        return JsonUtility.FromJson<List<string>>(json) as List<string>;
    }
}
