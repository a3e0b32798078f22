/*
 * Connects four buttons to the VR measure-mode setters of a MeasureController, which VContainer
 * supplies through Construct.
 */
using UnityEngine;
using UnityEngine.UI;
using VContainer;

namespace debrisEye.VR
{
    public class MeasurementSelector : MonoBehaviour
    {
        MeasureController _measureController;
        [SerializeField] Button _length;
        [SerializeField] Button _lines;
        [SerializeField] Button _area;
        [SerializeField] Button _angle;

        [Inject]
        public void Construct(MeasureController measureController)
        {
            _measureController = measureController;
        }
        void Start()
        {
            // The listeners use _measureController, so Construct must have run before Start.
            _length.onClick.AddListener(() =>
            {
                _measureController.SetLengthMeasureModeInVR();
            });

            _lines.onClick.AddListener(() =>
            {
                _measureController.SetPointLineModeInVR();
            });
            _area.onClick.AddListener(() =>
            {
                _measureController.SetAreaModeInVR();
            });
            _angle.onClick.AddListener(() =>
            {
                _measureController.SetAngleModeInVR();
            });
        }
    }
}
