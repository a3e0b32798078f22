/*
 * CloseScr hides the terms-of-use screen, makes the show-terms button clickable again and disables
 * the Button on this object, which must carry one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseTermsOfUseScr : MonoBehaviour
{
    [SerializeField] GameObject _termsOfUseScr;
    [SerializeField] GameObject _showTermsBtn;
    public void CloseScr()
    {
        _showTermsBtn.GetComponent<Button>().interactable = true;
        gameObject.GetComponent<Button>().interactable = false;
        _termsOfUseScr.SetActive(false);
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
