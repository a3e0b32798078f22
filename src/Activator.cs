/*
 * Each click on this object's UI Button flips the serialized target between active and inactive.
 */
using UnityEngine;

public class Activator: MonoBehaviour
{
    [SerializeField] private GameObject _target;

    private void Start()
    {
        gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            _target.SetActive(!_target.activeSelf);
        });
    }
}
