/*
 * A probe marker whose own unlit material shows the snapping state: red while snapped, green
 * otherwise. Each Update it rescales itself so its on-screen size stays about constant. In
 * perspective the scale grows with the camera distance, clamped to the clip planes; in
 * orthographic it grows with orthographicSize. The material made in Awake belongs to this instance
 * and is destroyed with it.
 */
using UnityEngine;

namespace debrisEye
{
    /// <summary>
    /// 測定環境中での評価位置を３次元的に表示するオブジェクト
    /// これを移動但し環境の距離計算を行うことで評価に役立てる
    /// (位置取りしやすい中心軸に頂点が来るように3つ穴の空いた球体)
    /// </summary>
    public class Probe3D : MonoBehaviour
    {
        [SerializeField] float _orgSize = 0.05f;
        [SerializeField] float _orgOrthoSize = 0.05f;
        
        Material _material;
        
        public void Visible(bool v) => gameObject.SetActive(v);
        public void SetPosition(Vector3 pos) => transform.position = pos;
        public Vector3 GetPosition()=> transform.position;
        
        /// <summary>
        /// ターゲットにスナップするとき赤色に表示
        /// </summary>
        /// <param name="isSnap"></param>
        public void Snapping(bool isSnap)
        {
            SetColor(isSnap ? Color.red : Color.green);
        }
        
        public void SetColor(Color c)
        {
            _material.SetColor("_Color", c);
        }

        void Awake()
        {
            // アセットの形状共有のため材質をコピー
            _material = new Material(Shader.Find("Unlit/Color"));
            GetComponent<MeshRenderer>().material = _material;
            SetColor(Color.white);
            // Overrides the white just set, so the probe starts out green.
            Snapping(false);
        }

        void Update()
        {
            if (!Camera.main.orthographic)
            {
                // プロジェクションが正射影でない場合は、距離に応じてサイズを調整
                float d = (Camera.main.transform.position - transform.position).magnitude;
                d = Mathf.Clamp(d, Camera.main.nearClipPlane,Camera.main.farClipPlane);
                // For example, _orgSize 0.05 at a distance of 10 gives a scale of 0.5 on each
                // axis.
                transform.localScale = _orgSize * d * Vector3.one;
            }
            else
            {
                // プロジェクションが正射影のとき。
                // orthographicSize = Frustumの高さの半分
                float orthoSize = Camera.main.orthographicSize;
                // For example, _orgOrthoSize 0.05 with orthographicSize 4 gives a scale of 0.2.
                transform.localScale = _orgOrthoSize * orthoSize * Vector3.one;
            }
        }

        /// <summary>
        /// Releases the material made in Awake, which goes with no asset.
        /// </summary>
        void OnDestroy()
        {
            Destroy(_material);
        }

        /// <summary>
        /// オブジェクトを削除
        /// </summary>
        /// <param name="delay">削除までの遅延(秒)</param>
        public void Remove(float delay = 0f)
        {
            // With the default delay of 0 the object is removed at the end of the current frame.
            Destroy(gameObject, delay);
        }
    }
}
