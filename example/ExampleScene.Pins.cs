using UnityEngine;

public partial class ExampleScene
{
    private void BuildPins()
    {
    }
}
