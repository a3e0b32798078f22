using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The dose outline's vertices as stored in polygon.vertex.</summary>
public class PolygonJsonTests
{
    [Fact]
    public void VerticesRoundTripThroughTheStoredJson()
    {
        var vertices = new List<Vector3> { new Vector3(1.5f, 0f, -2f), new Vector3(3f, 0.25f, 4f) };

        string json = new JsonToVertices(vertices).ToVerticesJson();
        List<Vector3> back = JsonToVertices.Convert(json).vertex;

        Assert.StartsWith("{\"vertex\":[{\"x\":1.5", json);
        Assert.Equal(vertices, back);
    }
}
