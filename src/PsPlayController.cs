/*
 * Builds a tabbed side panel for a timeline-played scene and drives the timeline frame by frame.
 * Start fills seven tab pages with generated rows (checkboxes, dropdowns, spacers, color bars),
 * each bound by listeners to particle renderers, surface meshes, model visibility and clipping,
 * playback widgets or the clipping box, and then puts the PlayableDirector in manual mode. Each
 * LateUpdate evaluates the playable graph one 1/30 s step, with speed set by the interval and
 * evalCountPerFrame pair that the X and Z keys adjust, and refreshes the seek slider, the frame or
 * time text and the speed label. The Model tab keeps a dictionary from scene objects to their
 * PsModelCheckBox rows, links their ancestors and descendants, and keys them by slash-joined paths
 * so that saved hide and unclip lists can be applied and read back. psModel must be set, and
 * Construct must have supplied the check box factory, before Start runs the tab builders.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;
using UnityEngine.Serialization;
using UnityEngine.Formats.Alembic.Importer;

using JALSADEX;
using static JALSADEX.JALSADEXMgr;
using System.IO;
using VContainer;

/// <summary>
/// Holds both the playback loop and the tab builders, so the playback fields and the model
/// dictionary further down share this one instance.
/// </summary>
public class PsPlayController : MonoBehaviour, IPsObject
{
    /// <summary>
    /// Supplies the director, particles, surfaces, models and clipping box. Start logs an error and
    /// builds nothing when this is unset.
    /// </summary>
    [SerializeField] private PsModel psModel;
    /// <summary>
    /// Root whose descendants become Model tab rows. The upward hierarchy walk also stops at this
    /// object.
    /// </summary>
    [SerializeField] private GameObject _models;
    /// <summary>
    /// Sets the digits after the point in Time mode. With 3, a Time.csv value of 0.5 shows as
    /// "0.500".
    /// </summary>
    [SerializeField, Range(0,8)] private uint timeNumDecimal = 3;

    public int toggleNum { get; set; }
    [SerializeField] private GameObject colorBars;
    [SerializeField] private GameObject player;
    [SerializeField] private GameObject playerButton;
    [SerializeField] private GameObject playerSlider;
    [SerializeField] private GameObject frame;
    [SerializeField] private GameObject speed;

    [SerializeField] private GameObject scrollViewParent;
    /// <summary>
    /// scrollViews, scrollViewContents and scrollViewTabs are parallel arrays indexed by tab
    /// number. onClickScrollViewTab loops over indices 0 to 6, so scrollViews and scrollViewTabs
    /// need at least seven entries.
    /// </summary>
    [SerializeField] private GameObject[] scrollViews;
    [SerializeField] private GameObject[] scrollViewContents;
    [SerializeField] private GameObject[] scrollViewTabs;

    [SerializeField] private GameObject cameraModePullDown;

    // Prefabs for Setting (SerializeField)
    [SerializeField] private GameObject prefabCheckBox;
    [SerializeField] private GameObject prefabIndentCheckBox;
    [SerializeField] private GameObject prefabDropdown;
    [SerializeField] private GameObject prefabIndentDropdown;
    [SerializeField] private GameObject prefabIndentText;
    [SerializeField] private GameObject prefabFrame;
    [SerializeField] private GameObject prefabClippingSlider;
    [SerializeField] private GameObject prefabSpace;
    [SerializeField] private GameObject prefabColorBar;
    /// <summary>
    /// This field shares its name with its type. It receives the clipping row objects and runs the
    /// pin searches.
    /// </summary>
    [SerializeField] private JALSADEXMgr JALSADEXMgr;
    [SerializeField] private InputField _textFieldName;
    [SerializeField] private InputField _textFieldMemo;
    [SerializeField] private InputField _textFieldURL;
    [SerializeField] private GameObject _pinParent;
    [SerializeField] private GameObject _btnPrefab;
    [SerializeField] private GameObject _btnParent;
    [SerializeField] private Button _ScrollViewShowHideBtn;

    [SerializeField] private GameObject _inactivePanel;
    /// <summary>
    /// Search flags in a fixed order: index 0 runs the memo search, 1 the dose search and 2 the
    /// object search. By default only the memo search is on.
    /// </summary>
    public List<bool> bSearchList = new List<bool> { true, false, false };

    public bool bMemo { get; set; }
    public bool bDose { get; set; }
    public bool bObject { get; set; }
    
    /// <summary>
    /// Tab shown once when Start finishes building, before the whole panel is hidden.
    /// </summary>
    private ScrollViewTab scrollViewTab = ScrollViewTab.Setting;
    /// <summary>
    /// Must run before Start, because Start returns early when psModel is missing.
    /// </summary>
    public void Initialize(PsModel _model)
    {
        this.psModel = _model;
    }
    /// <summary>
    /// Adds the playback rows to one content panel in a fixed order: seek bar, spacer, frame,
    /// spacer, speed, spacer, then the clipping group if there is one. Each row is placed at
    /// siblingIndexes[index]++, so rows appear in creation order. For example, the seek bar takes
    /// position 0 and the first spacer takes 1.
    /// </summary>
    void SettingTab(int index)
    {
        scrollViewTabs[index].SetActive(true);

        // Numbers the spacer names, so they come out as Space0, Space1, Space2 and so on.
        var spaceCount = 0;
        // команды Playback
        // Seek Bar
        {
            var checkboxObj = GameObject.Instantiate(prefabCheckBox);
            checkboxObj.name = "SeekBar";
            checkboxObj.transform.GetComponentInChildren<Text>().text = "Seek Bar";
            checkboxObj.transform.SetParent(scrollViewContents[index].transform, false);
            checkboxObj.transform.SetSiblingIndex(siblingIndexes[index]++);

            var checkbox = checkboxObj.GetComponent<Toggle>();
            // Each checkbox starts from the widget's current visibility, so the toggle and the
            // widget match before the user touches either one.
            checkbox.isOn = player.activeSelf;
            checkbox.onValueChanged.AddListener((x) => { player.SetActive(x); });
        }

        // Space
        {
            var spaceObj = GameObject.Instantiate(prefabSpace);
            spaceObj.name = "Space" + spaceCount.ToString();
            spaceObj.transform.SetParent(scrollViewContents[index].transform, false);
            spaceObj.transform.SetSiblingIndex(siblingIndexes[index]++);
            spaceCount++;
        }

        // Frame
        frameText = frame.GetComponentInChildren<Text>();
        {
            var frameObj = GameObject.Instantiate(prefabFrame);
            frameObj.name = "Frame";
            frameObj.transform.SetParent(scrollViewContents[index].transform, false);
            frameObj.transform.SetSiblingIndex(siblingIndexes[index]++);

            var checkbox = frameObj.transform.GetComponentInChildren<Toggle>();
            checkbox.isOn = frame.activeSelf;
            checkbox.onValueChanged.AddListener((x) => { frame.SetActive(x); });

            // Loaded once. The style dropdown stays disabled when no times were read, so Time
            // style, which indexes this array in LateUpdate, can only be chosen when the array has
            // rows.
            times = ReadCSVTime();
            var dropdown = frameObj.transform.GetComponentInChildren<Dropdown>();
            dropdown.interactable = times.Length != 0;
            // Dropdown option 0 maps to FrameStyle.Frame and option 1 maps to FrameStyle.Time,
            // following the enum values.
            dropdown.onValueChanged.AddListener((x) => { frameStyle = (FrameStyle)x; });
        }

        // Space
        {
            var spaceObj = GameObject.Instantiate(prefabSpace);
            spaceObj.name = "Space" + spaceCount.ToString();
            spaceObj.transform.SetParent(scrollViewContents[index].transform, false);
            spaceObj.transform.SetSiblingIndex(siblingIndexes[index]++);
            spaceCount++;
        }

        // Speed
        speedText = speed.GetComponentInChildren<Text>();
        {
            var checkboxObj = GameObject.Instantiate(prefabCheckBox);
            checkboxObj.name = "Speed";
            checkboxObj.transform.GetComponentInChildren<Text>().text = "Speed";
            checkboxObj.transform.SetParent(scrollViewContents[index].transform, false);
            checkboxObj.transform.SetSiblingIndex(siblingIndexes[index]++);

            var checkbox = checkboxObj.GetComponent<Toggle>();
            checkbox.isOn = speed.activeSelf;
            checkbox.onValueChanged.AddListener((x) => { speed.SetActive(x); });
        }

        // Space
        {
            var spaceObj = GameObject.Instantiate(prefabSpace);
            spaceObj.name = "Space" + spaceCount.ToString();
            spaceObj.transform.SetParent(scrollViewContents[index].transform, false);
            spaceObj.transform.SetSiblingIndex(siblingIndexes[index]++);
            spaceCount++;
        }

        // Clipping
        if (psModel.ClippingBox)
        {
            {
                var checkboxObj = GameObject.Instantiate(prefabCheckBox);
                checkboxObj.name = "ClippingCheckBox";
                checkboxObj.transform.GetComponentInChildren<Text>().text = "Clipping";
                checkboxObj.transform.SetParent(scrollViewContents[index].transform, false);
                checkboxObj.transform.SetSiblingIndex(siblingIndexes[index]++);

                // The reverse-clip row and both sliders start shown or hidden to match the box's
                // current active state.
                GameObject reverseClipUI = GameObject.Instantiate(prefabIndentCheckBox);
                reverseClipUI.name = "ReverseClippingCheckBox";
                reverseClipUI.transform.GetComponentInChildren<Text>().text = "Reverse Clipping";
                reverseClipUI.transform.SetParent(scrollViewContents[index].transform, false);
                reverseClipUI.transform.SetSiblingIndex(siblingIndexes[index]++);
                reverseClipUI.SetActive(psModel.ClippingBox.activeSelf);

                GameObject sliderX = GameObject.Instantiate(prefabClippingSlider);
                sliderX.name = "ClippingSliderX";
                // The row named X passes 0 as the second argument and the row named Y passes 1.
                // Otherwise the two sliders are built the same way.
                sliderX.GetComponent<PsClippingBoxRotation>().Initialize(psModel.ClippingBox, 0);
                sliderX.transform.SetParent(scrollViewContents[index].transform, false);
                sliderX.transform.SetSiblingIndex(siblingIndexes[index]++);
                sliderX.SetActive(psModel.ClippingBox.activeSelf);

                GameObject sliderY = GameObject.Instantiate(prefabClippingSlider);
                sliderY.name = "ClippingSliderY";
                sliderY.GetComponent<PsClippingBoxRotation>().Initialize(psModel.ClippingBox, 1);
                sliderY.transform.SetParent(scrollViewContents[index].transform, false);
                sliderY.transform.SetSiblingIndex(siblingIndexes[index]++);
                sliderY.SetActive(psModel.ClippingBox.activeSelf);

                // This spacer closes the clipping group. Its counter is raised at the end of the
                // block.
                var spaceObj = GameObject.Instantiate(prefabSpace);
                spaceObj.name = "Space" + spaceCount.ToString();
                spaceObj.transform.SetParent(scrollViewContents[index].transform, false);
                spaceObj.transform.SetSiblingIndex(siblingIndexes[index]++);

                var checkbox = checkboxObj.GetComponent<Toggle>();
                checkbox.isOn = psModel.ClippingBox.activeSelf;
                // The reverse-clip row and the two rotation sliders are shown only while clipping
                // is on, so they start shown or hidden with the box.
                checkbox.onValueChanged.AddListener((x) =>
                {
                    psModel.ClippingBox.SetActive(x);
                    reverseClipUI.SetActive(x);
                    sliderX.SetActive(x);
                    sliderY.SetActive(x);
                });

                // The toggle starts equal to IsReverseClip, and each change flips that property,
                // so the two stay matched as long as nothing else changes it.
                Toggle reverseClipToggle = reverseClipUI.GetComponent<Toggle>();
                UnityEngine.Formats.Alembic.Importer.AlembicClippingBox clippingBox = psModel.ClippingBox.GetComponent<UnityEngine.Formats.Alembic.Importer.AlembicClippingBox>();
                reverseClipToggle.isOn = clippingBox.IsReverseClip;
                reverseClipToggle.onValueChanged.AddListener((x) =>
                {
                    clippingBox.IsReverseClip = !clippingBox.IsReverseClip;
                });

                spaceCount++;
                // Stores the created checkbox and sliders in the manager's properties so that it
                // can reach these rows later.
                JALSADEXMgr.ClippingCheckBox = checkboxObj;
                JALSADEXMgr.SliderX = sliderX;
                JALSADEXMgr.SliderY = sliderY;
            }
        }

        // Option 0 enables the UnityCamera component on the main camera, and any other option
        // disables it. This listener is attached when the Setting tab is built.
        var cameraModeDropdown = cameraModePullDown.GetComponent<Dropdown>();
        cameraModeDropdown.onValueChanged.AddListener((x) =>
        {
            Camera.main.gameObject.GetComponent<UnityCamera>().enabled = x == 0;
        });
    }

    void Start()
    {
        _ScrollViewShowHideBtn.onClick.AddListener(() =>
        {
            scrollViewParent.SetActive(!scrollViewParent.activeSelf);
        });

        // With vSync off, targetFrameRate takes effect, so the loop aims for 30 frames per second,
        // the same rate as the playback step.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = (int)fps;
        Shader.SetGlobalVector("BoxScale", Vector3.one * 100000000f);

        if (!psModel)
        {
            Debug.LogError("Please Set PsModel to PsPlayController");
            return;
        }

        // Each builder receives its fixed tab index, which selects the matching tab button and
        // content panel in the serialized arrays. Only indices 0 to 3 use siblingIndexes.
        AlembicParticle(0);
        AlembicSurface(1);
        ModelTab(2);
        SettingTab(3);
        DoseTab(4);
        MemoTab(5);
        SearchTab(6);

        // Shows the default tab's content and tints its button, then hides the whole panel until
        // the user opens it.
        onClickScrollViewTab((int)scrollViewTab);
        scrollViewParent.SetActive(false);
        // Without a timeline asset, the play toggle and slider get no listeners and LateUpdate
        // returns at once.
        if (!psModel.Director.playableAsset)
        {
            Debug.Log("Timeline Asset isn't attached to Playable Director");
            return;
        }

        // While the director is Playing, pausing and resuming set the root playable's speed to 0
        // or 1 instead of stopping the director, so the current time is kept. When the director is
        // not playing, the toggle starts it.
        playerButton.GetComponent<Toggle>().onValueChanged.AddListener((x) =>
        {
            if (psModel.Director.state == PlayState.Playing)
            {
                if (paused)
                {
                    psModel.Director.playableGraph.GetRootPlayable(0).SetSpeed(1.0);
                    paused = false;
                }
                else
                {
                    psModel.Director.playableGraph.GetRootPlayable(0).SetSpeed(0.0);
                    paused = true;
                }
            }
            else
            {
                psModel.Director.Play();
            }
           
        });

        // Moving the slider while the director is stopped starts it paused. Then, while paused,
        // time snaps down to a frame boundary. For example, a value of 1.05 s gives Floor(31.5) =
        // 31, and 31 / 30 = 1.0333 s. While playing unpaused, dragging changes nothing, because
        // LateUpdate writes the slider value back.
        slider = playerSlider.GetComponent<Slider>();
        slider.onValueChanged.AddListener((x) =>
        {
            if (psModel.Director.state != PlayState.Playing)
            {
                psModel.Director.Play();
                psModel.Director.playableGraph.GetRootPlayable(0).SetSpeed(0.0);
                paused = true;
            }

            if (paused)
            {
                psModel.Director.time = Mathf.Floor(slider.value * fps) / fps;
            }
        });

        // In Manual mode the director's time moves only through the Evaluate call in LateUpdate.
        psModel.Director.timeUpdateMode = DirectorUpdateMode.Manual;
    }

    /// <summary>
    /// Advances one 1/30 s step per call. When frameCount is 0 and playback is not paused, the
    /// speed is 1, so Evaluate(secPerFrame * evalCountPerFrame) moves time forward; on the other
    /// calls the speed is 0, so the same time is evaluated again. With interval 3, time moves on
    /// one call in three, giving x1/3. With evalCountPerFrame 2, it moves 2/30 s per call, giving
    /// x2.
    /// </summary>
    void LateUpdate()
    {
        if (!psModel || !psModel.Director.playableAsset)
            return;

        if (psModel.Director.state == PlayState.Playing)
        {
            if(frameCount == 0 && !paused)
            {
                psModel.Director.playableGraph.GetRootPlayable(0).SetSpeed(1.0);
            }
            else
            {
                psModel.Director.playableGraph.GetRootPlayable(0).SetSpeed(0.0);
            }

            psModel.Director.playableGraph.Evaluate(secPerFrame * evalCountPerFrame);
            // frameCount cycles from 0 to interval - 1. For interval 3 that is 0, 1, 2, 0, and
            // only the 0 step advances time.
            frameCount = (frameCount + 1) % interval;
        }

        if (slider)
        {
            slider.minValue = 0.0f;
            // The end of the slider is the start of the last frame. For a 10 s timeline the
            // maximum is about 9.9667 s.
            slider.maxValue = (float)(psModel.Director.duration - secPerFrame + Mathf.Epsilon);
            // Setting the value without notification keeps the per-frame sync from firing the
            // slider listener, which would start the director paused.
            slider.SetValueWithoutNotify((float)psModel.Director.time);
        }

        // Time sits on frame boundaries, so rounding time * fps gives the frame index (a snapped
        // float time can fall just short of it). The same index selects the row of Time.csv.
        var currentFrame = Mathf.RoundToInt((float)(psModel.Director.time * fps));
        // Frame style pads to four digits, so frame 7 shows as "Frame : 0007". Time style clamps
        // to the last row, so with 100 rows, frame 150 reads row 99.
        frameText.text = frameStyle == FrameStyle.Frame
            ? string.Format("Frame : {0:D4}", currentFrame)
            : "Time : " + times[Mathf.Min(currentFrame, times.Length - 1)].ToString("F" + timeNumDecimal);

        // With interval 3 the label reads "x1/3". With interval 1 and evalCountPerFrame 2 it reads
        // "x2".
        speedText.text =
        "Speed : " + (interval > 1 ? string.Format("x1/{0}", interval) : string.Format("x{0}", evalCountPerFrame));
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.LeftAlt))
        {
            if (Input.GetKeyDown(KeyCode.I))
            {
                scrollViewParent.SetActive(!scrollViewParent.activeSelf);
                //Pin登録画面を開いているとき
                if(JALSADEXMgr.InAddMode || JALSADEXMgr.InEditMode)
                {
                    _inactivePanel.SetActive(true);
                }
            }

        }
        // X and Z typed into a selected text field (search, name, memo) are text, not speed keys.
        var selected = UnityEngine.EventSystems.EventSystem.current ? UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject : null;
        bool typing = selected && (selected.GetComponent<InputField>() || selected.GetComponent<TMPro.TMP_InputField>());
        if (!typing && Input.GetKeyDown(KeyCode.X))
        {
            SetQuick();
        }
        else if (!typing && Input.GetKeyDown(KeyCode.Z))
        {
            SetSlow();
        }
    }

    /// <summary>
    /// SetSlow lowers evalCountPerFrame until it reaches 1 and only then raises interval, giving
    /// the ladder x3 → x2 → x1 → x1/2 → x1/3. Neither counter can drop below 1 here, and interval
    /// has no upper limit.
    /// </summary>
    public void SetSlow()
    {
        if (evalCountPerFrame == 1)
            interval += 1;
        else
            evalCountPerFrame -= 1;
    }

    /// <summary>
    /// SetQuick is the exact reverse of SetSlow: it lowers interval back to 1 first, then raises
    /// evalCountPerFrame without limit. For example, x1/2 → x1 → x2.
    /// </summary>
    public void SetQuick()
    {
        if (interval == 1)
            evalCountPerFrame += 1;
        else
            interval -= 1;
    }

    /// <summary>
    /// Tab button indices are cast to these values, which then index scrollViews and
    /// scrollViewTabs.
    /// </summary>
    public enum ScrollViewTab
    {
        Particle = 0,
        Surface = 1,
        Model = 2,
        Setting = 3,
        Memo = 4,
        Dose = 5,
        Search = 6
    }

    private enum FrameStyle
    {
        Frame = 0,
        Time = 1
    }

    /// <summary>
    /// If the chosen view has a PsPlayController_ScrollViewBase, it is marked dirty and shown, and
    /// its content panel is resized to the view's preferred width with zero extra height. The loop
    /// then activates only the chosen view and tints its button a lighter grey. The argument must
    /// be in the range 0 to 6.
    /// </summary>
    public void onClickScrollViewTab(int scrollViewTabNum)
    {
        scrollViewTab = (ScrollViewTab)scrollViewTabNum;

        if (scrollViews[(int)scrollViewTab].TryGetComponent<PsPlayController_ScrollViewBase>(out var scrollView))
        {
            scrollView.SetDirty();
            scrollView.Show();
            var content = scrollViewContents[(int)scrollViewTab].transform as RectTransform;
            content.sizeDelta = new Vector2(scrollView.PrefferdWidth(), 0);
        }
        
        for (var i = 0; i < 7; ++i)
        {
            var active = i == (int)scrollViewTab;
            scrollViews[i].SetActive(active);
            scrollViewTabs[i].GetComponent<Image>().color = active ? new Color(0.9f, 0.9f, 0.9f, 0.4f) : new Color(0.6f, 0.6f, 0.6f, 0.4f);
        }
    }

    FrameStyle frameStyle = FrameStyle.Frame;

    Slider slider;
    Text frameText;
    Text speedText;
    bool paused = false;
    float[] times;
    /// <summary>
    /// The fixed playback rate. It is used for the step length, for slider snapping and for turning
    /// time into a frame index.
    /// </summary>
    const float fps = 30.0f;
    /// <summary>
    /// About 0.0333 s, the time that one unpaused step with evalCountPerFrame 1 moves the director.
    /// </summary>
    const float secPerFrame = 1.0f / fps;
    /// <summary>
    /// The number of LateUpdate calls per advancing step. It is 1 at normal speed or faster.
    /// </summary>
    int interval = 1;
    /// <summary>
    /// The number of frames each advancing step covers. It is 1 at normal speed or slower.
    /// </summary>
    int evalCountPerFrame = 1;
    int frameCount = 0;

    /// <summary>
    /// Loads the TextAsset "time" from Resources and keeps the first comma-separated column of each
    /// line. A line that does not parse repeats the previous value, or gives 0 if it is the first
    /// line. For example, the lines "t,x", "0.5,1" and an empty line give 0, 0.5, 0.5. When the
    /// asset is missing, the result is an empty array. float.TryParse uses the current culture's
    /// number format.
    /// </summary>
    float[] ReadCSVTime()
    {
        List<float> times = new List<float>();

        // Resources에서 Time.csv 로드
        // Assets/Resources/Time.csv
        var timeFile = Resources.Load("time") as TextAsset;
        if (timeFile)
        {
            StringReader reader = new StringReader(timeFile.text);
            while (reader.Peek() != -1)
            {
                var firstColumn = reader.ReadLine().Split(',')[0];

                float timeValue;
                if (float.TryParse(firstColumn, out timeValue))
                {
                    times.Add(timeValue);
                }
                else
                {
                    if (times.Count != 0)
                    {
                        times.Add(times.Last());
                    }
                    else
                    {
                        times.Add(0);
                    }
                }
            }
        }

        return times.ToArray();
    }

    /// <summary>
    /// Holds the next free child position in each content panel. Only the particle, surface, model
    /// and setting builders (indices 0 to 3) use it.
    /// </summary>
    int[] siblingIndexes = new int[]
    {
        0, //ParticleTabContent = 0
        0, //MeshTabContent = 1
        0, //ModelTabContent = 2
        0, //SettingTabContent = 3
    };

    //Searchボタンが押された時
    #region SearchButton
    public void SearchResults()
    {
        //いったん前回検索したタグをすべて削除
        ResetPrefab();
        //各項目が検索リストに入っているかどうかを判定し入っていたらその検索を行う(現状はメモとドーズを複数するようになっている)
        if (bSearchList[0])
        {
            // Results are appended in a fixed order: memo, then dose, then object. The earlier
            // buttons were cleared by ResetPrefab just before.
            SearchMemo();
        }
        if (bSearchList[1])
        {
            SearchDose();
        }
        if (bSearchList[2])
        {
            SearchObject();
        }
    }

    //前回検索した内容と一致するタグを削除する
    void ResetPrefab()
    {
        // Removes earlier result buttons by their tag. The removal takes effect at the end of the
        // frame, after the new buttons have already been created.
        foreach(var deleteObject in GameObject.FindGameObjectsWithTag("ButtonPrefab") )
        {
            Destroy(deleteObject.gameObject);
        }
    }

    //Dose IDで検索を行う
    public void SearchDose()
    {
        // Searches with the same text field as the memo and object searches.
        string searchText = _textFieldName.text;
        var pins = JALSADEXMgr.SearchDoseBySearchField(searchText);
        foreach (PinOfDose pin in pins)
        {
            var objectPin = Instantiate(_btnPrefab, Vector3.zero, Quaternion.identity, _btnParent.transform);
            var resultButton = objectPin.GetComponent<PinButton>();
            resultButton.SetName(pin.Name);
            // On click, the pin is selected and the camera is placed 20 units along +X from the
            // pin. The Y rotation of -90 degrees turns its forward direction to -X, so it faces
            // back toward the pin.
            resultButton.Button.onClick.AddListener(() =>
            {
                pin.SelectPin();
                Camera.main.transform.position = pin.GetWorldPosition() + new Vector3(20f, 0f, 0f);
                Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0f, -90f, 0f));
            });
        }
    }

    //メモで検索を行う
    public void SearchMemo()
    {
        // Reads the shared search field and builds one result button per matching memo pin. Each
        // click uses the same camera placement as the dose results.
        string searchText = _textFieldName.text;
        var pins = JALSADEXMgr.SearchPinsBySearchField(searchText);
        foreach (PinOfMemo pin in pins)
        {
            var objectPin = Instantiate(_btnPrefab, Vector3.zero, Quaternion.identity, _btnParent.transform);
            Debug.Log(pin.name);
            var resultButton = objectPin.GetComponent<PinButton>();
            resultButton.SetName(pin.Name);
            resultButton.Button.onClick.AddListener(() =>
            {
                pin.SelectPin();
                Camera.main.transform.position = pin.GetWorldPosition() + new Vector3(20f, 0f, 0f);
                Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0f, -90f,0f));
            });
        }
    }
    #endregion

    // for each Alembic Particle
    void AlembicParticle(int index)
    {
        // Tab
        //if scrollview nothing Active Tab
        scrollViewTabs[index].SetActive(psModel.AlembicParticles.Count != 0);
        // The tab button shows only when there are particles. Each particle then gets a visibility
        // checkbox, a rendering type dropdown, an optional orientation dropdown, a coloring
        // dropdown, a hidden color bar with its checkbox, and a spacer.
        if (psModel.AlembicParticles.Count != 0)
        {
            var count = 0;
            foreach (var particle in psModel.AlembicParticles)
            {
                // Each row is labeled with the name of the particle's parent object. The same name
                // is used for its color bar.
                var name = particle.transform.parent.name;
                var pointRenderer = particle.GetComponent<AlembicPointsRenderer>();
                Toggle checkbox = null;
                {
                    var checkboxObj = GameObject.Instantiate(prefabCheckBox);
                    checkboxObj.name = "ParticleCheckBox" + count.ToString();
                    checkboxObj.transform.GetComponentInChildren<Text>().text = name;
                    checkboxObj.transform.SetParent(scrollViewContents[index].transform, false);
                    checkboxObj.transform.SetSiblingIndex(siblingIndexes[index]++);

                    checkbox = checkboxObj.GetComponent<Toggle>();
                    // The initial values are set before any listener is attached, so syncing the
                    // controls to the renderer does not fire any handler.
                    checkbox.isOn = pointRenderer.enabled;
                }

                // Particle RenderingType
                Dropdown dropdown = null;
                {
                    // An indented text
                    {
                        var textObj = GameObject.Instantiate(prefabIndentText);
                        textObj.name = "TextRenderingType" + count.ToString();
                        textObj.transform.SetParent(scrollViewContents[index].transform, false);
                        textObj.transform.SetSiblingIndex(siblingIndexes[index]++);
                        textObj.transform.GetComponentInChildren<Text>().text = "Rendering Type:";
                    }
                    
                    // An indented dropdown instead of slider
                    {
                        var dropdownObj = GameObject.Instantiate(prefabIndentDropdown);
                        dropdownObj.name = "RenderingTypeDropdown" + count.ToString();
                        dropdownObj.transform.SetParent(scrollViewContents[index].transform, false);
                        dropdownObj.transform.SetSiblingIndex(siblingIndexes[index]++);

                        dropdown = dropdownObj.GetComponentInChildren<Dropdown>();

                        // add "Point", "Vector", "Sphere" rendering options
                        if (pointRenderer.numFields[1] != 0)
                        {
                            dropdown.options.Add(new Dropdown.OptionData() { text = "Point" });
                            dropdown.options.Add(new Dropdown.OptionData() { text = "Vector" });
                            dropdown.options.Add(new Dropdown.OptionData() { text = "Sphere" });
                            dropdown.value = (int)pointRenderer.renderingType;
                        }
                        else
                        {
                            dropdown.options.Add(new Dropdown.OptionData() { text = "Point" });
                            dropdown.options.Add(new Dropdown.OptionData() { text = "Sphere" });

                            // With only two options, Point maps to 0 and Sphere to 1. Any other
                            // type leaves the dropdown at its default value.
                            if (pointRenderer.renderingType == AlembicPointsRenderer.RenderingType.Point)
                            {
                                dropdown.value = 0;
                            }
                            else if (pointRenderer.renderingType == AlembicPointsRenderer.RenderingType.Sphere)
                            {
                                dropdown.value = 1;
                            }
                        }
                    }
                }

                // Particle Orientation
                GameObject dropdownOrientationObj = null;
                Dropdown dropdownOrientation = null;
                // Built only in the three-option case. The listeners below also check numFields[1]
                // before using this dropdown.
                if (pointRenderer.numFields[1] != 0)
                {
                    // An indented text
                    {
                        var textObj = GameObject.Instantiate(prefabIndentText);
                        textObj.name = "TextFieldsOrientation" + count.ToString();
                        textObj.transform.SetParent(scrollViewContents[index].transform, false);
                        textObj.transform.SetSiblingIndex(siblingIndexes[index]++);
                        textObj.transform.GetComponentInChildren<Text>().text = "Orientation:";
                    }

                    {
                        dropdownOrientationObj = GameObject.Instantiate(prefabIndentDropdown);
                        dropdownOrientationObj.name = "FieldsOrientationDropdown" + count.ToString();
                        dropdownOrientationObj.transform.SetParent(scrollViewContents[index].transform, false);
                        dropdownOrientationObj.transform.SetSiblingIndex(siblingIndexes[index]++);

                        dropdownOrientation = dropdownOrientationObj.GetComponentInChildren<Dropdown>();

                        // Lists only the Vector-type fields, so orientationField is an index among
                        // the vector fields, not among all fields.
                        foreach (var field in pointRenderer.fields)
                        {
                            if (field.fieldType == AlembicPointsRenderer.FieldType.Vector)
                            {
                                dropdownOrientation.options.Add(new Dropdown.OptionData() { text = field.parameter });
                            }
                        }

                        dropdownOrientation.value = pointRenderer.orientationField;
                    }
                }

                // Particle Coloring
                GameObject dropdownColoringObj = null;
                Dropdown dropdownColoring = null;
                {
                    // An indented text
                    {
                        var textObj = GameObject.Instantiate(prefabIndentText);
                        textObj.name = "TextFieldsColoring" + count.ToString();
                        textObj.transform.SetParent(scrollViewContents[index].transform, false);
                        textObj.transform.SetSiblingIndex(siblingIndexes[index]++);
                        textObj.transform.GetComponentInChildren<Text>().text = "Coloring:";
                    }

                    {
                        dropdownColoringObj = GameObject.Instantiate(prefabIndentDropdown);
                        dropdownColoringObj.name = "FieldsColoringDropdown" + count.ToString();
                        dropdownColoringObj.transform.SetParent(scrollViewContents[index].transform, false);
                        dropdownColoringObj.transform.SetSiblingIndex(siblingIndexes[index]++);

                        dropdownColoring = dropdownColoringObj.GetComponentInChildren<Dropdown>();

                        // Option 0 means solid color, and each field follows, shifted by one. A
                        // coloringField of 2 therefore selects option 3, and -1 selects "Solid
                        // Color".
                        dropdownColoring.options.Add(new Dropdown.OptionData() { text = "Solid Color" });

                        foreach (var field in pointRenderer.fields)
                        {
                            dropdownColoring.options.Add(new Dropdown.OptionData() { text = field.parameter });
                        }

                        dropdownColoring.value = pointRenderer.coloringField + 1;
                    }
                }

                // Particle Color Bar
                GameObject colorBar = null;
                {
                    colorBar = GameObject.Instantiate(prefabColorBar);
                    colorBar.name = name;
                    colorBar.transform.SetParent(colorBars.transform, false);
                    colorBar.GetComponent<PsColorBar>().InitializeParticle(particle, name);
                    // Each color bar starts hidden and appears only through its checkbox.
                    colorBar.SetActive(false);
                }

                // Particle Color Bar Active or not
                GameObject checkBoxColorBarObject = null;
                Toggle checkBoxColorBar = null;
                {
                    checkBoxColorBarObject = GameObject.Instantiate(prefabIndentCheckBox);
                    checkBoxColorBarObject.name = "ColorBarCheckBox" + count.ToString();
                    checkBoxColorBarObject.transform.GetComponentInChildren<Text>().text = "Color Bar";
                    checkBoxColorBarObject.transform.SetParent(scrollViewContents[index].transform, false);
                    checkBoxColorBarObject.transform.SetSiblingIndex(siblingIndexes[index]++);

                    checkBoxColorBar = checkBoxColorBarObject.GetComponent<Toggle>();
                    checkBoxColorBar.isOn = false;
                    // The color bar can be shown only while a field, not solid color, is used for
                    // coloring.
                    checkBoxColorBar.interactable = pointRenderer.coloringField >= 0;
                }

                // Space
                {
                    var spaceObj = GameObject.Instantiate(prefabSpace);
                    spaceObj.name = "Space" + count.ToString();
                    spaceObj.transform.SetParent(scrollViewContents[index].transform, false);
                    spaceObj.transform.SetSiblingIndex(siblingIndexes[index]++);
                }

                // particle components Listener
                {
                    checkbox.onValueChanged.AddListener((x) => {
                        pointRenderer.enabled = x;
                    });

                    if (pointRenderer.numFields[1] != 0)
                    {
                        // Dropdown listener
                        dropdown.onValueChanged.AddListener((x) =>
                        {
                            // Point disables orientation, Vector enables it, and Sphere disables
                            // both orientation and coloring. Sphere also resets coloring to option
                            // 0. That change runs the coloring listener, which turns off the color
                            // bar checkbox and disables it.
                            if (x == 0)
                            {
                                pointRenderer.renderingType = AlembicPointsRenderer.RenderingType.Point;
                                dropdownOrientation.interactable = false;
                                dropdownColoring.interactable = true;
                            }
                            else if (x == 1)
                            {
                                pointRenderer.renderingType = AlembicPointsRenderer.RenderingType.Vector;
                                dropdownOrientation.interactable = true;
                                dropdownColoring.interactable = true;
                            }
                            else if (x == 2)
                            {
                                pointRenderer.renderingType = AlembicPointsRenderer.RenderingType.Sphere;
                                dropdownOrientation.interactable = false;
                                dropdownColoring.interactable = false;
                                dropdownColoring.value = 0;
                            }
                        });
                    }
                    else
                    {
                        // Dropdown listener
                        dropdown.onValueChanged.AddListener((x) =>
                        {
                            if (x == 0)
                            {
                                pointRenderer.renderingType = AlembicPointsRenderer.RenderingType.Point;
                                dropdownColoring.interactable = true;
                            }
                            else if (x == 1)
                            {
                                pointRenderer.renderingType = AlembicPointsRenderer.RenderingType.Sphere;
                                dropdownColoring.interactable = false;
                                dropdownColoring.value = 0;
                            }
                        });
                    }

                    if (pointRenderer.numFields[1] != 0)
                    {
                        dropdownOrientation.onValueChanged.AddListener((x) =>
                        {
                            pointRenderer.orientationField = x;
                        });
                    }

                    dropdownColoring.onValueChanged.AddListener((x) =>
                    {
                        // Undoes the +1 shift: option 0 becomes field -1, which is solid color.
                        // Any negative field also forces the color bar checkbox off.
                        var field = x - 1;
                        colorBar.GetComponent<PsColorBar>().ChangeRenderFields(field);
                        checkBoxColorBar.interactable = field >= 0;
                        if (field < 0)
                        {
                            checkBoxColorBar.isOn = false;
                        }
                    });

                    checkBoxColorBar.onValueChanged.AddListener((x) =>
                    {
                        colorBar.SetActive(x);
                    });
                }

                count += 1;
            }  // foreach psModel.AlembicParticles
        } // if
    } // void Particle()

    // for each Alembic Surface
    void AlembicSurface(int index)
    {

        // Tab
        scrollViewTabs[index].SetActive(psModel.AlembicSurfaces.Count != 0);
        // The surface tab shows only when there are surfaces. Each surface gets a checkbox, an
        // optional material dropdown, an optional field dropdown with a color bar, and a spacer.
        if (psModel.AlembicSurfaces.Count != 0)
        {
            var count = 0;
            foreach (var surface in psModel.AlembicSurfaces)
            {
                var name = surface.transform.parent.name;
                var meshRenderer = surface.GetComponent<MeshRenderer>();
                var meshFieldsRenderer = surface.GetComponent<AlembicMeshFieldsRenderer>();
                var materialSelector = surface.GetComponent<PsMaterialSelector>();
                var collider = surface.GetComponent<Collider>();
                // Adds a BoxCollider and a PsSelector when they are missing, so every surface ends
                // up with both components.
                if (!collider)
                    collider = surface.AddComponent<BoxCollider>();
                if(!surface.GetComponent<PsSelector>())
                    surface.AddComponent<PsSelector>();

                Toggle checkbox = null;
                {
                    var checkboxObj = GameObject.Instantiate(prefabCheckBox);
                    checkboxObj.name = "SurfaceCheckBox" + count.ToString();
                    checkboxObj.transform.GetComponentInChildren<Text>().text = name;
                    checkboxObj.transform.SetParent(scrollViewContents[index].transform, false);
                    checkboxObj.transform.SetSiblingIndex(siblingIndexes[index]++);

                    checkbox = checkboxObj.GetComponent<Toggle>();
                    checkbox.isOn = meshRenderer.enabled;
                    // The collider follows the renderer, so a hidden surface's collider is
                    // disabled from the start. The checkbox listener keeps them matched
                    // afterwards.
                    collider.enabled = meshRenderer.enabled;
                }

                // Material selector
                Dropdown materials = null;
                if (materialSelector)
                {
                    // An indented text
                    {
                        var textObj = GameObject.Instantiate(prefabIndentText);
                        textObj.name = "TextMaterials" + count.ToString();
                        textObj.transform.SetParent(scrollViewContents[index].transform, false);
                        textObj.transform.SetSiblingIndex(siblingIndexes[index]++);
                        textObj.transform.GetComponentInChildren<Text>().text = "Material:";
                    }

                    {
                        var dropdownObj = GameObject.Instantiate(prefabIndentDropdown);
                        dropdownObj.name = "MaterialsDropdown" + count.ToString();
                        dropdownObj.transform.SetParent(scrollViewContents[index].transform, false);
                        dropdownObj.transform.SetSiblingIndex(siblingIndexes[index]++);

                        materials = dropdownObj.GetComponentInChildren<Dropdown>();
                        // Option indices follow the order of Materials, and the listener indexes
                        // Materials with the chosen option. No initial value is set here.
                        foreach (var material in materialSelector.Materials)
                        {
                            materials.options.Add(new Dropdown.OptionData() { text = material.name });
                        }
                    }
                }

                // An indented text
                Dropdown fields = null;
                if (meshFieldsRenderer)
                {
                    // Field selector
                    {
                        var textObj = GameObject.Instantiate(prefabIndentText);
                        textObj.name = "TextFields" + count.ToString();
                        textObj.transform.SetParent(scrollViewContents[index].transform, false);
                        textObj.transform.SetSiblingIndex(siblingIndexes[index]++);
                        textObj.transform.GetComponentInChildren<Text>().text = "Field:";
                    }

                    {
                        var dropdownObj = GameObject.Instantiate(prefabIndentDropdown);
                        dropdownObj.name = "FieldsDropdown" + count.ToString();
                        dropdownObj.transform.SetParent(scrollViewContents[index].transform, false);
                        dropdownObj.transform.SetSiblingIndex(siblingIndexes[index]++);

                        fields = dropdownObj.GetComponentInChildren<Dropdown>();
                        foreach (var field in meshFieldsRenderer.fields)
                        {
                            fields.options.Add(new Dropdown.OptionData() { text = field.parameter });
                        }

                        // The field options follow the order of fields, so renderField is used
                        // directly as the option index.
                        fields.value = meshFieldsRenderer.renderField;
                    }
                }

                // Mesh Color Bar
                var colorBar = default(GameObject);
                if (meshFieldsRenderer)
                {
                    colorBar = GameObject.Instantiate(this.prefabColorBar);
                    colorBar.name = name;
                    colorBar.transform.SetParent(this.colorBars.transform, false);
                    colorBar.GetComponent<PsColorBar>().InitializeMeshFields(surface, name);
                    colorBar.SetActive(false);
                }

                // Mesh Color Bar Active or not
                Toggle checkBoxColorBar = null;
                if (meshFieldsRenderer)
                {
                    var checkboxColorBarObject = GameObject.Instantiate(prefabIndentCheckBox);
                    checkboxColorBarObject.name = "ColorBarCheckBox" + count.ToString();
                    checkboxColorBarObject.transform.GetComponentInChildren<Text>().text = "Color Bar";
                    checkboxColorBarObject.transform.SetParent(scrollViewContents[index].transform, false);
                    checkboxColorBarObject.transform.SetSiblingIndex(siblingIndexes[index]++);

                    checkBoxColorBar = checkboxColorBarObject.GetComponent<Toggle>();
                    checkBoxColorBar.isOn = false;
                }

                // Space
                {
                    var spaceObj = GameObject.Instantiate(prefabSpace);
                    spaceObj.name = "Space" + count.ToString();
                    spaceObj.transform.SetParent(scrollViewContents[index].transform, false);
                    spaceObj.transform.SetSiblingIndex(siblingIndexes[index]++);
                }

                // all Listener
                {
                    checkbox.onValueChanged.AddListener((x) =>
                    {
                        meshRenderer.enabled = x;
                        collider.enabled = x;
                    });

                    if (materialSelector)
                    {
                        materials.onValueChanged.AddListener((x) =>
                        {
                            meshRenderer.material = materialSelector.Materials[x];
                        });
                    }

                    if (meshFieldsRenderer)
                    {
                        fields.onValueChanged.AddListener((x) =>
                        {
                            // The color bar is told about the new field before ChangeField is
                            // called on the renderer.
                            colorBar.GetComponent<PsColorBar>().ChangeRenderFields(x);
                            meshFieldsRenderer.ChangeField();
                        });

                        checkBoxColorBar.onValueChanged.AddListener((x) =>
                        {
                            colorBar.SetActive(x);
                        });
                    }
                }

                count += 1;
            }  // foreach psModel.AlembicSurfaces
        } // if
    } // void Surface()

    /// <summary>
    /// Only shows the tab button. The Dose view builds its own content.
    /// </summary>
    void DoseTab(int index)
    {
        // Tab
        scrollViewTabs[index].SetActive(true);
    }

    /// <summary>
    /// Passes the id to the Dose tab's view if it has a PsPlayController_DoseView component.
    /// Otherwise nothing happens.
    /// </summary>
    public void SelectDoseInDoseTab(string id)
    {
        if (scrollViews[(int)ScrollViewTab.Dose].TryGetComponent<PsPlayController_DoseView>(out var scrollView))
        {
            scrollView.Select(id);
        }
    }

    void MemoTab(int index)
    {
        // Tab
        scrollViewTabs[index].SetActive(true);
    }

    /// <summary>
    /// Same as SelectDoseInDoseTab, but for the Memo tab's PsPlayController_MemoView.
    /// </summary>
    public void SelectMemoInMemoTab(string id)
    {
        if (scrollViews[(int)ScrollViewTab.Memo].TryGetComponent<PsPlayController_MemoView>(out var scrollView))
        {
            scrollView.Select(id);
        }
    }

    /// <summary>
    /// Bounds of all model colliders, set by CalcAABBox when the Model tab is built. Only the
    /// minimum and maximum are exposed.
    /// </summary>
    Vector3 aabbMin;
    Vector3 aabbMax;
    Vector3 aabbCenter;
    PsModelCheckBoxFactory _modelCheckBoxFactory;
    DBaccessManager _dbAccessManager;
    HighLightModel _highlightModel;

    public Vector3 AABBMin
    {
        get => aabbMin;
    }
    public Vector3 AABBMax
    {
        get => aabbMax;
    }
    [HeaderAttribute("Model Tree")] 
    // Prefabs for Model Tree and Hierarchy (SerializeField)
    [SerializeField] private GameObject _checkBoxPrefab;
    [SerializeField] private GameObject _indentPrefab;
    [SerializeField, FormerlySerializedAs("DropBtn")] private GameObject _expandBtn;
    [SerializeField] private GameObject _modelCheckBoxPrefab;
    /// <summary>
    /// Has one entry per model object. _checkboxUIListByName holds the same rows keyed by full
    /// path. If two models share a path, the one assigned later replaces the earlier.
    /// </summary>
    private readonly Dictionary<GameObject, PsModelCheckBox> _modelDictionary = new();
    private readonly Dictionary<string, PsModelCheckBox> _checkboxUIListByName = new();

    /// <summary>
    /// VContainer method injection. The factory set here must be present before Start calls
    /// ModelTab.
    /// </summary>
    [Inject]
    public void Construct(PsModelCheckBoxFactory modelCheckBoxFactory, DBaccessManager dbAccessManager, HighLightModel highlightModel)
    {
        _modelCheckBoxFactory = modelCheckBoxFactory;
        _dbAccessManager = dbAccessManager;
        _highlightModel = highlightModel;
    }

    /// <summary>
    /// The tab shows only when psModel lists models. The rows themselves are built from the active
    /// descendants of _models, leaving out _models itself and any object with a Camera.
    /// </summary>
    void ModelTab(int index)
    {
        // Tab
        scrollViewTabs[index].SetActive(psModel.Models.Count != 0);
        if (psModel.Models.Count == 0)
        {
            return;
        }

        // BuildModelHierarchy links a model only to parents that are already registered, so the
        // order of this list affects which links are made.
        var models = _models
            .GetComponentsInChildren<Transform>()
            .Where(x => x.gameObject != _models)
            .Where(x => !x.TryGetComponent<Camera>(out var _))
            .Select<Transform, GameObject>(x => x.gameObject)
            .ToList();

        BuildUI(index, models);

        // Runs after BuildUI, which has given every model a collider, so every model adds its
        // bounds.
        CalcAABBox(models);
    }

    /// <summary>
    /// For each model, makes sure it has a collider and a PsSelector, turns its clipping on,
    /// creates its check box row through the factory, adds a material dropdown when it has one, and
    /// registers it in the hierarchy. The content panel is then as wide as the widest row.
    /// </summary>
    private void BuildUI(int index, List<GameObject> models)
    {
        int ScrollPanelWidth = 0;
        for (int i = 0; i < models.Count; i++)
        {
            GameObject model = models[i];

            var meshRenderer = model.GetComponent<MeshRenderer>();
            var materialSelector = model.GetComponent<PsMaterialSelector>();
            var collider = model.GetComponent<Collider>();
            if (!collider)
                collider = model.AddComponent<BoxCollider>();
            if (!model.GetComponent<PsSelector>())
                model.AddComponent<PsSelector>();

            SetClipping(model, true);

            var checkBoxUI = _modelCheckBoxFactory.Create(models[i], scrollViewContents[index].transform);
            checkBoxUI.transform.SetSiblingIndex(siblingIndexes[index]++);
            // Keeps the widest row seen so far. For rows of 180, 240 and 200 the panel gets 240.
            ScrollPanelWidth = (int)Mathf.Max(checkBoxUI.PrefferdWidth(), ScrollPanelWidth);
            if (materialSelector != null)
            {
                {
                    var textObj = GameObject.Instantiate(prefabIndentText);
                    textObj.name = "TextMaterials" + i.ToString();
                    textObj.transform.SetParent(scrollViewContents[index].transform, false);
                    textObj.transform.SetSiblingIndex(siblingIndexes[index]++);
                    textObj.transform.GetComponentInChildren<Text>().text = "Material:";
                }

                {
                    var dropdownObj = GameObject.Instantiate(prefabIndentDropdown);
                    dropdownObj.name = "MaterialsDropdown" + i.ToString();
                    dropdownObj.transform.SetParent(scrollViewContents[index].transform, false);
                    dropdownObj.transform.SetSiblingIndex(siblingIndexes[index]++);

                    var materials = dropdownObj.GetComponentInChildren<Dropdown>();
                    foreach (var material in materialSelector.Materials)
                    {
                        materials.options.Add(new Dropdown.OptionData() { text = material.name });
                    }

                    materials.onValueChanged.AddListener((x) =>
                    {
                        meshRenderer.material = materialSelector.Materials[x];
                    });
                }
            }

            AttachListUI(model, checkBoxUI);
        }

        scrollViewContents[index].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(ScrollPanelWidth, 0);

        // This runs after the loop because full paths need every model's Ancestors list, which is
        // complete only once all models are registered.
        foreach (var x in _modelDictionary)
        {
            var fullPath = GetFullPathInScene(x.Key);
            _checkboxUIListByName[fullPath] = _modelDictionary[x.Key];
        }
    }

    private string GetFullPathInScene(GameObject model)
    {
        // Ancestors are stored nearest first, so the list is reversed to give a root-to-leaf path
        // joined by '/'. Paths are used as keys for saved hide and unclip lists.
        return string.Join('/', _modelDictionary[model].Ancestors.Select(p => p.name).Reverse().Append(model.name));
    }

    /// <summary>
    /// The model is added to the dictionary first, because the hierarchy walk and the indent both
    /// read its own entry.
    /// </summary>
    void AttachListUI(GameObject model, PsModelCheckBox checkBoxUI)
    {
        _modelDictionary.Add(model, checkBoxUI);
        BuildModelHierarchy(model);
        IndentChildren(model);
    }


    /// <summary>
    /// The add uses model, not m, so the model joins the Children list of every listed ancestor,
    /// not only its parent. For _models &gt; A &gt; B &gt; C, C ends up in both B's and A's
    /// Children, and its Ancestors list is [B, A]. C's level rises once per step, three times here.
    /// </summary>
    private void BuildModelHierarchy(GameObject model)
    {
        if (model.transform.parent == null) {
            return;
        }
        var m = model;
        // This walks up the hierarchy. Each step raises the level and records the ancestor in
        // Ancestors. The model is added to the Children of its immediate parent entry each time that
        // entry is found. The walk ends when ConfirmParent returns null, at the _models root or at
        // a parent that is not listed.
        while (m != null) {
            _modelDictionary[model].HierarchyLevel++;
            var directParent = m.transform.parent;
            if (directParent != null)
            {
                var parentModel = directParent.gameObject;
                if (_modelDictionary.ContainsKey(parentModel))
                {
                    _modelDictionary[parentModel].Children.Add(model);
                }
                m = ConfirmParent(m);
                if (m)
                {
                    _modelDictionary[model].Ancestors.Add(m);
                }
            }
        }
    }
    
    //　親物体を定義
    GameObject ConfirmParent(GameObject model)
    {
        //階層表示テストモデル判定
        if(model == _models)
        {
            return null;
        }
        //親が存在するか + 表示テスト項目に含まれてるか
        bool hasParent = model.transform.parent;
        bool isParentListed = _modelDictionary.ContainsKey(model.transform.parent.gameObject);
        //共に存在が確認された場合
        if(hasParent && isParentListed)
            //親に設定
            return model.transform.parent.gameObject;
        //存在しない場合
        return null;
    }

    /// <summary>
    /// Calls UnSelect on every registered row.
    /// </summary>
    public void UnSelectAll()
    {
        foreach (var model in _modelDictionary.Values)
        {
            model.UnSelect();
        }        
    }

    /// <summary>
    /// Adds five spaces for each level above 1. If a direct child of _models ends at level 1 it
    /// gets no indent, and its child at level 2 gets one five-space block.
    /// </summary>
    void IndentChildren(GameObject model)
    {
        string indent = "";
        for (int i = 1; i < _modelDictionary[model].HierarchyLevel; i++)
        {
            indent += "     ";
        }
        _modelDictionary[model].Indent.text = indent;
    }

    /// <summary>
    /// Children holds all listed descendants, so a whole subtree is set at once. Setting isOn runs
    /// each toggle's listeners when the value changes.
    /// </summary>
    public void ChangeValueOfChildren(GameObject model, bool visible)
    {
        foreach (var child in _modelDictionary[model].Children)
        {
            _modelDictionary[child].VisibleToggle.isOn = visible;
        }
    }

    public void ChangeClippingOfChildren(GameObject model, bool clipping)
    {
        foreach (var child in _modelDictionary[model].Children)
        {
            _modelDictionary[child].ClippingToggle.isOn = clipping;
        }
    }

    /// <summary>
    /// Matches by full path. Any model missing from both lists becomes visible with clipping on.
    /// Both lookups are linear searches through the lists.
    /// </summary>
    public void UpdateModelStatus(List<string> hideModels, List<string> unclippedModels)
    {
        foreach (var x in _modelDictionary)
        {
            var fullPath = GetFullPathInScene(x.Key);
            x.Value.ShowModel(!hideModels.Contains(fullPath));
            x.Value.ClippingToggle.isOn = !unclippedModels.Contains(fullPath);
        }
    }

    /// <summary>
    /// Returns the dictionary itself, so changes made by a caller are seen by this controller.
    /// </summary>
    public Dictionary<GameObject, PsModelCheckBox> GetModelDictionary()
    {
        return _modelDictionary;
    }

    /// <summary>
    /// Works like ChangeValueOfChildren, but sets each descendant row's active state.
    /// </summary>
    public void ChangeChildrenActive(GameObject model, bool value)
    {
        foreach (var child in _modelDictionary[model].Children)
        {
            ChangeUIActive(child, value);
        }
    }

    void ChangeUIActive(GameObject model, bool value)
    {
        _modelDictionary[model].SetActive(value);
    }

    /// <summary>
    /// Matching is a case-sensitive substring test on the object name and is limited to objects
    /// with a MeshRenderer. An empty search text matches every such model.
    /// </summary>
    public void SearchObject()
    {
        string searchText = _textFieldName.text;
        var matchModels = new List<GameObject>();
        //オブジェクト名に検索文字列を含むオブジェクトをピックアップ
        foreach (var obj in _modelDictionary)
        {
            if (obj.Key.name.Contains(searchText) && obj.Key.GetComponent<MeshRenderer>())
            {
                matchModels.Add(obj.Key);
            }
        }
        //今回はメモと同様にボタンを生成する形で表示するものにようになっています
        foreach (GameObject model in matchModels)
        {
            var objectPin = Instantiate(_btnPrefab, Vector3.zero, Quaternion.identity, _btnParent.transform);
            var resultButton = objectPin.GetComponent<PinButton>();
            resultButton.SetName(model.name);
            resultButton.Button.onClick.AddListener(() =>
            {
                // Highlights the model, then moves the camera to 20 units along +X from the model,
                // facing -X, the same placement as pin results.
                _highlightModel.SetTestMaterial(model);
                Camera.main.transform.position = model.transform.position + new Vector3(20f, 0f, 0f);
                Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0f, -90f, 0f));
            });
        }
    }

    /// <summary>
    /// Writes 1 or 0 to _Clipping on each material of the object's MeshRenderer that has the
    /// property. Objects without a MeshRenderer are left unchanged.
    /// </summary>
    public void SetClipping(GameObject model, bool clipping)
    {
        if(model.TryGetComponent(out MeshRenderer meshRenderer))
        {
            foreach(var m in meshRenderer.materials)
            {
                if(m.HasProperty("_Clipping"))
                {
                    if (clipping) m.SetFloat("_Clipping", 1);
                    else m.SetFloat("_Clipping", 0);
                }
            }
        }
    }

    /// <summary>
    /// Gives the paths of models whose clipping is off, in the same format UpdateModelStatus reads,
    /// with empty paths dropped.
    /// </summary>
    public List<string> GetUnclippedModels()
    {
        return _modelDictionary
            .Where(item => !item.Value.IsEnableClipping)
            .Select(item => GetFullPathInScene(item.Key))
            .Where(fullPath => !string.IsNullOrEmpty(fullPath))
            .ToList();
    }

    /// <summary>
    /// Gives the paths of hidden models, built the same way as GetUnclippedModels.
    /// </summary>
    public List<string> GetHideModels()
    {
        return _modelDictionary
            .Where(item => !item.Value.IsVisible)
            .Select(item => GetFullPathInScene(item.Key))
            .Where(fullPath => !string.IsNullOrEmpty(fullPath))
            .ToList();
    }

    /// <summary>
    /// Starts from extreme values and takes the per-axis union of collider bounds. On X, bounds of
    /// 0..2 and -1..1 give a minimum of -1, a maximum of 2 and a center of 0.5. An empty list gives
    /// a cube from -5 to 5 centered on the origin.
    /// </summary>
    private void CalcAABBox(List<GameObject> models)
    {
        if (models.Any())
        {
            aabbMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            aabbMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            foreach (var model in models)
            {
                if (model.TryGetComponent<Collider>(out var collider))
                {
                    for (var j = 0; j < 3; ++j)
                    {
                        aabbMax[j] = Mathf.Max(aabbMax[j], collider.bounds.max[j]);
                        aabbMin[j] = Mathf.Min(aabbMin[j], collider.bounds.min[j]);
                    }
                }
            }
        }
        else
        {
            aabbMax = new Vector3(5f, 5f, 5f);
            aabbMin = new Vector3(-5f, -5f, -5f);
        }

        aabbCenter = (aabbMax + aabbMin) * 0.5f;
    }

    /// <summary>
    /// Only shows the tab button. The Search view's buttons call SearchResults.
    /// </summary>
    void SearchTab(int index)
    {
        // Tab
        scrollViewTabs[index].SetActive(true);
    }
}
