/*
 * Holds inspector-assigned references to a camera object, a RectTransform, a save-as object, close
 * and OK buttons, a name InputField, a CreateSceneBtn and the JALSADEXMgr. Its Start and Update
 * bodies contain no code.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JALSADEX
{
    public class CaptureUI : MonoBehaviour
    {
        [SerializeField] GameObject psMainCamera;
        [SerializeField] RectTransform register;
        [SerializeField] GameObject saveAs;
        [SerializeField] Button closeBtn;
        [SerializeField] Button okBtn;
        [SerializeField] InputField saveAsName;
        [SerializeField] CreateSceneBtn createSceneBtn;
        [SerializeField] JALSADEXMgr jalsadexMgr;
        
        void Start()
        {
            
        }
    
        void Update()
        {

        }
    }
}
