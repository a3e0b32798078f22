/*
 * Opens the terms of use screen once: the button disables itself and enables the close button.
 */
using UnityEngine;
using UnityEngine.UI;
public class TermsViewController : MonoBehaviour
{
    [SerializeField]
    private GameObject _termsOfUseScr;
    [SerializeField]
    GameObject _closeBtn;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowTermsOfUse()
    {
        // While the button is disabled, the screen is already open and the call does nothing.
        if (gameObject.GetComponent<Button>().interactable)
        {
            gameObject.GetComponent<Button>().interactable = false;
            _termsOfUseScr.SetActive(true);
            _closeBtn.GetComponent<Button>().interactable = true;
        }
    }
}
