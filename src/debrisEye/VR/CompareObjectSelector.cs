/*
 * Places a review figure for a side-by-side comparison in VR. The first StartCompare call spawns
 * the figure and starts a coroutine. Each frame that coroutine moves the figure to where the
 * injected raycast getter hits the clipping box, but only while the menu is shown. StopCompare
 * ends the coroutine and destroys the figure. The _inCompareMode flag is shared by all three: it
 * gates the one-time setup and keeps the coroutine looping.
 */
using debrisEye;
using UnityEngine;
using UnityEngine.UI;
using Valve.VR;
using VContainer;
using static CommonUtility.BaseScript;
namespace debrisEye.VR
{
    /// <summary>
    /// 復元対象と並列比較を行うための機能を提供するスクリプト
    /// </summary>
    public class CompareObjectSelector : MonoBehaviour
    {
        //確認用人型メッシュメニュー
        [SerializeField]
        GameObject _personMenu;

        //比較用立方体
        [SerializeField]
        GameObject _clippingBox;

        //表示用人型メッシュ
        [SerializeField]
        GameObject _personPrefab;

        //表示用人型メッシュ親
        [SerializeField]
        GameObject _personParent;

        //人型メッシュプレファブ
        [SerializeField]
        GameObject _personReviewPrefab;

        //人型メッシュ親
        [SerializeField]
        GameObject _personReviewParent;

        bool _personMode;

        /// <summary>
        /// Set by the first StartCompare and cleared by StopCompare. PersonWorker loops only while
        /// it is true.
        /// </summary>
        bool _inCompareMode;


        GameObject _person;


        /// <summary>
        /// The spawned review figure. It is destroyed in StopCompare, and the Unity null check then
        /// treats it as absent.
        /// </summary>
        GameObject _personReview;

        /// <summary>
        /// Kept so StopCompare can stop the exact coroutine that StartCompare started.
        /// </summary>
        Coroutine _coroutine;

        PRaycastHitGetter pRaycastHitGetter;

        public bool GetPersonMode()
        {
            return _personMode;
        }
        /// <summary>
        /// Called by VContainer to supply the raycast helper. This must happen before the per-frame
        /// worker runs.
        /// </summary>
        [Inject]
        public void Construct(PRaycastHitGetter aPRaycastHitGetter)
        {
            pRaycastHitGetter = aPRaycastHitGetter;
        }
        /// <summary>
        /// Each call flips the menu's visibility. Only the first call clears the figure parent,
        /// creates the review figure and starts the per-frame worker. Later calls hide or show that
        /// figure with the menu.
        /// </summary>
        public void StartCompare()
        {
            if (!_inCompareMode)
            {
                // Clears any earlier figures under the parent, so only one review figure exists at
                // a time.
                DeleteChildrenOf(_personParent.transform);
                _personReview = Instantiate(_personReviewPrefab, _personParent.transform);
                _inCompareMode = true;
                _coroutine = StartCoroutine(PersonWorker());
            }
            else if (_personReview)
            {
                // This runs before the menu toggles below, so the figure takes the menu's new
                // state: a visible menu makes the figure inactive, and the menu then hides too.
                _personReview.SetActive(!_personMenu.activeInHierarchy);
            }
            _personMenu.SetActive(!_personMenu.activeInHierarchy);
        }
        public void StopCompare()
        {
            if (_inCompareMode)
            {
                // Stops the loop at once rather than waiting for the flag to be checked on the
                // next frame.
                StopCoroutine(_coroutine);
                _inCompareMode = false;
            }
            if (_personReview)
            {
                // The menu's visibility is left as it is, so the next StartCompare toggles it
                // again.
                Destroy(_personReview);
            }
        }
        System.Collections.IEnumerator PersonWorker()
        {

            // Yielding null resumes the loop once per frame until compare mode ends.
            while (_inCompareMode)
            {
                SetReviewPerson();
                yield return null;
            }
        }
        void SetReviewPerson()
        {
            // While the menu is hidden the figure is not moved.
            if (_personMenu.activeInHierarchy)
            {
                var hitPoint = pRaycastHitGetter.GetRaycastHit(_clippingBox).point;

                var img = _personReview.GetComponentInChildren<Image>();


                if (img)
                {
                    print(img.mainTexture);
                }

                if (img != null && img.mainTexture != null)
                {
                    // A zero point counts as no hit. If the figure has an image with a texture,
                    // that image is hidden and the figure keeps its position. Without such an
                    // image, the figure is moved to the origin.
                    if (hitPoint == Vector3.zero)
                    {
                        img.enabled = false;

                        return;
                    }
                    else
                    {
                        if (!img.enabled)
                        {
                            img.enabled = true;
                        }
                    }
                }
                _personReview.transform.position = hitPoint;

            }
        }
        void SetPerson()
        {
            var hitPoint = pRaycastHitGetter.GetRaycastHit(_clippingBox).point;

            if (hitPoint == Vector3.zero)
            {
                return;
            }

            if (_person.GetComponentInChildren<Image>().mainTexture != null)
            {
                _person.transform.position = hitPoint;

            }
        }
    }
}
