using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>What a user does on the scene: clicks, typing, mouse and keys, each followed by frames.</summary>
public static class User
{
    /// <summary>Clicks a control (a button, or a toggle, which flips) as the pointer does: only when active and interactable.</summary>
    public static void Click(this ExampleScene scene, Component control)
    {
        ExecuteEvents.Execute(control.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        scene.Run(2);
    }

    /// <summary>Types text into a field and leaves it.</summary>
    public static void Type(this ExampleScene scene, InputField field, string text)
    {
        field.text = text;
        field.onEndEdit.Invoke(text);
        scene.Run(1);
    }

    /// <summary>Types text into a field and leaves it.</summary>
    public static void Type(this ExampleScene scene, TMP_InputField field, string text)
    {
        field.text = text;
        field.onEndEdit.Invoke(text);
        scene.Run(1);
    }

    /// <summary>Moves the mouse over a world point.</summary>
    public static void Hover(this ExampleScene scene, Vector3 world)
    {
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(world));
        scene.Run(2);
    }

    /// <summary>Moves the mouse over a world point and clicks there (0 left, 1 right).</summary>
    public static void ClickAt(this ExampleScene scene, Vector3 world, int button = 0)
    {
        scene.Hover(world);
        Input.SetMouseButton(button, true);
        scene.Run(1);
        Input.SetMouseButton(button, false);
        scene.Run(2);
    }

    /// <summary>Presses and releases keys together (e.g. LeftAlt and H).</summary>
    public static void Press(this ExampleScene scene, params KeyCode[] keys)
    {
        foreach (var key in keys)
        {
            Input.SetKey(key, true);
        }
        scene.Run(1);
        foreach (var key in keys)
        {
            Input.SetKey(key, false);
        }
        scene.Run(1);
    }

    /// <summary>Asserts that no script threw or logged an error.</summary>
    public static void AssertCleanLog()
    {
        var faults = EngineLoop.Log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
        Assert.True(faults.Count == 0, string.Join("\n", faults));
    }
}
