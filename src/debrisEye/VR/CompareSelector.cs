/*
 * Gets the MeasureController through VContainer method injection and holds a Compare3D prefab and
 * four buttons set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using VContainer;

namespace debrisEye.VR
{
    public class CompareSelector : MonoBehaviour
    {
        [SerializeField] private Compare3D _comparePrefab;
        [SerializeField] private Button _woman;
        [SerializeField] private Button _black;
        [SerializeField] private Button _floor;
        [SerializeField] private Button _sitting;

        [Inject]
        public void Construct(MeasureController measureController)
        {
            _measureController = measureController;
        }
        MeasureController _measureController;
        void Start()
        {
        }
    }
}
