/*
 * A world-placed UI marker that keeps a base Position and an Offset and puts its transform at
 * their sum. It is scaled by a factor from the JALSADEXMgr above it times its own scale, turned to
 * match the camera every LateUpdate, and colored by a numeric type. Selecting it toggles
 * IsSelected and switches the PinTabController tab by the pin's runtime type name.
 * ExecuteInEditMode makes Awake and LateUpdate also run in the editor. Awake needs an active
 * object named PinTabs that carries a PinTabController.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonUtility;

namespace JALSADEX
{
    [ExecuteInEditMode]
    public class Pin : MonoBehaviour
    {
        [SerializeField] Text _pinLabeltext;
        [SerializeField] Image _pin;
        [SerializeField] Text _nameText;
        [SerializeField] Outline _outline;
        
        int _pinColorType;

        /// <summary>
        /// The transform sits at Position + Offset, but only SetPosition writes it. Changing Offset
        /// alone does not move the pin until SetPosition is called again.
        /// </summary>
        public Vector3 Position { get; set; } = Vector3.zero;        // 基準座標
        public Vector3 Offset { get; set; } = Vector3.zero;          // Offset値
        string _pinId;
        
        PinTabController _pinTabController;

        public bool IsSelected { get; set; }

        float _pinScale;

        public float PinScale
        {
            get { return _pinScale; }
        }

        /// <summary>
        /// PinのIdをセット
        /// </summary>
        /// <param name="id"></param>
        public void SetId(string id)
        {
            _pinId = id;
        }

        /// <summary>
        /// PinのIdを取得
        /// </summary>
        /// <returns></returns>
        public string GetId()
        {
            return _pinId;
        }

        /// <summary>
        /// Pinの座標を設定
        /// </summary>
        /// <param name="v"></param>
        public void SetPosition(Vector3 v)
        {
            Position = v;
            gameObject.transform.position = new Vector3(Position.x + Offset.x, Position.y + Offset.y, Position.z + Offset.z);
        }

        /// <summary>
        /// Offste値を設定
        /// </summary>
        /// <param name="v"></param>
        public void SetOffset(Vector3 v)
        {
            Offset = v;
        }

        /// <summary>
        /// x座標のOffset値を過設定
        /// </summary>
        /// <param name="v"></param>
        public void SetOffsetX(float v)
        {
            // Like the other offset setters, this keeps the other two axes and does not move the
            // transform.
            Offset = new Vector3(v, Offset.y, Offset.z);
        }

        /// <summary>
        /// y座標のOffset値を過設定
        /// </summary>
        /// <param name="v"></param>
        public void SetOffsetY(float v)
        {
            Offset = new Vector3(Offset.x, v, Offset.z);
        }

        /// <summary>
        /// z座標のOffset値を過設定
        /// </summary>
        /// <param name="v"></param>
        public void SetOffsetZ(float v)
        {
            Offset = new Vector3(Offset.x, Offset.y, v);
        }

        /// <summary>
        /// Pinのスケールを設定
        /// </summary>
        /// <param name="pinScale"></param>
        public void SetPinScale(float pinScale)
        {
            // GetComponentInParent also checks this object before its ancestors.
            var jalsadexMgr = GetComponentInParent<JALSADEXMgr>();
            _pinScale = pinScale;
            // Needs a JALSADEXMgr above this pin and a RectTransform on it. The final scale is the
            // global factor times pinScale, e.g. 0.5 × 2 = 1.
            gameObject.GetComponent<RectTransform>().localScale = Vector3.one * jalsadexMgr.allForscale.value * pinScale;
        }
        
        private void Awake()
        {
            // GameObject.Find only returns active objects, so the PinTabs object has to be active
            // when this pin wakes.
            _pinTabController = GameObject.Find("PinTabs").GetComponent<PinTabController>();
        }
        
        /// <summary>
        /// Pinの種類に合わせて表示を切り替え
        /// </summary>
        void ChangeTab()
        {
            // Uses the runtime type name, so a subclass named PinOfMemo opens the memo tab. Every
            // other type, Pin included, opens the dose tab.
            if (GetType().Name == "PinOfMemo")
            {
                _pinTabController.ChangeToMemoTab();
            }
            else
            {
                _pinTabController.ChangeToDoseTab();
            }
        }

        /// <summary>
        /// Pinの名称を設定
        /// </summary>
        /// <param name="s"></param>
        public virtual void SetName(string s)
        {
            _pinLabeltext.text = s;   
        }
        
        /// <summary>
        /// Pinのテキスト表示を切り替え
        /// UIが視認しづらくなるのを防ぐために使用
        /// </summary>
        /// <param name="flg"></param>
        public void SetActiveOfText(bool flg)
        {
            _pinLabeltext.gameObject.SetActive(flg);
        }
        
        public void SwitchPinActiveWithInDisplay()
        {
            Camera cam = Camera.main;
            Vector3 pinWorldPos = GetWorldPosition();
            Vector3 viewPortPos = cam.WorldToViewportPoint(pinWorldPos);
            // Counts as in view only strictly inside the viewport and in front of the camera. For
            // example, (0.5, 0.5, 3) stays active, while (1.2, 0.5, 3) or (0.5, 0.5, -1) is
            // deactivated.
            bool isInView = (viewPortPos.x > 0 && viewPortPos.x < 1) && (viewPortPos.y > 0 && viewPortPos.y < 1) && viewPortPos.z > 0;
            gameObject.SetActive(isInView);
        }
        
        /// <summary>
        /// Pinの位置を座標で取得
        /// </summary>
        /// <returns></returns>
        public Vector3 GetWorldPosition()
        {
            // Computed from the stored values, so it already reflects an offset change that the
            // transform has not yet received.
            return Position + Offset;
        }
        
        /// <summary>
        /// Pinの表示/非表示を切り替え
        /// </summary>
        /// <param name="visible"></param>
        public void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }

        /// <summary>
        /// Pinを表示
        /// </summary>
        public virtual void Show()
        {
            SetVisible(true);
        }

        /// <summary>
        /// Pinを非表示
        /// </summary>
        public virtual void Hide()
        {
            SetVisible(false);
        }
        
        /// <summary>
        /// SetVisibleのエイリアス
        /// どちらが使いやすいか分からなかったため両方設定
        /// </summary>
        /// <param name="b"></param>
        public void Visibility(bool b)
        {
            SetVisible(b);
        }

        /// <summary>
        /// ピンをハイライトする
        /// </summary>
        /// <param name="on"></param>
        public void Highlight(bool on)
        {
            if (on)
            {
                // Highlighting changes only the name text and its outline. The pin image keeps the
                // color set by SetColorType.
                _nameText.color = CommonUtility.BaseScript.GetColorFrom("#FF4E4E");
                _outline.enabled = true;
            }
            else
            {
                _nameText.color = Color.white;
                _outline.enabled = false;
            }
        }

        /// <summary>
        /// ピンの色を設定
        /// </summary>
        /// <param name="col"></param>
        public void SetColor(Color col)
        {
            _pin.color = col;
        }

        public int GetColorType()
        {
            // Returns the last value given to SetColorType, or 0 if none was given.
            return _pinColorType;
        }

        /// <summary>
        /// Pinを毎フレーム回転
        /// </summary>
        public void LateUpdate()
        {
            // Copying the camera's rotation keeps the pin parallel to the view plane from any
            // angle.
            transform.rotation = Camera.main.transform.rotation;
        }

        /// <summary>
        /// Pinを選択
        /// </summary>
        public virtual void SelectPin()
        {
            // Toggles, so selecting the same pin twice deselects it, but the tab switch runs both
            // times.
            IsSelected = !IsSelected;
            ChangeTab();
        }

        /// <summary>
        /// タグを適用する関数
        /// </summary>
        /// <param name="colorType"></param>
        public void SetColorType(int colorType)
        {
            _pinColorType = colorType;

            // Types outside 0–6 are still stored but leave the current color unchanged.
            switch (colorType)
            {
                case 0:
                    SetColor(BaseScript.GetColorFrom("#126BF0"));
                    break;
                case 1:
                    SetColor(BaseScript.GetColorFrom("#FE2547"));
                    break;
                case 2:
                    SetColor(BaseScript.GetColorFrom("#2CB070"));
                    break;
                case 3:
                    SetColor(BaseScript.GetColorFrom("#E2CD40"));
                    break;
                case 4:
                    SetColor(BaseScript.GetColorFrom("#55C4FF"));
                    break;
                case 5:
                    SetColor(BaseScript.GetColorFrom("#F1F1F1"));
                    break;
                case 6:
                    SetColor(BaseScript.GetColorFrom("#150E5D"));
                    break;
            }
        }
    }   
}
