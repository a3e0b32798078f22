/*
 * Seeds a memo pin with its memo, a dose pin and that dose pin's polygon straight into a first
 * scene's database. It then starts the program again on the same data folder and checks what was
 * rebuilt. Pin positions are the stored point plus the stored offset, and labels and pin colors
 * come from the rows. The polygon keeps its four vertices and its area.
 */
using debrisEye;
using JALSADEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The program starting on the example scene.</summary>
public class StartTests
{
    [Fact]
    public void SavedPinsAndOutlineStandWhereStoredAfterARestart()
    {
        var first = TestScene.Start();
        first.Sql("INSERT INTO pin(pin_id, x, y, z, ox, oy, oz, name, color, pin_scale, visible) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
            "memo1", 1f, 1f, 0f, 0f, 0.5f, 0f, "crack", 1, 1f, 1);
        first.Sql("INSERT INTO memo(memo_id, text, url, pin_id, attach_name) VALUES(?, ?, ?, ?, ?)", "m1", "note", "", "memo1", "");
        first.Sql("INSERT INTO dose_pin(dose_id, average, max_value, min_value, prefix, unit, unit2, x, y, z, ox, oy, oz, color, name, pin_scale, visible) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
            "dose1", 1.5f, 2f, 1f, 0, 0, 0, -1f, 1f, 0f, 0f, 0f, 0.25f, 2, "hot spot", 1f, 1);
        first.Sql("INSERT INTO polygon(polygon_id, vertex, dose_id) VALUES(?, ?, ?)", "poly1",
            "{\"vertex\":[{\"x\":-2,\"y\":1,\"z\":-1},{\"x\":0,\"y\":1,\"z\":-1},{\"x\":0,\"y\":1,\"z\":1},{\"x\":-2,\"y\":1,\"z\":1}]}", "dose1");

        // Restart reuses first.DataPath, so the second scene reads the rows inserted above.
        var scene = TestScene.Restart(first.DataPath);

        User.AssertCleanLog();
        var memo = scene.Mgr.GetPinById("memo1");
        // The expected position is the point plus the offset: (1, 1, 0) + (0, 0.5, 0) = (1, 1.5,
        // 0).
        Assert.Equal(new Vector3(1f, 1.5f, 0f), memo.transform.position);
        Assert.Equal("crack", ExampleScene.Get<Text>(memo, "_pinLabeltext").text);
        Assert.Equal(Html("#FE2547"), ExampleScene.Get<Image>(memo, "_pin").color);
        var dose = scene.Mgr.GetDosePinById("dose1");
        // Likewise (-1, 1, 0) + (0, 0, 0.25) = (-1, 1, 0.25).
        Assert.Equal(new Vector3(-1f, 1f, 0.25f), dose.transform.position);
        Assert.Equal("hot spot", ExampleScene.Get<Text>(dose, "_pinLabeltext").text);
        Assert.Equal(Html("#2CB070"), ExampleScene.Get<Image>(dose, "_pin").color);
        Assert.Equal(4, dose.PolygonController.VertexController.Vertices.Count);
        // The vertices span x from -2 to 0 and z from -1 to 1 at y 1, a 2 by 2 square, so the area
        // is 4.
        Assert.Equal(4f, ExampleScene.Get<Polygon>(dose.PolygonController.VertexController, "_polygon").Area, 3);
    }

    private static Color Html(string html)
    {
        // Turns an html color string into a Color to compare against the pin images.
        ColorUtility.TryParseHtmlString(html, out Color color);
        return color;
    }
}
