/*
 * Shows the image while the toggle on this object is off, and hides it once the toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class TermsOfUse : MonoBehaviour
{
    [SerializeField]
    private Image image;

    public void togglebtn()
    {

        image.enabled = !gameObject.GetComponent<Toggle>().isOn;
    }


}
