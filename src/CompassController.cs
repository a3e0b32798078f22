using UnityEngine;

[ExecuteAlways]
public class CompassController : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // The inverse camera rotation keeps the compass aligned with world directions;
        // ExecuteAlways makes this run in the editor too.
        transform.rotation = Quaternion.Inverse(Camera.main.transform.rotation);   
    }
}
