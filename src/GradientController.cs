/*
 * Ties two UI sliders to the fixed exposure of the Exposure overrides in two HDRP Volume profiles,
 * and toggles a menu from a button. Start copies each profile's current exposure into its slider.
 * Slide and SlideVolume write the slider values back, one method per volume. The button shows or
 * hides the menu and swaps this object's icon to match.
 */
using System.Collections.Generic;
using VContainer;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.HighDefinition;
using System.Linq;

public class GradientController : MonoBehaviour
{
    public float _pointValue = 0.1f;
    private bool onSlider = false;
    private Exposure _exposure;
    private Exposure _lightExposure;
    [SerializeField] private GameObject _gray;
    [SerializeField] private GameObject _volume;
    [SerializeField] private Button _gradientBtn;
    [SerializeField] private GameObject _gradientCursolMenu;//色付けメニューを押すとこれが表示される
    [SerializeField] private GameObject _slider;
    [SerializeField] private GameObject _lightSlider;
    [SerializeField] List<Sprite> icons; // 外部から画像を指定する (Set from inspector)

    // Start is called before the first frame update
    void Start()
    {
        _gradientBtn.onClick.AddListener(() => ShowGradientCursol());
        // If a profile has no Exposure override, TryGet fails, the slider keeps its own value, and
        // the field stays unset until a later TryGet succeeds.
        if (_gray.GetComponent<Volume>().profile.TryGet<Exposure>(out _exposure))
        {
            _slider.GetComponent<Slider>().value = _exposure.fixedExposure.value;
        }

        if (_volume.GetComponent<Volume>().profile.TryGet<Exposure>(out _lightExposure))
        {
            _lightSlider.GetComponent<Slider>().value = _lightExposure.fixedExposure.value;
        }
    }

    void ShowGradientCursol()
    {
        // The toggle reads activeInHierarchy, so the icon index is 1 only when the menu really
        // ends up visible; icons needs at least two entries.
        _gradientCursolMenu.SetActive(!_gradientCursolMenu.activeInHierarchy);
        int iconIndex = _gradientCursolMenu.activeInHierarchy == true ? 1 : 0;
        ChangeSprite(iconIndex);
    }

    void ChangeSprite(int iconIndex){
        this.gameObject.GetComponent<Image>().sprite  = icons[iconIndex];
    }

    public void ShowOffGradientCursol()
    {
        _gradientCursolMenu.SetActive(false);
        // The menu has just been hidden, so this always picks icon 0.
        int iconIndex = _gradientCursolMenu.activeInHierarchy == true ? 1 : 0;
        ChangeSprite(iconIndex);
    }

    public void Slide()
    {
        if(_gray.GetComponent<Volume>() != null){
            // TryGet runs again on each call, so an Exposure override added to the profile later
            // is still found.
            if (_gray.GetComponent<Volume>().profile.TryGet<Exposure>(out _exposure))
            {
                _exposure.fixedExposure.value = _slider.GetComponent<Slider>().value;
            }
        }
    }

    public void SlideVolume()
    {
        if(_volume.GetComponent<Volume>() != null){
            if (_volume.GetComponent<Volume>().profile.TryGet<Exposure>(out _lightExposure))
            {
                _lightExposure.fixedExposure.value = _lightSlider.GetComponent<Slider>().value;
            }
        }
    }
}
