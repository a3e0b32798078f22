/*
 * Keeps memo pins and dose pins (dose pins may carry an outline polygon) in step between the
 * scene, the side panels and the database behind _dbAccessMgr. Start builds the panel setters,
 * loads every pin and dose row into the two id-keyed dictionaries, records the default panel
 * widths and only then registers the button and field listeners, which rely on all of that being
 * set. Adding runs add button → picker pick (stores _latestPickInfo and enables OK) → OK, which
 * inserts a row under a fresh UUID. Editing runs select pin (sets _targetPin or _targetDosePin) →
 * edit button → OK, which updates that row. The shared flags _inAddMode and _inEditMode decide
 * what OK, Cancel and the offset fields do, and Cancel in edit mode restores the pin from its
 * database row.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VContainer;
using CommonUtility;
using Slider = UnityEngine.UI.Slider;

using System.IO;
using debrisEye;

/// <summary>
/// ピン・線量ごとのプロパティを管理するクラス
/// 入力フィールドでのプロパティ設定やピン操作の処理を行う
/// </summary>
namespace JALSADEX
{
	public class JALSADEXMgr : MonoBehaviour
	{
		// ピン用のGameObjectのインスタンスをIdごとに持つ
		private Dictionary<string, PinOfMemo> _pinIdTable = new Dictionary<string, PinOfMemo>();
		/// <summary>
		/// Keyed by dose_id from the database or by the UUID made in AddToDoseDB. A pin made by a
		/// dose pick enters this table only when OK runs AddToDoseDB.
		/// </summary>
		private Dictionary<string, PinOfDose> _doseIdTable = new Dictionary<string, PinOfDose>();
		/// <summary>
		/// Maps a polygon_id to the VertexController last saved for it. It is written only by the
		/// update branch of SetPolygonToDB and read by RequireDoseField to swap that controller
		/// back onto the selected dose pin.
		/// </summary>
		private Dictionary<string, VertexController> _polygonIdTable = new Dictionary<string, VertexController>();

		/// <summary>
		/// One picker serves memo adds, dose adds and polygon drawing. Each flow turns picking on
		/// or off and installs its own pick handler, so a flow that finishes has to turn picking
		/// off again.
		/// </summary>
		[SerializeField] private Picker _picker;

		// forCommonパネル
		[Header("forCommon")]
		[SerializeField] private UnityEngine.UI.Button _commonDebrisWikiBtn;
		/// <summary>
		/// Indexed by MemopinDisplayState (0 to 2), so it needs at least three sprites.
		/// </summary>
		[SerializeField] private Sprite[] BtnImage;
		/// <summary>
		/// Indexed by DosepinDisplayState (0 to 2), so it needs at least three sprites.
		/// </summary>
		[SerializeField] private Sprite[] DoseBtnImage;
		[SerializeField] private DBaccessManager _dbAccessMgr;
		// メニューボタンリスト
		[SerializeField] private List<UnityEngine.UI.Button> _menuBtn;

		// forMemoパネル
		[Header("forMemo")]
		[SerializeField] private UnityEngine.UI.Button _memoPinSwitchDisplayBtn;
		[SerializeField] private UnityEngine.UI.Button _memoAddPinBtn;
		[SerializeField] private UnityEngine.UI.Button _memoEditPinBtn;
		[SerializeField] private UnityEngine.UI.InputField _memoNameInputField;
		[SerializeField] private Button[] _memoColorBtn;
		[SerializeField] private UnityEngine.UI.Slider _memoSlider;
		[SerializeField] private UnityEngine.UI.Slider _doseSlider;
		[SerializeField] private TMP_InputField _scaleValue;
		[SerializeField] private TMP_InputField _dosescaleValue;
		[SerializeField] private UnityEngine.UI.Text _memoCurrentPos;
		[SerializeField] private TMP_InputField _memoPosX;
		[SerializeField] private TMP_InputField _memoPosY;
		[SerializeField] private TMP_InputField _memoPosZ;
		[SerializeField] private TMP_InputField _memoOffsetX;
		[SerializeField] private TMP_InputField _memoOffsetY;
		[SerializeField] private TMP_InputField _memoOffsetZ;
		[SerializeField] private GameObject _memoFrame;
		[SerializeField] private Transform _memosParent;
		[SerializeField] private GameObject _memoScrollView;
		[SerializeField] private UnityEngine.UI.Button _memoAddMemoBtn;
		[SerializeField] private UnityEngine.UI.Button _memoOKBtn;
		[SerializeField] private UnityEngine.UI.Button _memoCancelBtn;
		[SerializeField] private Transform _memoPinsParent;
		[SerializeField] private GameObject _thumbnailPrefab;
		[SerializeField] private UnityEngine.UI.Button _memoDeleteBtn;
		[SerializeField] private UnityEngine.UI.Button _memoExpandBtn;
		[SerializeField] private UnityEngine.UI.Button _doseExpandBtn;
		// パネル
		[SerializeField] private GameObject _memoEditor;
		[SerializeField] private GameObject _memoEditorBackGround;
		[SerializeField] private GameObject _memoPanel;
		[SerializeField] private GameObject _dosePanel;

		[SerializeField] private GameObject _goPanelBackGround;

		/// <summary>
		/// Set to _memoFrame in SetDataFromDB, which Start runs before the colour-button listeners
		/// are registered.
		/// </summary>
		private GameObject _frame;      // かこかこする枠

		// forDPパネル
		[Header("forDose")]
		[SerializeField] private UnityEngine.UI.Button _dosePinSwitchDisplayBtn;
		[SerializeField] private UnityEngine.UI.Button _doseAddPinBtn;
		[SerializeField] private UnityEngine.UI.Button _doseEditPinBtn;
		[SerializeField] private UnityEngine.UI.InputField _doseNameInputField;
		[SerializeField] private UnityEngine.UI.InputField _doseAverageInputField;
		[SerializeField] private UnityEngine.UI.InputField _doseMaxInputField;
		[SerializeField] private UnityEngine.UI.InputField _doseMinInputField;
		[SerializeField] private TMP_Dropdown _dosePrefixDropdown;
		[SerializeField] private TMP_Dropdown _doseUnitDropdown;
		[SerializeField] private TMP_Dropdown _doseUnit2Dropdown;
		[SerializeField] private UnityEngine.UI.Button[] _doseColorBtn;
		[SerializeField] private UnityEngine.UI.Text _doseCurrentPos;
		[SerializeField] private TMP_InputField _doseOffsetX;
		[SerializeField] private TMP_InputField _doseOffsetY;
		[SerializeField] private TMP_InputField _doseOffsetZ;
		[SerializeField] private TMP_InputField _dosePosX;
		[SerializeField] private TMP_InputField _dosePosY;
		[SerializeField] private TMP_InputField _dosePosZ;
		[SerializeField] private GameObject _doseFrame;
		[SerializeField] private UnityEngine.UI.Button _doseOKBtn;
		[SerializeField] private UnityEngine.UI.Button _doseCancelBtn;
		[SerializeField] private Transform _dosePinsParent;
		[SerializeField] private UnityEngine.UI.Button _doseDeleteBtn;

		[SerializeField] private UnityEngine.UI.Button _doseAddPolygonBtn;

		[SerializeField] private GameObject _polygonParent;
		[SerializeField] private GameObject _vertexPointUI;

		// forOthersパネル
		[Header("forOthers")]
		[SerializeField] private GameObject _othersInactivePanel;
		[SerializeField] private Transform _othersSceneParent;
		[SerializeField] private UnityEngine.UI.Button _othersPinPanelOnOffBtn;
		[SerializeField] private GameObject _OperationExpCanvas;
		[SerializeField] private GameObject _othersPinEditPanel;
		[SerializeField] private PinTabController _pinTabController;
		[SerializeField] private GameObject _tmpProbeImage;
		[SerializeField] private GameObject _tmpProbeForPolygon;
		[SerializeField] private GameObject _probeForPolygon;
		[SerializeField] private Slider _allForScale;
		[SerializeField] private GameObject _clippingBox;
		[SerializeField] private CreateSceneBtn _captureDialog;
		
		/// <summary>
		/// Its value multiplies into every pin's scale, both when rows are loaded and when new pins
		/// are added.
		/// </summary>
		public Slider allForscale => _allForScale;

		/// <summary>
		/// Set by the memo and dose pick handlers and read when OK inserts the new pin. Both OK
		/// handlers set it back to null, so a later add needs a fresh pick.
		/// </summary>
		private PickInfo _latestPickInfo;
		/// <summary>
		/// True from the edit button until OK, Cancel or Delete. The offset fields and OK use it to
		/// choose between updating a stored row and doing nothing.
		/// </summary>
		private bool _inEditMode = false;
		/// <summary>
		/// True from an add button until OK or Cancel. While it is set, offset edits only stay in
		/// the fields and dose-pin clicks do not refill the panel.
		/// </summary>
		private bool _inAddMode = false;

		// 線量パネルのRectTransform
		private RectTransform doseNameInputFieldRect;
		private RectTransform doseExpandBtnRect;
		private RectTransform doseAverageInputFieldRect;
		private RectTransform doseMaxInputFieldRect;
		private RectTransform doseMinInputFieldRect;
		private RectTransform dosePrefixDropdownRect;
		private RectTransform doseUnitDropdownRect;
		private RectTransform doseUnit2DropdownRect;
		/// <summary>
		/// This value is an anchoredPosition.x, not a width like the other defaults below.
		/// </summary>
		private float doseExpandBtnDefaultRect;
		private float doseAverageInputFieldDefaultRectX;
		private float doseMaxInputFieldDefaultRectX;
		private float doseMinInputFieldDefaultRectX;
		private float dosePrefixDropdownDefaultRectX;
		private float doseUnitDropdownDefaultRectX;
		private float doseUnit2DropdownDefaultRectX;
		private float doseNameInputFieldDefaultRectX;
		private RectTransform panelBackGroundRect;
		private float panelDefaultRectX;

		/// <summary>
		/// Width used for the dose value fields when the panel is expanded. With 870 the expand
		/// button moves to x = 800 and each of the three dropdowns becomes 290 wide.
		/// </summary>
		public float parentRectXExp = 870f;

		/// <summary>
		/// 編集対象のピン
		/// </summary>
		private PinOfMemo _targetPin;
		/// <summary>
		/// The dose pin being shown or edited. ActivateDosePicker also sets it to a hidden, unsaved
		/// pin during an add.
		/// </summary>
		private PinOfDose _targetDosePin;
		private bool _memoPinsShown = true;
		private bool _dosePinsShown = true;

		/// <summary>
		/// Set from outside this class. RestoreCaptureStatus reads a Toggle from ClippingCheckBox
		/// and a Slider from SliderX and SliderY, so all three must be assigned before a capture is
		/// restored.
		/// </summary>
		public GameObject ClippingCheckBox { get; set; }
		public GameObject SliderX { get; set; }
		
		public GameObject SliderY { get; set; }

		/// <summary>
		/// 色情報
		/// 0: 白, 1: 青, 2: 赤, 3: 緑, 4: 紫, 5: 橙, 6: 青, 7: 黄
		/// </summary>
		private int _colorType = 0;
		/// <summary>
		/// Reset to 3 by the dose add button and by ResetDosePanelField, and overwritten with the
		/// stored colour when a dose row is shown.
		/// </summary>
		private int _doseColorType = 3;

		/// <summary>
		/// Marker created at the dose pick point. It is removed when the add is confirmed or
		/// cancelled.
		/// </summary>
		private debrisEye.Probe3D _tempProbe;

		private SetSceneFactory _captureEditUIFactory;
		private PinFactory<PinOfMemo> _pinOfMemoFactory;
		private DosePinFactory _pinOfDoseFactory;
		private MonoBehaviourFactory<MemoComponent> _memoComponentFactory;
		private PsPlayController _psPlayController;
		private Probe3DFactory _probe3DFactory;

		/// <summary>
		/// One flag shared by the memo and dose expand buttons, so expanding one panel and then
		/// pressing the other panel's button collapses that other panel.
		/// </summary>
		public bool ExpandBtnFlg { get; set; }

		/// <summary>
		/// Returns null rather than throwing when the id is unknown.
		/// </summary>
		public Pin GetPinById(string pinId) => _pinIdTable.ContainsKey(pinId) ? _pinIdTable[pinId] : null;

		public PinOfDose GetDosePinById(string doseId) =>
			_doseIdTable.ContainsKey(doseId) ? _doseIdTable[doseId] : null;

		public bool InEditMode => _inEditMode;
		public bool InAddMode => _inAddMode;
		
		// 0: ピン表示, 1: 非表示, 2: テキストのみ非表示
		public int MemopinDisplayState { get; private set; } = 0;
		// 0: ピン表示, 1: 非表示, 2: テキストのみ非表示
		public int DosepinDisplayState { get; private set; } = 0;
		
		/// <summary>
		/// Writes straight into the dose name field; nothing reaches the database until OK.
		/// </summary>
		private void SetDoseName(string name) => _doseNameInputField.text = name;
		
		/// <summary>
		/// Communication debriseyeMenu with JALSADEX panel
		/// </summary>
		public PDosePanelSetter pDosePanelSetter { set; get; }
		public PPinPanelSetter pPinPanelSetter { set; get; }
		public PPanelSetter pPanelSetter { set; get; }

		public GameObject GetMemoEditor() => _memoEditor;
		public GameObject GetMemoEditorBackGround() => _memoEditorBackGround;


		/// <summary>
		/// VContainer calls this to hand over the factories and the play controller. Start and
		/// every listener use them, so injection has to happen before Start.
		/// </summary>
		[Inject]
		public void Construct(SetSceneFactory setSceneFactory, PsPlayController psPlayController,
			PinFactory<PinOfMemo> pinOfMemoFactory, DosePinFactory pinOfDoseFactory, 
			Probe3DFactory probe3DFactory, MonoBehaviourFactory<MemoComponent> memoComponentFactory)
		{
			_captureEditUIFactory = setSceneFactory;
			_psPlayController = psPlayController;
			_pinOfMemoFactory = pinOfMemoFactory;
			_pinOfDoseFactory = pinOfDoseFactory;
			_probe3DFactory = probe3DFactory;
			_memoComponentFactory = memoComponentFactory;
		}

		/// <summary>
		/// Wraps the panel fields into setter objects. ResetPanelOfMemo, which runs while listeners
		/// are registered, calls pPanelSetter, so this has to run first.
		/// </summary>
		private void BuildPanelSetter()
		{
			pDosePanelSetter = new PDosePanelSetter(_doseNameInputField, _doseAverageInputField, _doseMaxInputField,
				_doseMinInputField,
				_dosePrefixDropdown, _doseUnitDropdown, _doseUnit2Dropdown, _doseOffsetX, _doseOffsetY, _doseOffsetZ,
				_dosePosX, _dosePosY, _dosePosZ, _doseAddPolygonBtn.GetComponent<IconChanger>(), _dosePinSwitchDisplayBtn, _doseDeleteBtn);
			pPinPanelSetter = new PPinPanelSetter(_memoNameInputField, _memoOffsetX, _memoOffsetY, _memoOffsetZ,
				_memoPosX, _memoPosY, _memoPosZ, _memoPinSwitchDisplayBtn, _memoDeleteBtn,
				_memoExpandBtn.gameObject.GetComponent<RectTransform>(), _memoScrollView.GetComponent<RectTransform>(),
				_memoNameInputField.gameObject.GetComponent<RectTransform>(),
				_othersPinEditPanel.GetComponent<RectTransform>(), _memosParent, _memoSlider, _scaleValue, _goPanelBackGround.GetComponent<RectTransform>());
			pPanelSetter = new PPanelSetter(pDosePanelSetter, pPinPanelSetter);
		}

		/// <summary>
		/// The order matters: the panel setters come before any reset, pins are loaded before
		/// highlighting or searching, and SetRectTransform (inside InitOthersItem) records the
		/// default widths before any listener can call ScaleDoseField.
		/// </summary>
		private void Start()
		{
			/// Init Objects
			BuildPanelSetter();

			/// Set Data From WebDB 
			SetDataFromDB();
			// Records the default RectTransform sizes and switches the tagged panel controls to
			// non-interactable before the listeners go live.
			InitOthersItem();
			/// Add Listener
			AddListenerToPanelUI();

			/// Panel Offset of DoseTab Value
			AddListenerToOnEndEditOfDoseValue();
		}

		/// <summary>
		/// Registers every panel listener once. Listeners are added and never removed, so calling
		/// this again would attach each handler twice.
		/// </summary>
		public void AddListenerToPanelUI()
		{
			AddListenerToMemoPanelUI();
			AddListenerToDosePanelUI();
			AddListenerToDebrisWikiBtn();
			AddListenerToPinPanelOnOffBtn();
		}

		//以下ビヘイビア内での操作-----------------------------------------------------------------------
		private void SetDataFromDB()
		{
			// _frame is the memo frame that the memo colour buttons move; the dose colour buttons
			// move _doseFrame.
			_frame = _memoFrame;
			// Memo pins load first, then dose pins together with their polygons.
			ReadPinDataFromDB();
			ReadDoseDataFromDB();
		}

		/// <summary>
		/// Runs before the listeners are added, so the dose panel's default widths are known before
		/// any expand or reset call.
		/// </summary>
		private void InitOthersItem()
		{
			_memoDeleteBtn.interactable = false;
			SetRectTransform();
			SwitchInteractable(false);
			_pinTabController.InitPinTabPanel();
		}

		/// <summary>
		/// Registering the dose add listener also switches picking off once, at registration time.
		/// </summary>
		private void AddListenerToDosePanelUI()
		{
			AddListenerToDosePinSwitchBtn();
			AddListenerToDoseColorBtns();
			AddListenerToDoseAddPinBtn();
			AddListenerToOffsetOnEditOf(PinGroup.dose);
			AddListenerToDoseOKBtn();
			AddListenerToEditPinBtn(_doseEditPinBtn, _doseAddPinBtn, PinGroup.dose);
			AddListenerToDoseDeleteBtn();
			AddListenerToDoseExpandBtn();
			AddListenerToDoseCancelBtn();
			AddListenerToDoseAddPolygonBtn(_doseAddPolygonBtn.gameObject.GetComponent<UnityEngine.UI.Image>(), _doseAddPolygonBtn.transform.GetComponentInChildren<UnityEngine.UI.Text>());         
		}

		/// <summary>
		/// Ends with ResetPanelOfMemo so the memo fields and edit-button state start cleared.
		/// </summary>
		private void AddListenerToMemoPanelUI()
		{
			AddListenerToMemoPinSwitchBtn();
			AddListenerToMemoColorBtns();
			AddListenerToMemoAddPinBtn();
			AddListenerToAddMemoBtn();
			// offsetの設定
			AddListenerToOffsetOnEditOf(PinGroup.memo);
			AddListenerToMemoExpandBtn();
			AddListenerToMemoOKBtn();
			AddListenerToEditPinBtn(_memoEditPinBtn, _memoAddPinBtn, PinGroup.memo);
			AddListenerToMemoDeleteBtn();
			AddListenerToMemoCancelBtn();
			// Calls pPanelSetter, so BuildPanelSetter must already have run.
			ResetPanelOfMemo();
		}
		
		/// <summary>
		/// Clears the shared expand flag and collapses the dose field to its recorded defaults, so
		/// SetRectTransform must have run before this is called.
		/// </summary>
		public void ResetPanelOfDose()
		{
			ExpandBtnFlg = false;
			pPanelSetter.ResetDosePanel();
			ResetDoseEditPinBtn();
			ScaleDoseField(false);
		}

		public void ResetPanelOfMemo()
		{
			ExpandBtnFlg = false;
			pPanelSetter.ResetMemoPanel();
			ResetMemoEditPinBtn();
		}

		/// <summary>
		/// Covers both tables, so at most one pin of either kind stays highlighted once the SetEdit
		/// methods re-highlight their target.
		/// </summary>
		private void SetHighlightForAllPins(bool flg)
		{
			foreach (var pin in _pinIdTable)
				pin.Value.Highlight(flg);
			foreach (var pin in _doseIdTable)
				pin.Value.Highlight(flg);
		}

		/// <summary>
		/// Clears the selection flag on every pin so that the caller can mark just one pin as
		/// selected.
		/// </summary>
		private void UnselectAllPins()
		{
			foreach (var pin in _pinIdTable)
				pin.Value.IsSelected = false;
			foreach (var pin in _doseIdTable)
				pin.Value.IsSelected = false;
		}

		// サムネイルの画像が更新されない可能性のある時に呼び出す
		private void RebuildUI()
		{
			// Forces a layout pass over every child of both panels after rows or thumbnails have
			// been swapped in.
			foreach (var child in BaseScript.GetAllChildrenOf(_memoPanel))
				BaseScript.UpdateLayOut(child.transform);

			foreach (var child in BaseScript.GetAllChildrenOf(_dosePanel))
				BaseScript.UpdateLayOut(child.transform);
		}

		/// <summary>
		/// Removes every other highlight first, then highlights this pin. SetAsLastSibling moves it
		/// to the end of its parent's children, and Unity UI draws later siblings on top.
		/// </summary>
		private void SetEditPin(PinOfMemo memoPin)
		{
			SetHighlightForAllPins(false);
			_targetPin = memoPin;
			_targetPin.Highlight(true);
			_targetPin.transform.SetAsLastSibling();

			// MEMO TABにMEMOの内容を表示
			_psPlayController.SelectMemoInMemoTab(_targetPin.GetId());
		}

		private void SetEditDose(PinOfDose dosePin)
		{
			SetHighlightForAllPins(false);
			_targetDosePin = dosePin;
			_targetDosePin.Highlight(true);
			_targetDosePin.transform.SetAsLastSibling();

			// DOSE TABにDOSEの内容を表示
			_psPlayController.SelectDoseInDoseTab(_targetDosePin.GetId());
		}

		/// <summary>
		/// ID-OFFSET-NAMEをセットする
		/// </summary>
		/// <param name="pin"></param>
		public void SetMemoPinValueToPanelUI(PinOfMemo pin)
		{
			// IsSelected is read here as a toggle: an unselected pin clears the panel, and a
			// selected one fills it with that pin's values.
			if (!pin.IsSelected)
			{
				PanelfieldReset();
				UnselectAllPins();
			}
			else
			{
				pPinPanelSetter.SetPinOffsetUI(pin.Offset);
				pPinPanelSetter.SetPinPosUI(pin.Position);

				pPinPanelSetter.SetName(pin.Name);
				SetEditPin(pin);
				pPinPanelSetter.SetMemoPinScaleFunction(_targetPin.gameObject);
				pPinPanelSetter.SetMemoPinScale(pin.PinScale);
				RefreshMemoList(pin.GetId());
				// Clears every flag, then sets it back on this pin only, leaving exactly one
				// selected pin across both tables.
				UnselectAllPins();
				pin.IsSelected = true;
			}
			RebuildUI();
		}


		public void SetDosePinValueToPanelUI(PinOfDose pin)
		{
			// While a dose add is running, clicks on existing dose pins must not replace the
			// half-built pin held in _targetDosePin.
			if (_inAddMode)
				return;

			if (!pin.IsSelected)
			{
				ResetDosePanelField();
				UnselectAllPins();
			}
			else
			{
				pDosePanelSetter.SetDoseOffsetUI(pin.Offset);
				pDosePanelSetter.SetDosePosUI(pin.Position);
				SetDoseName(pin.Name);
				SetEditDose(pin);
				SetDosePinScaleFunction(pin);
				SetDosePinScale(pin.PinScale);
				// Loads the stored values, polygon and colour for this dose id into the panel.
				RequireDoseField(pin.GetId());
				// Clears every flag, then marks only this pin as selected.
				UnselectAllPins();
				pin.IsSelected = true;
			}
			RebuildUI();
		}

		/// <summary>
		/// Set Memo Panel's Scale
		/// Called From GoPanel
		/// </summary>
		/// <param name="pinScale"></param>
		public void SetMemoPinScale(float pinScale)
		{
			// The text shows three decimals, so a scale of 1.23456 reads "1.235" while the slider
			// keeps the full value.
			_memoSlider.value = pinScale;
			_scaleValue.text = pinScale.ToString("F3");
		}

		/// <summary>
		/// Set Dose Panel's Scale
		/// Called From GoPanel
		/// </summary>
		/// <param name="pinScale"></param>
		public void SetDosePinScale(float pinScale)
		{
			_doseSlider.value = pinScale;
			_dosescaleValue.text = pinScale.ToString("F3");
		}

		/// <summary>
		/// Read Captures.
		/// </summary>
		public void SetSceneDataFromDB()
		{
			// Adds one scene-capture entry under _othersSceneParent for each stored capture row,
			// copying the row's display states, clipping, slider values and camera pose.
			foreach (var elem in _dbAccessMgr.SelectCapture())
			{
				var component = _captureEditUIFactory.Create(_othersSceneParent);
				component.InitSetScene(this, _captureDialog);
				component.SetCaptureId(elem.capture_id);
				component.SetMemoPinDisplayNum(elem.memo_display_num);
				component.SetDosePinDisplayNum(elem.dose_display_num);
				component.SetClippingBool(elem.clipping);
				component.SetAxisX(elem.x_axis);
				component.SetAxisY(elem.y_axis);
				component.SetPos(elem.px, elem.py, elem.pz);
				component.SetRot(elem.rx, elem.ry, elem.rz);
				component.SetSceneWith(elem.capture_name);
				component.SetSceneId(elem.capture_id);
			}
		}

		public void RestoreCaptureStatus(string captureId)
		{
			// Restores only when exactly one row matches the id. No match, or more than one,
			// leaves the scene as it is.
			List<CaptureTableAccessor> capture = _dbAccessMgr.SelectCapture(captureId);
			if (capture.Count == 1)
			{
				CaptureTableAccessor c = capture[0];

				// The switch methods also swap the display-button sprites, so the stored states
				// must be 0 to 2.
				SwitchMemoPinDisplay(c.memo_display_num);
				SwitchDosePinDisplay(c.dose_display_num);
				// Clipping is stored as an integer, and only 1 turns the toggle on.
				ClippingCheckBox.GetComponent<UnityEngine.UI.Toggle>().isOn = c.clipping == 1;
				SliderX.GetComponentInChildren<UnityEngine.UI.Slider>(true).value = c.x_axis;
				SliderY.GetComponentInChildren<UnityEngine.UI.Slider>(true).value = c.y_axis;
				// The camera pose is set directly from the stored position and Euler angles.
				Camera.main.transform.position = new Vector3(c.px, c.py, c.pz);
				Camera.main.transform.eulerAngles = new Vector3(c.rx, c.ry, c.rz);
				// Both model lists are stored as JSON strings and converted before being passed
				// on.
				_psPlayController.UpdateModelStatus(JsonToModels.Convert(c.hide_models).models, JsonToModels.Convert(c.unclipped_models).models);
			}
		}
		//-------------------------------------------------------------------------------------

		//以下データベース操作---------------------------------------------------------
		/// <summary>
		/// Read Pins. Called From SetDataFromDB
		/// </summary>
		private void ReadPinDataFromDB()
		{
			// Each pin is created at the origin and then placed by ApplyPinData using the row and
			// the global scale. A duplicate pin_id makes Dictionary.Add throw.
			foreach (PinTableAccessor elem in _dbAccessMgr.SelectPin())
			{
				PinOfMemo memoPinComponent =
					_pinOfMemoFactory.Create(Vector3.zero, Quaternion.identity, this._memoPinsParent);

				memoPinComponent.ApplyPinData(elem, _allForScale.value);
				_pinIdTable.Add(elem.pin_id, memoPinComponent);
				// Visibility is stored as an integer, and any nonzero value means visible.
				memoPinComponent.SetVisible(elem.visible != 0);
			}
		}

		/// <summary>
		/// Read Doses. Called From SetDataFromDB
		/// </summary>
		private void ReadDoseDataFromDB()
		{
			foreach (DoseTableAccessor elem in _dbAccessMgr.SelectDose())
			{
				// Nonzero means visible; this one flag drives both the pin and its polygon.
				bool visibility = elem.visible != 0;
				PinOfDose dosePin =
					_pinOfDoseFactory.Create(Vector3.zero, Quaternion.identity, this._dosePinsParent,
						_polygonParent.transform);

				dosePin.SetVisible(visibility);
				dosePin.ConveyPinInfoTo(elem, _allForScale.value);
				dosePin.name = elem.name;
				// The dose table is keyed by dose_id, so a repeated id throws here.
				_doseIdTable.Add(elem.dose_id, dosePin);

				var dosePolygons = _dbAccessMgr.SelectPolygon(elem.dose_id);
				// Only the first polygon row is used, and a row with a null polygon_id counts as
				// no polygon.
				if (dosePolygons.Count > 0 && dosePolygons[0].polygon_id != null)
				{
					PolygonTableAccessor polygon = dosePolygons[0];
					List<Vector3> vertices = JsonToVertices.Convert(polygon.vertex).vertex;

					// Vertices are stored in world coordinates, as they were plotted.
					dosePin.PolygonController.VertexController.InitPlotVertexForPolygon(vertices);
					// Runs only after the vertices are plotted, so the outline follows the row's
					// visible flag.
					SetDosePinPolygonVisibility(elem.dose_id, visibility);
				}
			}
		}
		//--------------------------------------------------------------------------------------

		/// <summary>
		/// Set Object's Transform
		/// </summary>
		private void SetRectTransform()
		{
			// Caches the dose-panel RectTransforms so ScaleDoseField does not look them up on
			// every click.
			doseExpandBtnRect = _doseExpandBtn.gameObject.GetComponent<RectTransform>();
			doseNameInputFieldRect = _doseNameInputField.gameObject.GetComponent<RectTransform>();
			doseAverageInputFieldRect = _doseAverageInputField.gameObject.GetComponent<RectTransform>();
			doseMaxInputFieldRect = _doseMaxInputField.gameObject.GetComponent<RectTransform>();
			doseMinInputFieldRect = _doseMinInputField.gameObject.GetComponent<RectTransform>();
			dosePrefixDropdownRect = _dosePrefixDropdown.gameObject.GetComponent<RectTransform>();
			doseUnitDropdownRect = _doseUnitDropdown.gameObject.GetComponent<RectTransform>();
			doseUnit2DropdownRect = _doseUnit2Dropdown.gameObject.GetComponent<RectTransform>();
			
			// 以下デフォルトサイズ
			doseExpandBtnDefaultRect = doseExpandBtnRect.anchoredPosition.x;
			doseAverageInputFieldDefaultRectX = doseAverageInputFieldRect.sizeDelta.x;
			doseMaxInputFieldDefaultRectX = doseMaxInputFieldRect.sizeDelta.x;
			doseMinInputFieldDefaultRectX = doseMinInputFieldRect.sizeDelta.x;
			dosePrefixDropdownDefaultRectX = dosePrefixDropdownRect.sizeDelta.x;
			doseUnitDropdownDefaultRectX = doseUnitDropdownRect.sizeDelta.x;
			doseUnit2DropdownDefaultRectX = doseUnit2DropdownRect.sizeDelta.x;
			doseNameInputFieldDefaultRectX = doseNameInputFieldRect.sizeDelta.x;
			
			
			// The same panel RectTransform is also passed to PPinPanelSetter in BuildPanelSetter.
			panelBackGroundRect = _othersPinEditPanel.GetComponent<RectTransform>();
			panelDefaultRectX = panelBackGroundRect.sizeDelta.x;
		}

		/// <summary>
		/// ボタンの状態によって色を変える
		/// </summary>
		/// <param name="colorname"></param>
		private Color GetBtnColor(string colorname)
		{
			// "add" and "edit" give the tints for the add and edit buttons, and any other name
			// gives the third value.
			switch (colorname)
			{
				case "add":
					return BaseScript.GetColorFrom("#FF8888");
				case "edit":
					return BaseScript.GetColorFrom("#70C4E5");
				default:
					return BaseScript.GetColorFrom("#FFFFFF");
			}
		}

		/// <summary>
		/// Set Color Btn On Memo Panel Color by Hex
		/// </summary>
		public void AddListenerToMemoColorBtns()
		{
			// Each index goes through AddListenerToMemoBtn rather than being captured in the
			// lambda here, because a C# for-loop variable is shared, so every handler would see
			// the final value of i.
			for (int i = 0; i < _memoColorBtn.Length; i++)
				AddListenerToMemoBtn(i);
		}

		private void SwitchPolygonBool(bool enabled)
		{
			// With no polygon objects under the parent there is nothing to switch.
			if (_polygonParent.transform.childCount == 0) return;

			// Switches every outline renderer under the parent, whatever the current dose display
			// state is.
			var glLineRenderers = _polygonParent.GetComponentsInChildren<GLLineRenderer>();
			foreach (var lineRenderer in glLineRenderers)
			{
				lineRenderer.SetEnabled(enabled);
			}
		}

		private void AddListenerToMemoBtn(int index)
		{
			// index is a parameter of this method, so each button's handler keeps its own value.
			_memoColorBtn[index].onClick.AddListener(() =>
			{
				_colorType = index;
				if (!_frame.activeSelf)
					_frame.SetActive(true);
				_frame.transform.position = _memoColorBtn[_colorType].gameObject.transform.position;

				// With no target pin, only the frame moves and _colorType is remembered for
				// AddToMemoDB.
				if (_targetPin == null)
					return;
				_targetPin.SetColorType(_colorType);
			});
		}

		private void AddListenerToDoseBtn(int index)
		{
			// Same pattern as the memo buttons: each handler keeps its own index.
			_doseColorBtn[index].onClick.AddListener(() =>
			{
				_doseColorType = index;
				if (!_doseFrame.activeSelf)
					_doseFrame.SetActive(true);
				_doseFrame.transform.position = _doseColorBtn[index].gameObject.transform.position;
				// With no target dose pin, the choice is kept in _doseColorType for AddToDoseDB or
				// EditToDoseDB.
				if (_targetDosePin == null)
					return;
				_targetDosePin.SetColorType(_doseColorType);
			});
		}

		/// <summary>
		/// Set Color Btn On Dose Panel Color by Hex
		/// </summary>
		public void AddListenerToDoseColorBtns()
		{
			for (int i = 0; i < _doseColorBtn.Length; i++)
				AddListenerToDoseBtn(i);
		}

		/// <summary>
		/// メモ追加モードに遷移する
		/// </summary>
		public void SetAddModeUIToMemoPanel()
		{
			// Tints the add button, clears the memo fields, locks the menu and hides all pins
			// before a pick.
			_memoAddPinBtn.image.color = GetBtnColor("add");
			PanelfieldReset();
			SetMemoPanelInteractable();
			SetAddModeToMemoPins();
		}

		/// <summary>
		/// 線量追加モードに遷移する
		/// </summary>
		public void SetAddModeUIToDosePanel()
		{
			_doseAddPinBtn.image.color = GetBtnColor("add");
			ResetDosePanelField();
			// Clears any polygon left on the add-polygon button's controller before a new dose is
			// placed.
			_doseAddPolygonBtn.GetComponent<PolygonController>().ResetPolygon();
			SetDosePanelInteractable();
			SetAddModeToDosePins();
		}

		public void SetAddModeToDosePins()
		{
			// Hides every pin and outline, then drops all dose highlights.
			HidePins();
			foreach (var pin in _doseIdTable)
				pin.Value.Highlight(false);
		}

		public void SetAddModeToMemoPins()
		{
			HidePins();
			foreach (var pin in _pinIdTable)
				pin.Value.Highlight(false);
		}


		/// <summary>
		/// Disable Interactable of Buttons on DosePanel
		/// </summary>
		public void SetDosePanelInteractable()
		{
			// SwitchInteractable(true) first enables every tagged control, and the buttons below
			// are disabled afterwards so they stay off until a pick turns OK and the polygon
			// button back on.
			SetMenuIntractible(false);
			SwitchInteractable(true);
			_doseDeleteBtn.interactable = false;
			_doseEditPinBtn.interactable = false;
			_doseAddPinBtn.interactable = false;
			_doseOKBtn.interactable = false;
			_doseAddPolygonBtn.interactable = false;
		}

		/// <summary>
		/// Disable Interactable of Buttons on MemoPanel
		/// </summary>
		public void SetMemoPanelInteractable()
		{
			// Same order as the dose version: enable the tagged controls first, then disable the
			// buttons that must wait for the pick.
			SetMenuIntractible(false);
			SwitchInteractable(true);
			_memoDeleteBtn.interactable = false;
			_memoEditPinBtn.interactable = false;
			_memoAddPinBtn.interactable = false;
			_memoOKBtn.interactable = false;
		}

		/// <summary>
		/// ピン表示非表示操作
		/// </summary>
		public void HidePins()
		{
			// Hides both pin groups and their outlines; OK and Cancel bring them back through the
			// stored display states.
			SetAllMemoPinsVisibility(false);
			SetAllDosePinsVisibility(false);
			SwitchPolygonBool(false);
		}

		/// <summary>
		/// Only enables picking. The polygon controller, not this class, handles the picks made
		/// while drawing.
		/// </summary>
		private void ActivatePolygonPicker()
		{
			_picker.SetPickable(true);
		}
		
		private void ActivateMemoPicker()
		{
			_picker.SetPickable(true);
			// The handler turns picking off after the first pick. It is cleared with
			// OnPickEnd(null) at the end of AddToMemoDB and when Cancel is pressed outside edit
			// mode.
			_picker.OnPickEnd((pickInfo) =>
			{
				_memoOKBtn.interactable = true;
				_latestPickInfo = pickInfo;
				_picker.SetPickable(false);
			});
		}

		// 以下相互ではないが一方的に操作しているのでここに記す-------------------------------------

		/// <summary>
		/// 各リスナーが優位性を持っているため処理の順序を決めるために，
		/// リスナー署名で継承させていない
		/// 情報の受け渡しは変数を用いる
		/// </summary>
		private void AddListenerToMemoAddPinBtn()
		{
			// SetAddModeUIToMemoPanel runs first to reset fields and hide pins; the add flag,
			// target and colour are then reset before picking is enabled.
			_memoAddPinBtn.onClick.AddListener(() =>
			{
				SetAddModeUIToMemoPanel();
				_inAddMode = true;
				_dosePinSwitchDisplayBtn.interactable = false;
				_memoPinSwitchDisplayBtn.interactable = false;
				_targetPin = null;
				_colorType = 0;
				_picker.ShowProbe(true);
				ActivateMemoPicker();
			});
		}

		/// <summary>
		/// 新規ピン追加
		/// </summary>
		// Update Pickinfo
		private void AddListenerToDoseAddPinBtn()
		{
			// This runs once while listeners are registered, not on every click.
			_picker.SetPickable(false);
			_doseAddPinBtn.onClick.AddListener(() =>
			{
				// Clears the dose fields and any old polygon before the new pick.
				SetAddModeUIToDosePanel();
				_inAddMode = true;
				_dosePinSwitchDisplayBtn.interactable = false;
				_memoPinSwitchDisplayBtn.interactable = false;
				_targetDosePin = null;
				_doseColorType = 3;
				ActivateDosePicker();
			});
		}

		/// <summary>
		/// After one pick the handler enables OK and the polygon button, drops a yellow probe at
		/// the pick point and builds a hidden dose pin. For example, a pick at (1,0,2) with offset
		/// (0,1,0) creates the pin at (1,1,2) with Position (1,0,2).
		/// </summary>
		private void ActivateDosePicker()
		{
			_picker.ShowProbe(true);
			_picker.SetPickable(true);
			_picker.OnPickEndOneshot((pickInfo) =>
			{
				_doseAddPolygonBtn.interactable = true;
				_doseOKBtn.interactable = true;
				_latestPickInfo = pickInfo;
				_tempProbe = _probe3DFactory.Create(_picker.transform.parent);
				_tempProbe.SetPosition(pickInfo.Pos);
				_tempProbe.SetColor(Color.yellow);

				var dose = _pinOfDoseFactory.Create(_tempProbe.GetPosition() + pDosePanelSetter.doseOffsetVector3,
					Quaternion.identity, this._dosePinsParent.transform, _polygonParent.transform);
				dose.Position = _tempProbe.GetPosition();
				// The pin stays hidden until OK reapplies the display state.
				dose.Hide();
				// Provisional id; AddToDoseDB replaces it with a new UUID before the row is
				// inserted.
				dose.SetId(Util.GetUUID());
				// Points the scale slider at the new pin so slider moves resize it before OK.
				SetDosePinScaleFunction(dose);
				SetEditDose(dose);
			});
		}

		/// <summary>
		/// Applies the given state and matching sprite. Values outside 0 to 2 match no case, and
		/// the sprite lookup then fails unless BtnImage is longer.
		/// </summary>
		private void SwitchMemoPinDisplay(int state)
		{
			MemopinDisplayState = state;
			switch (MemopinDisplayState)
			{
				// ピン表示
				case 0:
					SetAllMemoPinsVisibility(true);
					SetAllMemoPinsTextVisibility(true);
					break;
				// 非表示
				case 1:
					SetAllMemoPinsVisibility(false);
					// State 1 hides whole pins and leaves their text setting as it was.
					break;
				// テキストのみ非表示
				case 2:
					SetAllMemoPinsVisibility(true);
					SetAllMemoPinsTextVisibility(false);
					break;
			}

			_memoPinSwitchDisplayBtn.GetComponent<Image>().sprite = BtnImage[MemopinDisplayState];
		}
		/// <summary>
		/// ワールド空間に配置されたピンの表示状態(表示，非表示を切り替える)
		/// </summary>
		private void SwitchMemoPinDisplay()
		{
			// ピン表示-> ピン非表示 -> テキスト以外非表示
			MemopinDisplayState++;
			// Cycles the state: 0 → 1 → 2 → 0.
			if (MemopinDisplayState > 2)
			{
				MemopinDisplayState = 0;
			}
			SwitchMemoPinDisplay(MemopinDisplayState);
		}
		
		/// <summary>
		/// 線量非表示UIを更新する
		/// </summary>
		private void SwitchDosePinDisplay(int state)
		{
			
			// Unlike SetDosePinDisplay, this also sets the polygon visibility for each state.
			DosepinDisplayState = state;
			switch (DosepinDisplayState)
			{
				// ピン表示
				case 0:
					SetAllDosePinsVisibility(true);
					SetAllDosePinsTextVisibility(true);
					SetDosePolygonsVisibility(true);
					break;
				// 非表示
				case 1:
					SetDosePolygonsVisibility(false);
					SetAllDosePinsVisibility(false);
					break;
				// テキストのみ非表示
				case 2:
					SetDosePolygonsVisibility(true);
					SetAllDosePinsVisibility(true);
					SetAllDosePinsTextVisibility(false);
					break;
			}

			_dosePinSwitchDisplayBtn.GetComponent<Image>().sprite = DoseBtnImage[DosepinDisplayState];
		}
		/// <summary>
		/// ワールド空間に配置されたピンの表示状態(表示，非表示を切り替える)
		/// </summary>
		private void SwitchDosePinDisplay()
		{
			// ピン表示-> ピン非表示 -> テキスト以外非表示
			DosepinDisplayState++;
			// Cycles the state: 0 → 1 → 2 → 0.
			if (DosepinDisplayState > 2)
			{
				DosepinDisplayState = 0;
			}
			SwitchDosePinDisplay(DosepinDisplayState);

		}
		/// 
		/// ボタンのリスナー登録関数群
		/// 
		private void AddListenerToMemoPinSwitchBtn()
		{
			_memoPinSwitchDisplayBtn.onClick.AddListener(() => { SwitchMemoPinDisplay(); });
		}

		private void AddListenerToDosePinSwitchBtn()
		{
			_dosePinSwitchDisplayBtn.onClick.AddListener(() => { SwitchDosePinDisplay(); });
		}

		/// <summary>
		/// Walks the table, so only doses loaded or confirmed with OK are affected.
		/// </summary>
		private void SetDosePolygonsVisibility(bool v)
		{
			
			foreach (var pin in _doseIdTable)
				pin.Value.PolygonController.VertexController.Visibility(v);
		}

		private void AddListenerToDebrisWikiBtn()
		{
			_commonDebrisWikiBtn.onClick.AddListener(() =>
			{
				Application.OpenURL(Constant.WikiURL);
			});
		}

		private void AddListenerToPinPanelOnOffBtn()
		{
			_othersPinPanelOnOffBtn.onClick.AddListener(() =>
			{
				// Each object flips on its own, so they switch in step only if both started in the
				// same state.
				_othersPinEditPanel.SetActive(!_othersPinEditPanel.activeSelf);
				_pinTabController.gameObject.SetActive(!_pinTabController.gameObject.activeSelf);
			});
		}


		private void AddListenerToAddMemoBtn()
		{
			_memoAddMemoBtn.onClick.AddListener(() =>
			{
				// addFlg marks the memo as new, so EditToPinDB inserts it with AddMemo rather than
				// updating it.
				var component = _memoComponentFactory.Create(_memosParent);
				component.addFlg = true;
			});
		}

		private enum Axis
		{
			X,
			Y,
			Z,
		}

		private enum PinGroup
		{
			memo,
			dose
		}

		/// <summary>
		/// Offsetの入力が変更された時におこなう操作のリスナー
		/// </summary>
		private void AddListenerToOffsetOnEditOf(PinGroup pinType)
		{
			// Registers the three end-edit listeners for the chosen group.
			if (pinType == PinGroup.memo)
			{
				AddListenerToMemoOnEndEditOf(_memoOffsetX, Axis.X);
				AddListenerToMemoOnEndEditOf(_memoOffsetY, Axis.Y);
				AddListenerToMemoOnEndEditOf(_memoOffsetZ, Axis.Z);
			}
			else if (pinType == PinGroup.dose)
			{
				AddListenerToDoseOnEndEditOf(_doseOffsetX, Axis.X);
				AddListenerToDoseOnEndEditOf(_doseOffsetY, Axis.Y);
				AddListenerToDoseOnEndEditOf(_doseOffsetZ, Axis.Z);
			}
		}

		private void AddListenerToMemoOnEndEditOf(TMP_InputField offsetaxis, Axis axis)
		{
			offsetaxis.onEndEdit.AddListener(v =>
			{
				// In add mode there is no saved pin yet, so the value stays in the field and is
				// read later through memoOffsetVector3. Text that is not a number makes
				// float.Parse throw.
				if (!_inAddMode)
					SetMemoOffsetOf(axis)?.Invoke(float.Parse(v));
			});
		}

		private void AddListenerToDoseOnEndEditOf(TMP_InputField offsetaxis, Axis axis)
		{
			offsetaxis.onEndEdit.AddListener(v =>
			{
				// Only a dose that is not being added gets the offset at once; SetOffsetToPolygon
				// runs in both modes.
				if (!_inAddMode)
					SetDoseOffsetOf(axis)?.Invoke(float.Parse(v));
				SetOffsetToPolygon();
			});
		}

		private Action<float> SetMemoOffsetOf(Axis axis)
		{
			// Returns the setter of the current target for that axis. Null comes back only for an
			// axis past Z, and the ?.Invoke call skips it.
			if (axis == Axis.X)
				return _targetPin.SetOffsetX;
			else if (axis == Axis.Y)
				return _targetPin.SetOffsetY;
			else if (axis == Axis.Z)
				return _targetPin.SetOffsetZ;
			return null;
		}

		private Action<float> SetDoseOffsetOf(Axis axis)
		{
			if (axis == Axis.X)
				return _targetDosePin.SetOffsetX;
			else if (axis == Axis.Y)
				return _targetDosePin.SetOffsetY;
			else if (axis == Axis.Z)
				return _targetDosePin.SetOffsetZ;
			return null;
		}

		private Vector3 GetVector3MemoOf(Axis axis, string v)
		{
			// Replaces one axis of the panel offset with the typed value. For example, pick
			// (1,2,3), offset (0,0.5,0), axis Y and "2" give (1,4,3).
			var offsetV = pPinPanelSetter.memoOffsetVector3;
			if (axis == Axis.X)
				return _latestPickInfo.Pos + new Vector3(float.Parse(v), offsetV.y, offsetV.z);
			else if (axis == Axis.Y)
				return _latestPickInfo.Pos + new Vector3(offsetV.x, float.Parse(v), offsetV.z);
			else if (axis == Axis.Z)
				return _latestPickInfo.Pos + new Vector3(offsetV.x, offsetV.y, float.Parse(v));
			return _latestPickInfo.Pos;
		}

		private Vector3 GetVector3DoseOf(Axis axis, string v)
		{
			// Same as the memo version but uses the dose panel offset: pick (0,0,0), offset
			// (1,1,1), axis X and "3" give (3,1,1).
			var offsetV = pDosePanelSetter.doseOffsetVector3;
			if (axis == Axis.X)
				return _latestPickInfo.Pos + new Vector3(float.Parse(v), offsetV.y, offsetV.z);
			else if (axis == Axis.Y)
				return _latestPickInfo.Pos + new Vector3(offsetV.x, float.Parse(v), offsetV.z);
			else if (axis == Axis.Z)
				return _latestPickInfo.Pos + new Vector3(offsetV.x, offsetV.y, float.Parse(v));
			return _latestPickInfo.Pos;
		}

		private void SetOffsetToPolygon()
		{
			var v = new Vector3(float.Parse(_doseOffsetX.text), float.Parse(_doseOffsetY.text),
				float.Parse(_doseOffsetZ.text));
		}

		private void AddListenerToDoseAddPolygonBtn(UnityEngine.UI.Image imageOfPolygonBtn,
			UnityEngine.UI.Text textOfPolygonBtn)
		{
			// The button's sprite tells the phase: the add-area or clear icon starts a drawing,
			// and any other icon finishes it.
			_doseAddPolygonBtn.onClick.AddListener(() =>
			{
				var iconController = _doseAddPolygonBtn.GetComponent<IconChanger>();

				if (imageOfPolygonBtn.sprite == iconController.AddAreaIcon ||
				    imageOfPolygonBtn.sprite == iconController.ClearIcon) // ポリゴンのアイコンを押したとき
				{
					// OK and Cancel stay off while the outline is drawn, so drawing has to be
					// finished with this button first.
					_doseOKBtn.interactable = false;
					_doseCancelBtn.interactable = false;

					// Any existing outline is removed before the new one starts.
					_targetDosePin.RemovePolygon();
					_targetDosePin.StartDrawPolygon();

					iconController.SetIconImage(imageOfPolygonBtn);
					// Records whether this is a new dose, which SetPolygonToDB later uses to
					// choose between insert and update.
					_targetDosePin.PolygonController.SetAddMode(_inAddMode);
					ActivatePolygonPicker();
				}
				else // 終了OKアイコンを押したとき
				{
					_targetDosePin.StopDrawPolygon();

					_doseOKBtn.interactable = true;
					_doseCancelBtn.interactable = true;
					if (_inEditMode)
					{
						// In edit mode polygon mode is switched off as soon as drawing stops.
						_targetDosePin.PolygonController.OffPolygonMode();
					}

					// Only an outline the pin accepts as valid moves the pin to its centre.
					if (_targetDosePin.IsCollectPolygon())
					{
						Vector3 center = _targetDosePin.PolygonController.SetTrianglesToCenter();
						_targetDosePin?.SetPosition(center);
					}

					iconController.SetIconImage(imageOfPolygonBtn);
				}
			});
		}
		/// <summary>
		/// 主にドット線量モードに遷移したとき呼ばれる，メニューボタンの無効化するか
		/// </summary>
		/// <param name="intractibleFlg"></param>
		private void SetMenuIntractible(bool intractibleFlg)
		{
			foreach (UnityEngine.UI.Button btn in _menuBtn)
			{
				// All listed menu buttons get the same state.
				btn.interactable = intractibleFlg;
			}
		}

		/// <summary>
		/// Add Listener To ExpandBtn in Memo/DosePanel
		/// <para> Add Action To Scale Field </para>
		/// </summary>
		private void AddListenerToMemoExpandBtn()
		{
			_memoExpandBtn.onClick.AddListener(() =>
			{
				// Flips the shared flag, so the next press on either panel's expand button
				// reverses it.
				ExpandBtnFlg = !ExpandBtnFlg;
				pPinPanelSetter.ScaleMemoField(ExpandBtnFlg);
			});
		}

		// Add Listener To ExpandBtn in Memo/DosePanel
		/// <summary>
		/// Add Action To Scale Field
		/// </summary>
		private void AddListenerToDoseExpandBtn()
		{
			_doseExpandBtn.onClick.AddListener(() =>
			{
				// ScaleDoseField also stores the flag, so the two always agree here.
				ExpandBtnFlg = !ExpandBtnFlg;
				ScaleDoseField(ExpandBtnFlg);
			});
		}

		/// <summary>
		/// ポリゴンをDBに保存する
		/// </summary>
		private void SetPolygonToDB()
		{
			// A dose without a polygon writes nothing. In add mode a new row is inserted and add
			// mode is cleared; otherwise the last stored row is updated, or a row is inserted when
			// none exists.
			if (_targetDosePin.HasPolygon())
			{
				string jsonVertex = _targetDosePin.PolygonController.ToJson();
				// POLYGONに追加モードのとき
				if (_targetDosePin.PolygonController.IsAddMode())
				{
					_dbAccessMgr.InsertPolygon(jsonVertex, _targetDosePin.GetId());
					_targetDosePin.PolygonController.SetAddMode(false);
				}
				else
				{
					// Takes the last row returned for this dose, or null when there is none.
					PolygonTableAccessor p = _dbAccessMgr.SelectPolygon(_targetDosePin.GetId()).LastOrDefault();
					if (p != null)
					{
						_dbAccessMgr.UpdatePolygon(p.polygon_id, jsonVertex);
						// Caches the controller so RequireDoseField can put it back when this dose
						// is shown again.
						_polygonIdTable[p.polygon_id] = _targetDosePin.PolygonController.VertexController;
					}
					else
					{
						_dbAccessMgr.InsertPolygon(jsonVertex, _targetDosePin.GetId());
					}
				}
			}
		}

		/// <summary>
		/// 編集時のDBアクセスを行う
		/// </summary>
		private void EditToPinDB()
		{
			// A destroyed or missing target converts to false in Unity, so nothing is saved.
			if (!_targetPin) return;
			_targetPin.SetPinScale(_memoSlider.value);
			// Writes the panel's offset, name, colour and slider scale to the pin row before the
			// pin itself is renamed.
			_dbAccessMgr.UpdatePin(_targetPin.GetId(), pPinPanelSetter.memoOffsetVector3, _memoNameInputField.text,
				_targetPin.GetColorType(), _memoSlider.value);
			_targetPin.SetName(_memoNameInputField.text);

			// Add/Edit Scripts evenif Empties
			foreach(var memoComponent in _memosParent.GetComponentsInChildren<MemoComponent>())
			{
				// Memos made with the add-memo button are inserted under this pin, and loaded
				// memos are updated.
				if (memoComponent.addFlg){
					memoComponent.AddMemo(_targetPin.GetId());
				}
				else{
					memoComponent.EditMemo();
				}
            }

			// 移動後位置の更新
			_targetPin.SetOffset(pPinPanelSetter.memoOffsetVector3);
			// Writing Position back after the offset change makes the pin redraw at its stored
			// position plus the new offset.
			_targetPin.SetPosition(_targetPin.Position);

			_inEditMode = false;
		}

		private void EditToDoseDB()
		{
			// The pin is updated before the database so the world position read below already
			// includes the new offset.
			_targetDosePin.SetPinScale(_doseSlider.value);
			_targetDosePin.SetOffset(pDosePanelSetter.doseOffsetVector3);
			_targetDosePin.SetPosition(_targetDosePin.Position);
			_targetDosePin.SetColorType(_doseColorType);
			// Saves or updates the outline before the dose row itself.
			SetPolygonToDB();

			// The stored position is the world position minus the typed offset: world (5,1,0) with
			// offset (0,1,0) stores (5,0,0).
			var doseOffsetPos = new Vector3(float.Parse(_doseOffsetX.text), float.Parse(_doseOffsetY.text),
				float.Parse(_doseOffsetZ.text));
			// An empty field stores null, and text that is not a number makes float.Parse throw.
			// Dropdown indexes are stored as strings, and RequireDoseField parses them back.
			_dbAccessMgr.UpdateDose(_targetDosePin.GetId(), _doseAverageInputField.text == ""
					? null
					: float.Parse(_doseAverageInputField.text),
				_doseMaxInputField.text == "" ? null : float.Parse(_doseMaxInputField.text),
				_doseMinInputField.text == "" ? null : float.Parse(_doseMinInputField.text),
				_dosePrefixDropdown.value.ToString(), _doseUnitDropdown.value.ToString(),
				_doseUnit2Dropdown.value.ToString(),
				_targetDosePin.GetWorldPosition() - doseOffsetPos, doseOffsetPos, _doseColorType,
				_doseNameInputField.text, _doseSlider.value);
			_targetDosePin.SetName(_doseNameInputField.text);
			_inEditMode = false;
		}

		/// <summary>
		/// 記録されたピンの情報をDBに格納する
		/// </summary>
		private void AddToDoseDB()
		{
			// ポリゴン中心を最初のオブジェクト位置に移動させる
			Vector3 pinPos = _targetDosePin.Position;
			// The pin briefly moves to the outline centre and is set back to the saved pick
			// position further down.
			_targetDosePin.SetPosition(_targetDosePin.PolygonController.GetCenterPos());

			// update pin info
			string doseName = (_doseNameInputField.text != "") ? _doseNameInputField.text : _latestPickInfo.Name;
			// This fresh UUID replaces the provisional id set in ActivateDosePicker.
			string assignedId = Util.GetUUID();
			_targetDosePin.SetName(doseName);
			_targetDosePin.SetId(assignedId);
			_targetDosePin.SetOffset(pDosePanelSetter.doseOffsetVector3);
			_targetDosePin.SetPosition(pinPos);
			_targetDosePin.SetColorType(_doseColorType);
			_targetDosePin.SetPinScale(_doseSlider.value);
			// The scale is the global scale times the slider: 2 × 0.5 gives localScale (1,1,1).
			_targetDosePin.transform.GetComponent<RectTransform>().localScale =
				_allForScale.value * _doseSlider.value * Vector3.one;
			
			
			// Only now does the pin join the table, so searches and display switches reach it.
			_doseIdTable.Add(assignedId, _targetDosePin);

			_dbAccessMgr.InsertDose(assignedId, pinPos, pDosePanelSetter.doseOffsetVector3,
				_doseAverageInputField.text == "" ? null : float.Parse(_doseAverageInputField.text),
				_doseMaxInputField.text == "" ? null : float.Parse(_doseMaxInputField.text),
				_doseMinInputField.text == "" ? null : float.Parse(_doseMinInputField.text),
				_dosePrefixDropdown.value.ToString(), _doseUnitDropdown.value.ToString(),
				_doseUnit2Dropdown.value.ToString(),
				_doseColorType, doseName, _doseSlider.value, true);

			// Inserts the one polygon row when an outline was drawn.
			SetPolygonToDB();

			_picker.SetPickable(false);

			_tempProbe?.Remove(1.0f);

			_doseEditPinBtn.interactable = false;
			// Clearing the flag here lets the OK handler finish without treating the dose as still
			// being added.
			_inAddMode = false;
		}

		/// <summary>
		/// 記録された線量の情報をDBに格納する
		/// </summary>
		private void AddListenerToDoseOKBtn()
		{
			// Edit mode wins over add mode. The final SelectPin needs a target: in add mode the
			// pick sets it, and OK only becomes clickable after that pick.
			_doseOKBtn.onClick.AddListener(() =>
			{
				SetMenuIntractible(true);
				if (_inEditMode && _targetDosePin)
				{
					EditToDoseDB(); // polygon query is also called
				}
				else if (_inAddMode)
				{
					AddToDoseDB();
				}

				// Cleared so the next add must pick again.
				_latestPickInfo = null;
				_doseAddPinBtn.interactable = true;
				_doseEditPinBtn.interactable = true;
				SwitchInteractable(false);
				_doseAddPinBtn.image.color = Color.white;
				_doseEditPinBtn.image.color = Color.white;
				_targetDosePin.SelectPin();
				
				// Reapplies both stored display states, then turns every outline back on.
				SetDosePinDisplay();
				SetMemoPinDisplay();
				SwitchPolygonBool(true);
			});
		}

		/// <summary>
		/// 記録されたピンの情報をDBに格納する
		/// </summary>
		private void AddToMemoDB()
		{
			if (_latestPickInfo == null)
				return; // いらないと思うけど念のため

			// Created at pick + offset; SetOffset and SetPosition below then place it from the raw
			// pick position.
			PinOfMemo memoPin =  _pinOfMemoFactory.Create(_latestPickInfo.Pos + pPinPanelSetter.memoOffsetVector3,
				Quaternion.identity, _memoPinsParent);
			_targetPin = memoPin;
			pPinPanelSetter.SetMemoPinScaleFunction(_targetPin.gameObject);

			// Set Name.
			if (_memoNameInputField.text != "")
			{
				_targetPin.SetName(_memoNameInputField.text);
			}
			else
			{
				_targetPin.SetName(_latestPickInfo.Name);
			}

			// DBのInsert処理
			string assignedId = Util.GetUUID();
			_targetPin.SetId(assignedId);
			// The raw pick position and the offset are stored as separate values.
			_dbAccessMgr.InsertPin(assignedId, _latestPickInfo.Pos, pPinPanelSetter.memoOffsetVector3, _targetPin.Name, _colorType, _memoSlider.value, true);
			
			//Temporary Memo Add
			foreach(var memoComponent in _memosParent.GetComponentsInChildren<MemoComponent>())
			{
				// Every memo currently in the panel is inserted under the new pin id, after the
				// pin row itself is inserted.
				memoComponent.AddMemo(assignedId);
			}
			// 数関連の詳細設定
			_targetPin.SetColorType(_colorType);
			_targetPin.SetOffset(pPinPanelSetter.memoOffsetVector3);
			_targetPin.SetPosition(_latestPickInfo.Pos);
			_targetPin.SetPinScale(_memoSlider.value);
			
			// Joins the table only after its id is set, so the key matches GetId().
			_pinIdTable.Add(assignedId, memoPin);

			//比率をここで反映
			_targetPin.transform.GetComponent<RectTransform>().localScale =
				Vector3.one * _memoSlider.value * _allForScale.value;

			// Highlights the new pin and shows it in the memo tab.
			SetEditPin(_targetPin);

			_picker.SetPickable(false);
			// The memo pick handler ends with the add, so later dose or outline picks do not run it.
			_picker.OnPickEnd(null);
			
			_inAddMode = false;
		}

		/// <summary>
		/// Edit and add are checked with separate ifs, unlike the dose OK's if/else. The closing
		/// SelectPin needs _targetPin, which AddToMemoDB sets in add mode.
		/// </summary>
		private void AddListenerToMemoOKBtn()
		{
			_memoOKBtn.onClick.AddListener(() =>
			{
				SetMenuIntractible(true);
				// Collapses the memo field before saving.
				if (ExpandBtnFlg)
				{
					pPinPanelSetter.ScaleMemoField(false);
					ExpandBtnFlg = false;
				}

				if (_inEditMode)
					EditToPinDB();

				if (_inAddMode)
					AddToMemoDB();

				_latestPickInfo = null;
				_memoAddPinBtn.interactable = true; // 追加モードボタンの有効化
				_memoEditPinBtn.interactable = true;
				SwitchInteractable(false);
				_memoAddPinBtn.image.color = Color.white;
				_memoEditPinBtn.image.color = Color.white;

				//Update Pin Display State on OK
				SetDosePinDisplay();
				SetMemoPinDisplay();
				SwitchPolygonBool(true);
				_targetPin.SelectPin();
			});
		}
		
		/// <summary>
		/// メモパネルのピン表示状態
		/// </summary>
		private void SetMemoPinDisplay()
		{
			
			// Reapplies the stored state without changing it or the button sprite.
			switch (MemopinDisplayState)
			{
				// ピン表示
				case 0:
					SetAllMemoPinsVisibility(true);
					SetAllMemoPinsTextVisibility(true);
					break;
				// 非表示
				case 1:
					SetAllMemoPinsVisibility(false);
					break;
				// テキストのみ非表示
				case 2:
					SetAllMemoPinsVisibility(true);
					SetAllMemoPinsTextVisibility(false);
					break;
			}
		}
		
		/// <summary>
		/// 線量パネルのピン表示状態
		/// </summary>
		private void SetDosePinDisplay()
		{
			
			// Reapplies the stored dose state but leaves outlines to the caller's
			// SwitchPolygonBool.
			switch (DosepinDisplayState)
			{
				// ピン表示
				case 0:
					SetAllDosePinsVisibility(true);
					SetAllDosePinsTextVisibility(true);
					break;
				// 非表示
				case 1:
					SetAllDosePinsVisibility(false);
					break;
				// テキストのみ非表示
				case 2:
					SetAllDosePinsVisibility(true);
					SetAllDosePinsTextVisibility(false);
					break;
			}
		}

		// 以下 Add To Panel UI
		// ピンの座標更新を呼び出す位置によっては，呼び出しの順番により値が更新されていない可能性あり 

		private void AddListenerToEditPinBtn(UnityEngine.UI.Button editPinBtn, UnityEngine.UI.Button addPinBtn, PinGroup group)
		{
			// Returns early when the group has no target pin; otherwise it enters edit mode, locks
			// the add and edit buttons and hides every other pin.
			editPinBtn.onClick.AddListener(() =>
			{
				SetMenuIntractible(false);
				if ((group == PinGroup.memo && _targetPin == null) || (group == PinGroup.dose && _targetDosePin == null))
					return;

				_dosePinSwitchDisplayBtn.interactable = false;
				_memoPinSwitchDisplayBtn.interactable = false;
				_inEditMode = true;
				_doseDeleteBtn.interactable = true;
				SwitchInteractable(true);
				addPinBtn.interactable = false;
				editPinBtn.interactable = false;
				// Tints the edit button while edit mode lasts.
				editPinBtn.image.color = GetBtnColor("edit");

				/// hide pins
				if (group == PinGroup.memo)
				{
					HideMemoPinExceptEdit();
				}
				else
				{
					// その他非表示
					HideDosePinExceptEdit();
				}

				// 平均があれば平均のみ有効，無ければ片方のみ有効
				if (_doseMaxInputField.text != "" || _doseMinInputField.text != "")
				{
					_doseMaxInputField.interactable = true;
					_doseMinInputField.interactable = true;
					_doseAverageInputField.interactable = false;
				}

				// Average is checked last, so when both kinds of value are filled only the average
				// field stays editable.
				if (_doseAverageInputField.text != "")
				{
					_doseMaxInputField.interactable = false;
					_doseMinInputField.interactable = false;
					_doseAverageInputField.interactable = true;
				}
				// Hides every outline while editing; OK and Cancel turn them back on.
				HidePolygonExceptEditPin();
			});
		}

		private void HidePolygonExceptEditPin()
		{
			// ポリゴンの非表示
			SwitchPolygonBool(false);
		}

		private void AddListenerToMemoDeleteBtn()
		{
			// Memo rows are deleted before the pin row, then the scene object. _targetPin must be
			// set, which happens when a pin is selected.
			_memoDeleteBtn.onClick.AddListener(() =>
			{
				foreach(var memoComponent in _memosParent.GetComponentsInChildren<MemoComponent>())
					memoComponent.DeleteMemoFromDB();

				_pinIdTable.Remove(_targetPin.GetId());
				_dbAccessMgr.DeletePin(_targetPin.GetId());
				Destroy(_targetPin.gameObject);
				_targetPin = null;
				_memoDeleteBtn.interactable = false;
				SwitchInteractable(false);
				_memoAddPinBtn.interactable = true;
				_memoEditPinBtn.interactable = true;
				_memoEditPinBtn.image.color = Color.white;
				// Clears the memo fields and removes the memo components from the panel.
				PanelfieldReset();
				SetAllMemoPinsVisibility(true);
				_inEditMode = false;
			});
		}

		private void AddListenerToDoseDeleteBtn()
		{
			_doseDeleteBtn.onClick.AddListener(() =>
			{
				// The table entry, the database row, the outline and the object are removed in
				// that order.
				_doseIdTable.Remove(_targetDosePin.GetId());
				_dbAccessMgr.DeleteDosePin(_targetDosePin.GetId());
				_targetDosePin.RemovePolygon();
				Destroy(_targetDosePin.gameObject);
				_targetDosePin = null;
				_doseDeleteBtn.interactable = false;
				SwitchInteractable(false);
				_doseAddPinBtn.interactable = true;
				_doseEditPinBtn.interactable = true;
				_doseEditPinBtn.image.color = Color.white;
				ResetPanelOfDose();
				SetAllMemoPinsVisibility(true);
				_inEditMode = false;
			});
		}

		/// <summary>
		/// メモ　キャンセル時の操作処理
		/// </summary>
		private void AddListenerToMemoCancelBtn()
		{
			// Unlocks the menu and resets the buttons; in edit mode the pin is restored from the
			// database, and in add mode the pick and the unsaved memo components are discarded.
			_memoCancelBtn.onClick.AddListener(() =>
			{
				SetMenuIntractible(true);
				_memoDeleteBtn.interactable = false;
				SwitchInteractable(false);
				_memoAddPinBtn.interactable = true;
				if (_inEditMode)
				{
					// The edit button comes back only when an edit is cancelled, since a cancelled
					// add leaves no pin selected.
					_memoEditPinBtn.interactable = true;
				}
				else
				{
					_memoEditPinBtn.interactable = false;
				}

				_memoAddPinBtn.image.color = Color.white;
				_memoEditPinBtn.image.color = Color.white;

				///新規添付ファイルを削除
				// A new attachment is copied only on OK, so only its name in the attach folder (the
				// path the attach field shows) is removed; the file the user picked stays.
				foreach(var thumbNailComponent in _memoScrollView.GetComponentsInChildren<ThumbnailComponent>())
				{
					string newFilePath = Util.BuildAttachFolderPath(Path.GetFileName(thumbNailComponent.filePath));
					// An empty filePath0 marks a thumbnail as new, and only new attachments found
					// in the attach folder are deleted.
					bool isNewFile = thumbNailComponent.filePath0 == "";
					bool isExistNewFile = File.Exists(newFilePath);

					if (isNewFile && isExistNewFile)
					{
						File.Delete(newFilePath);
					}
				}

				//ピン表示状態
				SetDosePinDisplay();
				SetMemoPinDisplay();
				SwitchPolygonBool(true);

				if (_inEditMode)
				{
					// Restores name, offset, scale and colour from the stored row; if more than
					// one row came back, the last one wins.
					pPinPanelSetter.SetMemoPinScaleFunction(_targetPin.gameObject);
					foreach (PinTableAccessor p in _dbAccessMgr.SelectPin(_targetPin.GetId()))
					{
						_memoNameInputField.text = p.name;
						_targetPin.SetOffset(new Vector3(p.ox, p.oy, p.oz));
						_memoSlider.value = p.pin_scale;
						pPinPanelSetter.SetPinOffsetUI(new Vector3(p.ox, p.oy, p.oz));
						_targetPin.SetColorType(p.color);
					}

					// Rebuilds the memo list from the database, dropping unsaved memo edits.
					RefreshMemoList(_targetPin.GetId());
				}
				else
				{
					// Stops picking and drops the memo pick handler so a later pick does not run a
					// cancelled add.
					_picker.SetPickable(false);
					_picker.OnPickEnd(null);
					BaseScript.DeleteChildrenOf(_memosParent);
				}

				if (ExpandBtnFlg)
				{
					pPinPanelSetter.ScaleMemoField(false);
					ExpandBtnFlg = false;
				}

				_dosePinSwitchDisplayBtn.interactable = true;
				_memoPinSwitchDisplayBtn.interactable = true;
				_inAddMode = false;
				_inEditMode = false;
				// Both mode flags are cleared whatever mode was active.
				_picker.ShowProbe(false);
			});
		}
		
		/// <summary>
		/// 線量　キャンセル時の操作処理
		/// </summary>
		private void AddListenerToDoseCancelBtn()
		{
			_doseCancelBtn.onClick.AddListener(() =>
			{
				// Clears the fields first; in edit mode RequireDoseField refills them from the
				// database.
				ResetDosePanelField();
				SetMenuIntractible(true);
				if (ExpandBtnFlg)
				{
					// ScaleDoseField(false) also clears ExpandBtnFlg, so the second identical
					// check below finds it false.
					ScaleDoseField(false);
				}

				_doseDeleteBtn.interactable = false;
				SwitchInteractable(false);
				_doseAddPinBtn.interactable = true;
				if (_inEditMode)
				{
					_doseEditPinBtn.interactable = true;
				}
				else
				{
					_doseEditPinBtn.interactable = false;
				}

				_doseAddPinBtn.image.color = Color.white;
				_doseEditPinBtn.image.color = Color.white;
				if (ExpandBtnFlg)
				{
					ScaleDoseField(false);
				}

				if (_inEditMode)
				{
					// Reads the stored row to undo unsaved edits to name, offset, colour and
					// scale.
					DoseTableAccessor d = _dbAccessMgr.SelectDose(_targetDosePin.GetId());
					_doseNameInputField.text = d.name.ToString();
					Vector3 offsetPosDB = new Vector3(d.ox, d.oy, d.oz);
					// An empty offset field makes float.Parse throw here.
					Vector3 offsetPosInput = new Vector3(float.Parse(_doseOffsetX.text),
						float.Parse(_doseOffsetY.text), float.Parse(_doseOffsetZ.text));

					if (offsetPosDB != offsetPosInput)
					{
						_targetDosePin.PolygonController.VertexController.GetComponent<GLLineRenderer>();
					}

					_targetDosePin.SetOffset(offsetPosDB);
					pDosePanelSetter.SetDoseOffsetUI(offsetPosDB);
					_targetDosePin.SetColorType(d.color);
					// Throws away outline changes made during this edit.
					_targetDosePin.PolygonController.CancelEditPolygon();

					RequireDoseField(_targetDosePin.GetId());
					if (_targetDosePin)
					{
						_targetDosePin.SetPinScale(d.pin_scale);
						_doseSlider.value = d.pin_scale;
						if (_targetDosePin.PolygonController.GetVertexController())
						{
							var center = _targetDosePin.PolygonController.SetTrianglesToCenter();
							// The centre is applied only when it is a number and not exactly the
							// origin.
							if (!float.IsNaN(center.x) && center != Vector3.zero)
							{
								_targetDosePin.SetPosition(center); // position更新
							}
						}
					}
				}
				else
				{
					// Discards an outline drawn during the add.
					_targetDosePin?.PolygonController.CancelAddPolygon();
					if (_targetDosePin && _targetDosePin.PolygonController.GetVertexController())
					{
						var center = _targetDosePin.PolygonController.SetTrianglesToCenter();
						if (!float.IsNaN(center.x) && center != Vector3.zero)
						{
							_targetDosePin.SetPosition(center); // position更新
						}
					}

					_picker.SetPickable(false);
					// Before any pick the one-shot is still waiting; after it the half-built pin
					// and the temporary probe go with the add.
					_picker.OnPickEndOneshot(null);
					// The unsaved pin and the probe are destroyed; neither was added to the table
					// or the database.
					if (_targetDosePin) Destroy(_targetDosePin.gameObject);
					if (_tempProbe) _tempProbe.Remove();
					BaseScript.DeleteChildrenOf(_memosParent);
					ResetPanelOfDose();
				}
				SetDosePinDisplay();
				SetMemoPinDisplay();
				SwitchPolygonBool(true);
				
				_inAddMode = false;
				_inEditMode = false;
				_dosePinSwitchDisplayBtn.interactable = true;
				_memoPinSwitchDisplayBtn.interactable = true;
				_picker.ShowProbe(false);
			});
		}
		
		// 線量追加のAverage，Max，MinInputFiledに関する処理
		private void AddListenerToOnEndEditOfDoseValue()
		{
			// Average and max/min exclude each other: text in the average field locks max and min,
			// and text in either max or min locks the average field.
			_doseAverageInputField.onEndEdit.AddListener((v) =>
			{
				if (_doseAverageInputField.text != "")
				{
					_doseMaxInputField.interactable = false;
					_doseMinInputField.interactable = false;
				}
				else
				{
					_doseMaxInputField.interactable = true;
					_doseMinInputField.interactable = true;
				}
			});
			_doseMaxInputField.onEndEdit.AddListener((v) =>
			{
				// The average field unlocks only when both max and min are empty.
				if (_doseMaxInputField.text != "" || _doseMinInputField.text != "")
				{
					_doseAverageInputField.interactable = false;
				}
				else
				{
					_doseAverageInputField.interactable = true;
				}
			});
			_doseMinInputField.onEndEdit.AddListener((v) =>
			{
				if (_doseMaxInputField.text != "" || _doseMinInputField.text != "")
				{
					_doseAverageInputField.interactable = false;
				}
				else
				{
					_doseAverageInputField.interactable = true;
				}
			});
		}

		private void Update()
		{
			// Left Alt + H shows or hides the operation help canvas.
			if (Input.GetKey (KeyCode.LeftAlt) && Input.GetKeyDown (KeyCode.H))
			{
				_OperationExpCanvas.SetActive(!_OperationExpCanvas.activeSelf);
			}
			// Left Alt + P shows or hides the pin edit panel.
			if(Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown (KeyCode.P))
			{
				_othersPinEditPanel.SetActive(!_othersPinEditPanel.activeSelf);
			}
		}

		private void PanelfieldReset()
		{
			// Also resets the dose polygon button icon, since that button is shared with dose
			// editing.
			_doseAddPolygonBtn.GetComponent<Image>().sprite =
				_doseAddPolygonBtn.GetComponent<IconChanger>().AddAreaIcon;
			// Detaches the scale slider from any pin before the slider is reset, so the reset does
			// not rescale a pin.
			_memoSlider.GetComponentInParent<PinScaleService>().SetPinScaleService(null);
			_memoSlider.value = 1.0f;
			_memoNameInputField.text = "";
			BaseScript.DeleteChildrenOf(_memosParent);
			pPinPanelSetter.SetPinOffsetUI(Vector3.zero);
		}

		// 線量追加，編集モードに遷移する前のフィールドのリセット処理
		private void ResetDosePanelField()
		{
			// Resets the polygon button to the add-area icon for the next dose.
			_doseAddPolygonBtn.GetComponent<Image>().sprite =
				_doseAddPolygonBtn.GetComponent<IconChanger>().AddAreaIcon;
			
			// Detaches the slider from the pin before setting it to 1, so the reset does not
			// resize that pin.
			var pinScaleService = _doseSlider.GetComponentInParent<PinScaleService>();
			if (pinScaleService != null)
			{
				pinScaleService.SetPinScaleService(null);
			}

			_doseSlider.value = 1.0f;
			_doseNameInputField.text = "";
			_doseAverageInputField.text = "";
			_doseMaxInputField.text = "";
			_doseMinInputField.text = "";
			_dosePrefixDropdown.value = 0;
			_doseUnitDropdown.value = 0;
			_doseUnit2Dropdown.value = 0;
			// Returns to the dose colour default used by the add button.
			_doseColorType = 3;
			pDosePanelSetter.SetDoseOffsetUI(Vector3.zero);
		}

		//以下データベースの操作----------------------------------
		/// <summary>
		/// 指定されたピンの描画のための各種情報取得
		/// </summary>
		/// <param name="pinId">ピンのID</param>

		private void RequireDoseField(string pinId)
		{
			// Fills the dose panel from the database for the given id and swaps in a cached vertex
			// controller when one exists.
			var iconChanger = _doseAddPolygonBtn.gameObject.GetComponent<IconChanger>();
			var polygonBtnImage = _doseAddPolygonBtn.gameObject.GetComponent<UnityEngine.UI.Image>();

			// GLで引かれたラインを非表示にする
			_targetDosePin.PolygonController.ResetBeforePolygon();

			// DBからポリゴン取り出してid(= 定数)から実体を調べる
			if (_dbAccessMgr.SelectPolygon(pinId).Count > 0)
			{
				// Only the first polygon row is used.
				PolygonTableAccessor polygonDb = _dbAccessMgr.SelectPolygon(pinId)[0];
				// Only controllers cached by an earlier save are swapped in.
				if (_polygonIdTable.ContainsKey(polygonDb.polygon_id))
				{
					// 次の頂点に入れ替える
					_targetDosePin.PolygonController.SetVertexControllerObject(_polygonIdTable[polygonDb.polygon_id]);
				}
			}

			// The polygon button shows the clear icon when vertices exist and the add-area icon
			// when there are none.
			if (_targetDosePin.PolygonController.VertexController.Vertices.Count > 0)
				polygonBtnImage.sprite = iconChanger.ClearIcon;
			else
				polygonBtnImage.sprite = iconChanger.AddAreaIcon;

			DoseTableAccessor d = _dbAccessMgr.SelectDose(pinId);
			if (d != null)
			{
				// Null values show as empty fields, which OK saves back as null.
				_doseMaxInputField.text = (d.max_value == null) ? "" : d.max_value.ToString();
				_doseMinInputField.text = (d.min_value == null) ? "" : d.min_value.ToString();
				_doseAverageInputField.text = (d.average == null) ? "" : d.average.ToString();
				// The strings were written from dropdown indexes, so they parse back to the same
				// index.
				_dosePrefixDropdown.value = Int32.Parse(d.prefix);
				_doseUnitDropdown.value = Int32.Parse(d.unit);
				_doseUnit2Dropdown.value = Int32.Parse(d.unit2);
				
				_doseCurrentPos.GetComponent<PositionUIController>().SetPositionUI(d.x, d.y, d.z);
				pDosePanelSetter.SetDoseOffsetUI(new Vector3(d.ox, d.oy, d.oz));
				// Keeps the stored colour so OK saves it unchanged unless a colour button is
				// pressed.
				_doseColorType = d.color;
				_doseDeleteBtn.interactable = true;
				var p = new Vector3(float.Parse(string.Format("{0}", Math.Round(d.x, 1))),
					float.Parse(string.Format("{0}", Math.Round(d.y, 1))),
					float.Parse(string.Format("{0}", Math.Round(d.z, 1))));
			}

			ResetDoseEditPinBtn();
		}
		/// <summary>
		/// 編集ボタンを無効化する処理
		/// </summary>
		public void ResetDoseEditPinBtn()
		{
			// Editing is allowed only once the position display has left its initial state.
			if (_doseCurrentPos.GetComponent<PositionUIController>().InitState)
				_doseEditPinBtn.interactable = false;
			else
				_doseEditPinBtn.interactable = true;
		}

		public void ResetMemoEditPinBtn()
		{
			// Same rule for the memo panel.
			if (_memoCurrentPos.GetComponent<PositionUIController>().InitState)
				_memoEditPinBtn.interactable = false;
			else
				_memoEditPinBtn.interactable = true;
		}

		/// <summary>
		/// メモピンスライダーの有効化 Isolated Callback
		/// </summary>
		public void SetMemoPinScaleFunction()
		{
			// Needs _targetPin set, and does nothing when no PinScaleService is above the slider.
			var pinScaleService = _memoSlider.GetComponentInParent<PinScaleService>();
			if (pinScaleService != null)
			{
				pinScaleService.SetPinScaleService(_targetPin.gameObject);
			}
		}

		/// <summary>
		/// ドット線量スライダーの有効化 Isolated Callback
		/// </summary>
		public void SetDosePinScaleFunction(PinOfDose dosePin)
		{
			// Binds the dose slider to the given pin; a missing PinScaleService leaves the slider
			// unbound.
			var pinScaleService = _doseSlider.GetComponentInParent<PinScaleService>();
			if (pinScaleService != null)
			{
				pinScaleService.SetPinScaleService(dosePin.gameObject);
			}
		}

		/// <summary>
		/// メモパネルにメモをセットする処理
		/// </summary>
		/// <param name="pinId">ピンのID</param>
		public void RefreshMemoList(string pinId)
		{
			// Clears the panel first, then builds one memo component per stored memo, each with
			// its attachment thumbnails.
			BaseScript.DeleteChildrenOf(_memosParent);

			foreach (MemoTableAccessor m in _dbAccessMgr.SelectqueryforMemo(pinId))
			{
				var component = _memoComponentFactory.Create(_memosParent);

				// サムネイルデータの取得
				foreach (var fileTable in _dbAccessMgr.SelectFiles(m.memo_id))
				{
					// File rows without an id are skipped.
					if (fileTable.file_id == null)
						continue;
					// サムネイルにのパスを付与
					GameObject thumbnailGameObject = UnityEngine.Object.Instantiate(_thumbnailPrefab, Vector3.zero,
						Quaternion.identity, component.transform.GetChild(2));
					// Thumbnails are placed under the memo component's child at index 2.
					ThumbnailComponent thumbnailComponent = thumbnailGameObject.GetComponent<ThumbnailComponent>();
					// The thumbnail and its click action both use the file's path inside the
					// attach folder.
					thumbnailComponent.SetThumbnailEnable(Util.BuildAttachFolderPath(fileTable.path));

					//新規ファイルパス
					thumbnailComponent.SetThumbnailToTextField(fileTable.path);

					//各々に持たせたいIDをサムネイルコンポーネントに割り当て
					thumbnailComponent.SetFileId(fileTable.file_id);
					//サムネイルのリスナー登録
					thumbnailComponent.SetBtnAction(c => component.OpenView(c),
						Util.BuildAttachFolderPath(fileTable.path));
					//サイズ調整
					component.UpdateLayOut(thumbnailGameObject.GetComponent<RectTransform>());
				}
				// 以下メモの各情報(タイトル，URL，本文)
				component.memoId = m.memo_id;
				component.memoText = m.text;
				component.memoURL = m.url;
				component.memoAttachName = m.attach_name;
				component.memoAttachName0 = m.attach_name; //比較用
				component.SetMemoToTextfield();
			}
			// Locks the tagged controls, then turns delete and edit back on for the shown pin.
			SwitchInteractable(false);
			_memoDeleteBtn.interactable = true;
			_memoEditPinBtn.interactable = true;
		}

		private void HideMemoPinExceptEdit()
		{
			// Hides every memo pin except the target by id, and switches whole dose pin objects
			// off.
			foreach (Transform child in _memoPinsParent)
			{
				Pin pp = child.gameObject.GetComponent<Pin>();
				if (pp.GetId() != _targetPin.GetId())
				{
					pp.Hide();
				}
			}

			foreach (Transform child in _dosePinsParent)
			{
				child.gameObject.SetActive(false);
			}
		}

		private void HideDosePinExceptEdit()
		{
			// Mirrors the memo version: other dose pins are hidden and memo pin objects are
			// switched off.
			foreach (Transform child in _dosePinsParent)
			{
				PinOfDose dp = child.gameObject.GetComponent<PinOfDose>();
				if (dp.GetId() != _targetDosePin.GetId())
				{
					dp.Hide();
				}
			}

			foreach (Transform child in _memoPinsParent)
			{
				child.gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// 全てのメモピンの表示設定
		/// </summary>
		private void SetAllMemoPinsVisibility(bool b)
		{
			// Walks the table, so a pin only present under the parent is not affected.
			foreach (var pin in _pinIdTable)
			{
				pin.Value.SetVisible(b);
			}

			_memoPinsShown = b;
		}

		/// <summary>
		/// 全ての線量ピンの表示設定
		/// </summary>
		private void SetAllDosePinsVisibility(bool b)
		{
			foreach (var pin in _doseIdTable)
			{
				pin.Value.SetVisible(b);
			}

			_dosePinsShown = b;
		}

		
		/// <summary>
		/// 全てのメモピンのテキストの表示設定
		/// </summary>
		private void SetAllMemoPinsTextVisibility(bool b)
		{
			// GetComponentsInChildren without true skips inactive objects, so a pin whose object
			// is switched off keeps its text setting.
			foreach (var pin in _memoPinsParent.GetComponentsInChildren<PinOfMemo>())
			{
				pin.SetActiveOfText(b);
			}
		}

		/// <summary>
		/// 全てのドット線量ピンのテキストの表示設定
		/// </summary>
		private void SetAllDosePinsTextVisibility(bool b)
		{
			foreach (var pin in _dosePinsParent.GetComponentsInChildren<PinOfDose>())
			{
				pin.SetActiveOfText(b);
			}
		}

		/// <summary>
		/// ポップアップ表示時に背景のUIの干渉を防ぐため作成
		/// </summary>
		/// <param name="SwitchBool"></param>
		public void SwitchInteractable(bool SwitchBool)
		{
			// The first matching component type wins, in the order InputField, TMP_InputField,
			// Button, Slider, TMP_Dropdown. A tagged object with none of them is shown or hidden
			// instead.
			foreach (GameObject switchTarget in GameObject.FindGameObjectsWithTag("SwitchTarget"))
			{
				if (switchTarget.GetComponent<UnityEngine.UI.InputField>())
				{
					switchTarget.GetComponent<UnityEngine.UI.InputField>().interactable = SwitchBool;
				}
				else if (switchTarget.GetComponent<TMP_InputField>())
				{
					switchTarget.GetComponent<TMP_InputField>().interactable = SwitchBool;
				}
				else if (switchTarget.GetComponent<UnityEngine.UI.Button>())
				{
					switchTarget.GetComponent<UnityEngine.UI.Button>().interactable = SwitchBool;
				}
                else if (switchTarget.GetComponent<UnityEngine.UI.Slider>())
                {
					switchTarget.GetComponent<UnityEngine.UI.Slider>().interactable = SwitchBool;
				}
                else if (switchTarget.GetComponent<TMP_Dropdown>())
                {
					switchTarget.GetComponent<TMP_Dropdown>().interactable = SwitchBool;
				}
                else
                {
                    switchTarget.SetActive(SwitchBool);
                }
            }
			// The memo display button is always set to the opposite of the tagged controls.
			_memoPinSwitchDisplayBtn.interactable = !SwitchBool;
			_othersInactivePanel.SetActive(SwitchBool);
		}

		/// <summary>
		/// ドット線量のタブの検索結果をリストで返す
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public List<PinOfDose> SearchDoseBySearchField(string name)
		{
			// Maps each matching row to its loaded pin. A row whose id is not in the table makes
			// the dictionary indexer throw KeyNotFoundException.
			return _dbAccessMgr.SelectDoseByName(name)
				.Select(x => _doseIdTable[x.dose_id])
				.ToList();
		}

		/// <summary>
		/// メモのタブの検索結果をリストで返す
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public List<PinOfMemo> SearchPinsBySearchField(string name)
		{
			// The same text goes into all three arguments, and each matching row is mapped through
			// the pin table.
			return _dbAccessMgr.SelectPin(name, name, name).Select(x => _pinIdTable[x.pin_id]).ToList();
		}

		/// <summary>
		/// ドット線量フィールドの拡大・縮小
		/// </summary>
		private void ScaleDoseField(bool flg)
		{
			if (flg)
			{
				// With parentRectXExp = 870 the button moves to x = 800, the value fields become
				// 870 wide and each dropdown 290.
				doseExpandBtnRect.anchoredPosition = new Vector2(parentRectXExp - 70, doseExpandBtnRect.anchoredPosition.y);
				panelBackGroundRect.sizeDelta = new Vector2(900, panelBackGroundRect.sizeDelta.y);
				_goPanelBackGround.GetComponent<RectTransform>().sizeDelta =
					new Vector2(890, _goPanelBackGround.GetComponent<RectTransform>().sizeDelta.y);
				doseAverageInputFieldRect.sizeDelta = new Vector2(parentRectXExp, doseAverageInputFieldRect.sizeDelta.y);
				doseMaxInputFieldRect.sizeDelta = new Vector2(parentRectXExp, doseMaxInputFieldRect.sizeDelta.y);
				doseMinInputFieldRect.sizeDelta = new Vector2(parentRectXExp, doseMinInputFieldRect.sizeDelta.y);
				dosePrefixDropdownRect.sizeDelta = new Vector2(parentRectXExp / 3, dosePrefixDropdownRect.sizeDelta.y);
				doseUnitDropdownRect.sizeDelta = new Vector2(parentRectXExp / 3, doseUnitDropdownRect.sizeDelta.y);
				doseUnit2DropdownRect.sizeDelta = new Vector2(parentRectXExp / 3, doseUnit2DropdownRect.sizeDelta.y);
			}
			else
			{
				// Restores the recorded button position and panel width and sets the value fields
				// and dropdowns back from the recorded average-field width.
				doseExpandBtnRect.anchoredPosition = new Vector2(doseExpandBtnDefaultRect, doseExpandBtnRect.anchoredPosition.y);
				panelBackGroundRect.sizeDelta = new Vector2(panelDefaultRectX, panelBackGroundRect.sizeDelta.y);
				_goPanelBackGround.GetComponent<RectTransform>().sizeDelta =
					new Vector2(252.6f, _goPanelBackGround.GetComponent<RectTransform>().sizeDelta.y);
				doseAverageInputFieldRect.sizeDelta =
					new Vector2(doseAverageInputFieldDefaultRectX, doseAverageInputFieldRect.sizeDelta.y);
				doseMaxInputFieldRect.sizeDelta =
					new Vector2(doseAverageInputFieldDefaultRectX, doseMaxInputFieldRect.sizeDelta.y);
				doseMinInputFieldRect.sizeDelta =
					new Vector2(doseAverageInputFieldDefaultRectX, doseMinInputFieldRect.sizeDelta.y);
				dosePrefixDropdownRect.sizeDelta = new Vector2(doseAverageInputFieldDefaultRectX / 3, dosePrefixDropdownRect.sizeDelta.y);
				doseUnitDropdownRect.sizeDelta = new Vector2(doseAverageInputFieldDefaultRectX / 3, doseUnitDropdownRect.sizeDelta.y);
				doseUnit2DropdownRect.sizeDelta = new Vector2(doseAverageInputFieldDefaultRectX / 3, doseUnit2DropdownRect.sizeDelta.y);
			}
			// Keeps the shared flag in step with the layout just applied.
			ExpandBtnFlg = flg;
		}
		
		//Dose
		public void SetDosePinPolygonVisibility(string doseId, bool visible)
		{
			// An unknown dose id is ignored.
			if (_doseIdTable.TryGetValue(doseId, out var dosePin))
			{
				dosePin.PolygonController.VertexController.Visibility(visible);
			}
		}
	}
}
