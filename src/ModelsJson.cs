using System.Collections.Generic;
using UnityEngine;

public class ModelsJson
{
    public List<string> models;

    public ModelsJson(List<string> modelNames)
    {
        models = modelNames;
    }

    public string ToModelsJson()
    {
        // Produces {"models":[...]}, the same shape JsonToModels.Convert reads.
        return JsonUtility.ToJson(this);
    }

    public List<string> JsonToList(string json)
    {
        // JsonUtility reads an object only, so the list comes from ToModelsJson's {"models":[...]}.
        return JsonUtility.FromJson<ModelsJson>(json).models;
    }
}
