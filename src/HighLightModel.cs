/*
 * Lets the user pick model parts with a mouse click or a VR laser pointer, and highlights the
 * picked part by tinting its materials. LoopRayCast runs once per frame while isHighLight is set
 * and asks the injected PRaycastHitGetter for a hit. On a short left click it selects the matching
 * entry in _psPlayController's model dictionary and activates the children of the part's parent.
 * Update times how long a mouse button is held; a hold over 0.5 s switches the camera to
 * walk-through instead. A click on any UI button found at Start pauses picking for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CommonUtility;
using System;
using static CommonUtility.BaseScript;
using TMPro;
using System.Net.Http;
using System.Threading.Tasks;
using VContainer;
using System.Runtime.CompilerServices;
using System.Linq;
using JALSADEX;

public class HighLightModel : MonoBehaviour
{
    /// <summary>
    /// Keeps LoopRayCast running; clearing it ends the loop at its next check.
    /// </summary>
    private bool isHighLight;
    [SerializeField] PsPlayController _psPlayController;
    [SerializeField] Material _highlightShader;
    private GameObject _beforeHighlightModel;
    private Material[] _beforeMaterial;
    /// <summary>
    /// Renderer currently tinted by SetTestMaterial; null when nothing is highlighted.
    /// </summary>
    private MeshRenderer _meshRenderer;
    [SerializeField] private GameObject motherModel;
    /// <summary>
    /// Mouse positions at press and release; a gap of more than 10 pixels turns a click into a drag
    /// that selects nothing.
    /// </summary>
    private Vector3 _clickedDownPos = Vector3.zero;
    private Vector3 _clickedUpPos = Vector3.zero;
    [SerializeField] private GameObject _listScrollView;
    [SerializeField] private GameObject _personMenu;
    [SerializeField] private GameObject _loginCanvas;
    private bool _measureMode;

    public void SetFlagWithMeasureMode(bool v)
    {
        _measureMode = v;
    }

    /// <summary>
    /// Seconds the current press has lasted; Update adds to it and ResetTime clears it.
    /// </summary>
    private float clickedTime;
    private bool _isClicked;
    [SerializeField] private UnityCamera _unityCamera;
    [SerializeField] JALSADEXMgr _jalsadexMgr;
    [SerializeField] private DisplaySwitcherOfPerson _personSetter;
    [SerializeField] private List<GameObject> _noRaycastTargets;
    [SerializeField] private List<KeyCode> _keyCodes;
    [SerializeField] private GameObject _clippingBox;

    /// <summary>
    /// Set for one second after any hooked UI button click, so a click on the UI is not also taken
    /// as a pick.
    /// </summary>
    private bool isBtnClicked;

    [Inject]
    public void Construct( PRaycastHitGetter aPRaycastHitGetter , debrisEye.VR.LaserPointer laserPointer)
    {
        pRayCastHitGetter = aPRaycastHitGetter;
        _laserPointer = laserPointer;
    }

    GameObject _selectedModel;
    PRaycastHitGetter pRayCastHitGetter;
    debrisEye.VR.LaserPointer _laserPointer;
    public bool _isWalkThrough = false;
    void Start()
    {
        // Only buttons that exist and are active at Start are hooked; buttons created later do not
        // pause picking.
        foreach (var button in FindObjectsOfType<UnityEngine.UI.Button>())
        {
            button.onClick.AddListener(() =>
            {
                SetTrueIsClicked();
            });
        }

        // While the login canvas is visible at Start, picking stays off until something calls
        // StartHighLight or ChangeHighLightMode.
        if(!_loginCanvas.activeInHierarchy){
            StartHighLight();
        }
    }

    /// <summary>
    /// Overlapping clicks each start their own delay, and the earliest one to finish clears the
    /// flag: clicks at 0 s and 0.6 s pause picking only until 1.0 s, not 1.6 s.
    /// </summary>
    async void SetTrueIsClicked()
    {
        isBtnClicked = true;
        await Task.Delay(1000);
        isBtnClicked = false;
    }

    public void ChangeHighLightMode()
    {
        isHighLight = !isHighLight;
        if (isHighLight) { StartHighLight(); }
        else { StopHighLight(); }
    }

    public void StopHighLight()
    {
        isHighLight = false;
        _psPlayController.UnSelectAll();
    }

    public void StartHighLight()
    {
        isHighLight = true;
        // Each call starts another coroutine, so calling this while a loop is already running
        // leaves two loops.
        StartCoroutine(LoopRayCast());
    }

    private void InitHighlight(GameObject gameobj)
    {
        // The parameter is not used; the reset always targets the remembered renderer.
        if (_meshRenderer == null) { return; }
        foreach (var material in _meshRenderer.materials)
        {
            material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));
        }
        _meshRenderer = null;
    }
    //明るくするマテリアルをセットする
    private void SetMaterial(GameObject gameobj)
    {
        // Tints by swapping whole material arrays: the previously highlighted model gets its saved
        // array back, then this model's array is saved and a new array holding the same, now
        // tinted, materials is assigned. Only objects whose first material has _Color alpha of
        // exactly 1 are tinted; any other object resets the current highlight.
        if (gameobj.GetComponent<MeshRenderer>())
        {
            if (gameobj.GetComponent<MeshRenderer>().materials[0].GetColor("_Color").a == 1)
            {
                var meshRenderer = gameobj.GetComponent<MeshRenderer>();
                Material[] materials = meshRenderer.materials;
                if(_beforeHighlightModel)
                {
                    _beforeHighlightModel.GetComponent<MeshRenderer>().materials = _beforeMaterial;
                }
                _beforeHighlightModel = gameobj;
                _beforeMaterial = meshRenderer.materials;
                Color mineGreen = GetColorFrom("#6ED1A7");  
                Debug.Log($"{mineGreen.r},{mineGreen.g},{mineGreen.b}");
                if (materials.Length == 1)
                {
                    Material[] newMaterials = new Material[materials.Length];
                    for (int count = 0; count < materials.Length; count++)
                    {
                        newMaterials[count] = materials[count];
                    }
                    for (int count = 0; count < newMaterials.Length; count++)
                    {
                        newMaterials[count].SetColor("_Color", new Color(mineGreen.r, mineGreen.g, mineGreen.b, 0.5f));
                    }
                    meshRenderer.materials = newMaterials;
                }
                else
                {
                    Material[] newMaterials = new Material[materials.Length];
                    for (int count = 0; count < materials.Length; count++)
                    {
                        newMaterials[count] = materials[count];
                    }
                    for (int count = 0; count < newMaterials.Length; count++)
                    {
                        newMaterials[count].SetColor("_Color", new Color(mineGreen.r, mineGreen.g, mineGreen.b, 0.5f));
                    }
                    meshRenderer.materials = newMaterials;
                }
            }
            else
            {
                InitHighlight(gameobj);
            }
        }
    }
    //ShaderControll.ShaderControllerScriptに同様の処理があるがglblファイルへの書き込みが面倒なので残している。
    public float SetTestMaterial(GameObject gameobj)
    {
        // Acts as a toggle. An untinted part (alpha 1) is tinted at alpha 0.5 after the previous
        // highlight is reset to opaque black, while a tinted part goes to InitHighlight, which
        // resets the current highlight. Returns the first material's alpha afterwards: 0.5 for a
        // newly picked part, or 0 when the object has no MeshRenderer.
        if (gameobj.GetComponent<MeshRenderer>())
        {
            if (gameobj.GetComponent<MeshRenderer>().materials[0].GetColor("_Color").a == 1)
            {
                Color mineGreen = GetColorFrom("#6ED1A7");
                if(_meshRenderer)
                {
                    foreach (var material in _meshRenderer.materials)
                    {
                        material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));
                    }
                }
                _meshRenderer = gameobj.GetComponent<MeshRenderer>();
                foreach (var material in _meshRenderer.materials)
                {
                    material.SetColor("_Color", new Color(mineGreen.r, mineGreen.g, mineGreen.b, 0.5f));
                }
            }
            else
            {
                InitHighlight(gameobj);
            }
            return gameobj.GetComponent<MeshRenderer>().materials[0].GetColor("_Color").a;
        }
        return 0;
    }


    void Update()
    {
        // A press of either button outside the UI without LeftAlt starts timing. C also passes
        // this test, but the release test below passes in the same frame and clears _isClicked
        // again.
        if (((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) && (!Input.GetKey(KeyCode.LeftAlt) && !OnPointerEnteredInUI(5))) || Input.GetKey(KeyCode.C))
        {
            _isClicked = true;
        }

        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.C))
        {
            // ResetTime waits 100 ms, so in the release frame LoopRayCast still sees the full hold
            // time and does not also treat a long press as a click.
            ResetTime();
            _isClicked = false;
            // Any release turns walk-through off at once, whatever started it.
            _unityCamera.SetWalkThroughMode(false);
        }

        if (_isClicked)
        {
            clickedTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Also clears _isWalkThrough, so the next long press can start walk-through again.
    /// </summary>
    async void ResetTime(){
        await Task.Delay(100);
        _isWalkThrough = false;
        clickedTime = 0;
    }

    IEnumerator LoopRayCast()
    {
        // One-second wait before the first pass.
        yield return new WaitForSeconds(1.0f);
        while (isHighLight)
        {
            yield return null;

            if (!isBtnClicked)
            {
                // The press position is recorded only inside this loop, and only while no button
                // pause is active.
                if (Input.GetMouseButtonDown(0)) { _clickedDownPos = Input.mousePosition; }
                RaycastHit hit = pRayCastHitGetter.GetRaycastHit(_clippingBox);
                //hitObj.transform指定した条件のGameObject hitObj指定した無関係のGameObject
                GameObject hitObj = hit.transform ? hit.transform.gameObject : null;

                bool ignoreKeys = Input.GetKey(KeyCode.LeftAlt)
                                || Input.GetKey(KeyCode.RightAlt)
                                || Input.GetKey(KeyCode.LeftShift)
                                || Input.GetKey(KeyCode.RightShift)
                                || OnPointerEnteredInUI(5)
                                || Input.GetKey(KeyCode.C);

                // After this pause the rest of the pass still runs, using the hit and ignoreKeys
                // taken before the pause.
                if( ignoreKeys ){ yield return new WaitForSeconds(1f); }
                //一定時間長くクリックしたときは、WalkThroughをONにする
                if (clickedTime > 0.50f)
                {
                    // A hold longer than 0.5 s is a long press. Unless measuring, walk-through
                    // starts once, and _isWalkThrough blocks repeats until ResetTime clears it.
                    if (!_isWalkThrough)
                    {
                        if(!Input.GetMouseButtonUp(0) || !Input.GetMouseButtonUp(1))
                        {
                            if(!_measureMode)
                            {
                                _isWalkThrough = true;
                                _unityCamera.ChangeWalkThroughMode();
                                // Picking is paused for 1.5 s while walk-through starts; a
                                // StopHighLight during the pause ends the loop after the wait.
                                yield return new WaitForSeconds(1.5f);
                            }
                        }
                    }
                }
                //クリックしたとき--モデルのオブジェクトが選択できたとき
                else if (!_jalsadexMgr.InAddMode && !_measureMode && !_personSetter.GetPersonMode())
                {
                    // This branch is reached only outside add mode, measure mode and person mode,
                    // and only for short presses.
                    if (hitObj && Input.GetMouseButtonUp(0) && !ignoreKeys)
                    {
                        _clickedUpPos = Input.mousePosition;
                        // A move of more than 10 pixels between press and release is a drag;
                        // continue skips the rest of this pass, including the laser-pointer
                        // checks.
                        if (Vector3.Distance(_clickedUpPos, _clickedDownPos) > 10) { continue; }
                        // The part is tinted before the dictionary check, so a part without a
                        // checkbox is still highlighted.
                        var alpha = SetTestMaterial(hitObj);                        
                        //以下の処理はshaderと親子構造の判定結果の組み合わせ次第では不要な場合もある。
                        if (!_psPlayController.GetModelDictionary().ContainsKey(hitObj)) { continue; }
                        // Clearing first leaves exactly one selected checkbox.
                        _psPlayController.UnSelectAll();
                        var checkBox = _psPlayController.GetModelDictionary()[hitObj];
                        checkBox.Select();
                        checkBox.Focus();
                        
                        // GetParent is given motherModel along with the hit; when it returns an
                        // object, that object's children are made active.
                        var parent = GetParent( hitObj , motherModel );
                        if(parent) 
                        {
                        _psPlayController.ChangeChildrenActive(parent, true);
                        }
                    }
                    else if (Input.GetMouseButtonUp(0) && !ignoreKeys)
                    {
                        // A left click on empty space clears the current highlight.
                        if (_meshRenderer != null)
                        {
                            //もとにもどす
                            InitHighlight(hitObj);
                        }
                    }

                    // Laser pointer input: a push on a part highlights it, and a push on nothing
                    // clears the highlight; no drag or dictionary check applies here.
                    if (_laserPointer.Push())
                    {
                        if (hitObj)
                        {
                            _selectedModel = hitObj;
                            SetTestMaterial(hitObj);
                        }
                        else
                        {
                            if (_meshRenderer != null)
                            {
                                _selectedModel = null;
                                InitHighlight(hitObj);
                            }
                        }
                    }

                    if (_meshRenderer)
                    {
                        // The highlighted part is hidden while the grip is held and shown again
                        // once it is released.
                        if (_laserPointer.Grip())
                        {
                            _meshRenderer.enabled = false;
                        }
                        else
                        {
                            _meshRenderer.enabled = true;
                        }
                    }
                }
            }
        }
    }
}
