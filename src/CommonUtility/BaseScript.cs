/*
 * Static helpers shared by the other classes, grouped as geometry (slope, world-to-canvas
 * projection), hierarchy work (listing, activating, destroying and walking up children), mouse
 * raycasts against physics and the EventSystem, UI and color helpers, and image file loading. The
 * methods hold no state and mostly stand alone: the list overload of GetRayReflectionPoint calls
 * the layer overload of OnPointerEnteredInUI, LoadSprite builds on LoadTex2D, and Pin gets its
 * colors from GetColorFrom. Every method that reads Camera.main needs an enabled camera tagged
 * MainCamera in the scene.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CommonUtility
{
    public class BaseScript : MonoBehaviour
    {
        /// <summary>
        /// 2点間の傾き
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static float GetSlopeOf(Vector2 p1, Vector2 p2)
        {
            // An exactly vertical pair has no finite slope. PositiveInfinity comes back whether p2
            // is above or below p1, e.g. (1,0) and (1,-5).
            if (p2.x - p1.x == 0)
            {
                return float.PositiveInfinity;
            }
            // Rise over run, e.g. (0,0) and (2,4) give 4 / 2 = 2.
            return (p2.y - p1.y) / (p2.x - p1.x);
        }

        /// <summary>
        /// 座標系の異なる3D空間をキャンバスに投影
        /// </summary>
        /// <param name="vector3"></param>
        /// <param name="canvasRectTransform"></param>
        /// <returns></returns>
        public static Vector2 GetCanvasVector(Vector3 vector3, RectTransform canvasRectTransform)
        {
            Vector2 canvasVector;
            // Goes through screen space first, because the canvas point is taken from a pixel
            // position.
            Vector3 screenPoint = Camera.main.WorldToScreenPoint(vector3);
            // A null camera is what RectTransformUtility expects for a screen-space overlay
            // canvas. The result is relative to the canvas rect's pivot.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, screenPoint, null, out canvasVector);
            return canvasVector;
        }

        /// <summary>
        /// ローカル座標を取得
        /// </summary>
        /// <param name="v"></param>
        /// <param name="targetRect"></param>
        /// <returns></returns>
        public static Vector3 GetWorldLocalPosition(Vector3 v, RectTransform targetRect)
        {
            // Puts the world point into the parent's local space, then subtracts the parent's own
            // local position. The result is therefore shifted by wherever the parent sits inside
            // its own parent.
            return targetRect.parent.InverseTransformPoint(v) - targetRect.parent.localPosition;
        }
    
        /// <summary>
        /// 引数に渡されたGameObjectの全ての子を取得
        /// </summary>
        /// <param name="targetObject"></param>
        /// <returns></returns>
        public static List<GameObject> GetAllChildrenOf(GameObject targetObject)
        {
            List<GameObject> gameObjects = new List<GameObject>();
            
            // GetComponentsInChildren returns the object's own Transform too, so it is filtered
            // out here. The list holds every descendant at any depth that Unity returns, which by
            // default means active ones only.
            var transforms = targetObject.GetComponentsInChildren<Transform>().Where(item => item != targetObject.transform);
            foreach (Transform t in transforms)
            {
                gameObjects.Add(t.gameObject);
            }
            
            return gameObjects;
        }
        
        /// <summary>
        /// 強制的にレイアウトを更新させる関数
        /// </summary>
        /// <param name="transForm"></param>
        public static void UpdateLayOut(Transform transForm)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(transForm as RectTransform);
        }
        
        public static void SetMaterialColor(Material material, Color color)
        {
            // Writes only the "_Color" property, so it has an effect only on shaders that use that
            // name.
            material.SetColor("_Color", color);
        }
        
        public static string WrapText(string str, int point)
        {
            // Strings that already fit in one line of point characters come back unchanged.
            if(str.Length <= point) return str;
            
            // Inserts from the last break back to the first, so earlier insert indices are not
            // moved by the added newline characters. For example, "abcdefghij" with point 4 gets a
            // break at 8 and then at 4: "abcd", "efgh", "ij".
            for (int i = str.Length / point; i > 0; i--)
            {
                str = str.Insert(point * i, System.Environment.NewLine);
            }
            
            return str;
        }

        /// <summary>
        /// mousePositionを用いてRaycastを行い
        /// 反射点の座標を取得
        /// </summary>
        /// <returns></returns>
        public static Vector3 GetRayReflectionPoint()
        {
            Camera cam = Camera.main;
            Vector2 mousePoint = Input.mousePosition;
            // Casts from the camera through the current mouse pixel into the scene. Only physics
            // colliders are found, not UI.
            Ray ray = cam.ScreenPointToRay(mousePoint);
            RaycastHit hitInfo;

            if (Physics.Raycast(ray, out hitInfo))
            {
                return hitInfo.point;
            }

            // Returned when the ray hits no collider.
            return Vector3.zero;
        }
        
        public static GameObject GetRayReflectionPoint(List<GameObject> gameObjects)
        {
            // UIには反応しないように
            List<RaycastResult> hits = new List<RaycastResult>();
            var ped = new PointerEventData(EventSystem.current); ped.position = Input.mousePosition;
            EventSystem.current.RaycastAll(ped, hits);

            // Returns null if anything on layer 5, or any listed object, is under the pointer.
            if (OnPointerEnteredInUI(5))
            {
                return null;
            }
            foreach (var ignoreObj in gameObjects)
            {
                if (hits.Select(x => x.gameObject).Contains(ignoreObj))
                {
                    return null;
                }
            }
            
            Camera cam = Camera.main;
            Vector2 mousePoint = Input.mousePosition;
            Ray ray = cam.ScreenPointToRay(mousePoint);
            RaycastHit hitInfo;
            
            if (Physics.Raycast(ray, out hitInfo))
            {
                // Returns the hit object only after both UI checks have passed, so clicks over
                // blocking UI give null.
                return hitInfo.transform.gameObject; 
            }

            return null;
        }
        
        /// <summary>
        /// motherModel直下までのオブジェクトを返す関数
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="motherModel"></param>
        /// <returns></returns>
        public static GameObject GetParent(GameObject obj, GameObject motherModel)
        {
            // An object without a parent yields null, and the loop below is skipped.
            GameObject partsModel = null;
            if (obj.transform.parent)
            {
                partsModel = obj;
            }
            // Walks up until the current object's parent is motherModel and returns that direct
            // child. For motherModel → A → B → obj the result is A. If obj's parent is already
            // motherModel, obj itself is returned.
            while (partsModel)
            {
                if (partsModel.transform.parent.gameObject != motherModel)
                {
                    partsModel = partsModel.transform.parent.gameObject;
                }
                else
                {
                    break;
                }
            }

            return partsModel;
        }
        
        /// <summary>
        /// 指定したキーが押下されているか
        /// </summary>
        /// <param name="keyCodes"></param>
        /// <returns></returns>
        public static bool IsKey(List<KeyCode> keyCodes)
        {
            // True as soon as any listed key is held this frame. An empty list gives false.
            foreach (var key in keyCodes)
            {
                if (Input.GetKey(key))
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// UIにレイを射線したときにUIが存在するか
        /// </summary>
        /// <param name="uiGameObjects"></param>
        /// <returns></returns>
        public static bool OnPointerEnteredInUI(List<GameObject> uiGameObjects)
        {
            // Only checks on the frame the left button goes down. On every other frame the result
            // is false, even when the pointer rests over a listed object.
            if (Input.GetMouseButtonDown(0))
            {
                List<RaycastResult> hits = new List<RaycastResult>();
                var ped = new PointerEventData(EventSystem.current);
                ped.position = Input.mousePosition;
                EventSystem.current.RaycastAll(ped, hits);

                foreach (var ignoreObj in uiGameObjects)
                {
                    if (hits.Select(x => x.gameObject).Contains(ignoreObj))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// UIにレイを射線したときに指定したレイヤのUIが存在するか
        /// </summary>
        /// <param name="layerNum"></param>
        /// <returns></returns>
        public static bool OnPointerEnteredInUI(int layerNum)
        {
            EventSystem es = EventSystem.current;
            // Without an EventSystem in the scene there is nothing to raycast, so the pointer
            // counts as not over UI.
            if (es == null) return false;
            
            PointerEventData pe = new PointerEventData(es);
            pe.position = Input.mousePosition;
            List<RaycastResult> results = new List<RaycastResult>();
            es.RaycastAll(pe, results);
            
            foreach (var item in results)
            {
                // Compares against every UI element under the pointer, not only the topmost one.
                if (item.gameObject.layer== layerNum)
                {
                    return true;
                }
            }
            
            return false;
        }
        
        /// <summary>
        /// 直下にTextが存在するTransformを持ってくる関数
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static Transform[] GetTextChildren(GameObject parent)
        {
            List<Transform> texts = new List<Transform>();
            
            // Enumerating a Transform visits direct children only, so deeper Text components are
            // not found.
            foreach(Transform child in parent.transform)
            {
                if (child.GetComponent<Text>())
                {
                    texts.Add(child.transform);
                }
            }
            
            return texts.ToArray();
        }
        
        /// <summary>
        /// 引数に指定したGameObjectの全ての子供のオブジェクトをactive/disactiveする関数
        /// </summary>
        /// <param name="parentObject"></param>
        /// <param name="flg"></param>
        public static void SetActiveChildrenOf(GameObject parentObject, bool flg)
        {
            // Only direct children are switched. The parent's own active state is left as it is.
            if (parentObject.transform.childCount <= 0)
            {
                return;
            }
            
            foreach (Transform model in parentObject.transform)
            {
                model.gameObject.SetActive(flg);
            }
        }
        
        /// <summary>
        /// Floatの値のnull判定
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string GetStringOf(float? num)
        {
            // A value present is formatted with float.ToString, so the text follows the current
            // culture.
            return num == null ? "null" : num.ToString();
        }
        
        /// <summary>
        /// 引数に指定されたGameObjectの子オブジェクトを消去する関数
        /// </summary>
        /// <param name="transform"></param>
        public static void DeleteChildrenOf(Transform transform)
        {
            if (transform.childCount <= 0)
            {
                return;
            }
            
            foreach (Transform model in transform)
            {
                // Destroy takes effect at the end of the frame, so the children stay in the
                // hierarchy while this loop runs.
                Destroy(model.gameObject);
            }
        }
        
        /// <summary>
        /// 子オブジェクトを非表示
        /// アニメーションを行うために使用
        /// </summary>
        /// <param name="transform"></param>
        public static void SetDisAcitiveChildrenOf(Transform transform)
        {
            if (transform.childCount <= 0)
            {
                return;
            }
            
            foreach (Transform t in transform)
            {
                // Same effect as SetActiveChildrenOf(obj, false), but takes a Transform.
                t.gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// UIの入力可能状態を変更
        /// </summary>
        /// <param name="gameObj">変更したいUIが大本にあるGameObject</param>
        /// <param name="flg"></param>
        public static void SetInteractiveChildrenOf(GameObject gameObj, bool flg)
        {
            // Picks up every Button in the whole subtree, including one on gameObj itself, not
            // just direct children.
            Button[] btns = gameObj.GetComponentsInChildren<Button>();

            foreach (var btn in btns)
            {
                btn.interactable = flg;
            }
        }
        
        /// <summary>
        /// HTMLカラーコードから色を取得
        /// </summary>
        /// <param name="hexCode"></param>
        /// <returns></returns>
        public static Color GetColorFrom(string hexCode)
        {
            if (ColorUtility.TryParseHtmlString(hexCode, out var color))
            {
                return color;
            }
            // Any string TryParseHtmlString rejects, including null or empty, falls back to black.
            return Color.black;
        }
        
        /// <summary>
        /// 画像データを読み込み
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Sprite LoadSprite (string path)
        {
            //テクスチャを用意
            Texture2D texture2D = LoadTex2D(path);
            
            if (texture2D == null)
            { 
                return null;
            }

            // A pivot of Vector2.zero places the sprite's origin at its bottom-left corner, and
            // the rect covers the whole texture.
            return Sprite.Create(
                texture2D,
                new Rect(0, 0, texture2D.width, texture2D.height),
                Vector2.zero);
        }
        
        /// <summary>
        /// 画像ファイルからテクスチャを読み込み
        /// </summary>
        /// <param name="path"></param>
        /// <param name="_width"></param>
        /// <param name="_height"></param>
        /// <param name="_setWrapMode"></param>
        /// <returns></returns>
        public static Texture2D LoadTex2D(string path, int _width = 1, int _height = 1, bool _setWrapMode = true)
        {
            try
            {
                using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
                using (BinaryReader reader = new BinaryReader(fileStream))
                {
                    // The width and height here are only placeholders. LoadImage replaces them
                    // with the dimensions of the decoded image.
                    Texture2D tex = new Texture2D(_width, _height);
                    if (_setWrapMode)
                    {
                        tex.wrapMode = TextureWrapMode.Clamp;
                    }
                    
                    // Reads the whole file into memory in one call and decodes it as a PNG or JPG
                    // image.
                    tex.LoadImage(reader.ReadBytes((int)reader.BaseStream.Length));
                    return tex;
                }
            }
            catch (Exception e)
            {
                // Every failure, such as a missing file or a locked path, is logged and reported
                // to the caller as null.
                Debug.LogError(e);
                return null;
            }
        }
    }
}
