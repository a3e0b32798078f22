using UnityEngine;
using UnityEngine.UI;

namespace debrisEye.VR
{
    [RequireComponent(typeof(BoxCollider), typeof(Button))]
    public class UIElement : MonoBehaviour
    {
        Button _button;
        // Start is called before the first frame update
        void Start()
        {
            // The collider becomes a trigger, so it blocks nothing physically. It is still the
            // target that the pointer's UI-layer raycast looks for.
            gameObject.GetComponent<BoxCollider>().isTrigger = true;
     
            _button = gameObject.GetComponent<Button>();
        }

        // Update is called once per frame
        void Update()
        {

        }

        private void OnTriggerEnter(Collider other)
        {
        }
    }
}
