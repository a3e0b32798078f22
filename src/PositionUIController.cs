/*
 * Shows a position in three text fields and reports whether all three still hold the reset text
 * "0.000".
 */
using UnityEngine;
using TMPro;

public class PositionUIController : MonoBehaviour
{
    [SerializeField] private TMP_InputField _posX;
    [SerializeField] private TMP_InputField _posY;
    [SerializeField] private TMP_InputField _posZ;

    //Inputfield返却用
    public TMP_InputField PosX(){return _posX;}
    public TMP_InputField PosY(){return _posY;}
    public TMP_InputField PosZ(){return _posZ;}

    //ゲームオブジェクトの現在座標とnameMenu座標が初期状態にあるか判別
    public bool InitState {get{ return _posX.text == "0.000" && _posY.text =="0.000" && _posZ.text == "0.000";}}

    public void SetPositionUI(float x, float y, float z)
    {
        // Round keeps at most three decimals and adds no padding, so 1.5 shows as "1.5" and 0
        // shows as "0". After this call InitState is false even for zero.
        _posX.text = string.Format("{0}",System.Math.Round(x, 3));
        _posY.text = string.Format("{0}",System.Math.Round(y, 3));
        _posZ.text = string.Format("{0}",System.Math.Round(z, 3));
    }

    public void InitPositionUI()
    {
        _posX.text = "0.000";
        _posY.text = "0.000";
        _posZ.text = "0.000";
    }
}
