/*
 * Shows either a person model or a tile, starting with the person. Every LateUpdate the person
 * turns toward the main camera about the vertical axis only, because the look vector's y is
 * dropped.
 */
using UnityEngine;

public class Person : MonoBehaviour
{
    [SerializeField] private GameObject _person;
    [SerializeField] private GameObject _tile;
    private void Start()
    {
        SetPersonMode();
    }
    void LateUpdate()
    {
        var lookPos = Camera.main.transform.position - this.transform.position;
        lookPos = new Vector3(lookPos.x, 0, lookPos.z);
        _person.transform.rotation = Quaternion.LookRotation(lookPos);
    }
    public void SetPersonMode()
    {
        _person.SetActive(true);
        _tile.SetActive(false);
    }
    public void SetTileMode()
    {
        _person.SetActive(false);
        _tile.SetActive(true);
    }
}
