/*
 * Turns picked world positions into measurements of area, polygon, polyline length, angle,
 * two-point length and height. Each Plot call takes the current hit point and moves a preview
 * guide line toward it. On a click or laser push it commits the point to an edge line and
 * refreshes the extras for its mode: a filled polygon, an angle arc, axis component lines or a
 * height marker. A value label shows the result. It is created through an injected factory only
 * when a parent for it is known, so every label step is guarded against null. Construct and one
 * InitVertexController overload must run before plotting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Collections.Generic;
using System.Linq;
using JALSADEX;
using VContainer;
using debrisEye;
using debrisEye.VR;

/// <summary>
/// Pins an object to a world position in screen space. SetPosition only stores the point; nothing
/// moves until the next LateUpdate.
/// </summary>
public class Vertex : MonoBehaviour
    {
        private Vector3 _position;
        private Vector3 _offset;

        public void SetPosition(Vector3 v)
        {
            _position = v;
        }

        /// <summary>
        /// LateUpdate runs after every Update, so the projection uses this frame's camera pose. The
        /// result is in pixels, with z holding the distance from the camera.
        /// </summary>
        private void LateUpdate()
        {
            transform.position = Camera.main.WorldToScreenPoint(_position + _offset);
        }
    }

    /// <summary>
    /// Holds the drawn pieces of one measurement. Every Plot method shares _edgeLine and _guideLine
    /// and reads their vertex counts to decide which step comes next.
    /// </summary>
    public class VertexController : MonoBehaviour
    {
        /// <summary>
        /// Probe objects placed at end points. ClearProbes destroys them, and Show and Hide toggle
        /// them.
        /// </summary>
        private List<GameObject> _endPointList = new List<GameObject>();
        /// <summary>
        /// Committed vertices of the measurement. Their count drives each Plot method's state, and
        /// Vertices forwards to them.
        /// </summary>
        [SerializeField] private MeshedLine _edgeLine;
        /// <summary>
        /// Preview line. In polygon modes it has three vertices: first committed vertex, cursor,
        /// last committed vertex. In the other modes it has two: anchor and cursor.
        /// </summary>
        [SerializeField] private MeshedLine _guideLine;
        [SerializeField] private Polygon _polygon;
        /// <summary>
        /// Axis-aligned legs of a length measurement drawn by ShowLineElement; they are initialised
        /// only in LENGTH mode.
        /// </summary>
        [SerializeField] private MeshedLine _elemLineX, _elemLineY, _elemLineZ;
        /// <summary>
        /// Arc marking the angle between the two arms in angle mode.
        /// </summary>
        [SerializeField] private MeshedLine _arcLine;
        /// <summary>
        /// Value label. It is null when no value parent has been given, and every use checks it
        /// first.
        /// </summary>
        private MeasurementValues _measurementValues;

        private Transform _vertexUIParent;
        /// <summary>
        /// Height marker and the parent the value label is created under; each keeps its earlier
        /// value when Init is given null.
        /// </summary>
        private GameObject _heightCube, _valueParent;
        /// <summary>
        /// Canvas rect that CalcSlope uses to turn the length label.
        /// </summary>
        private RectTransform _canvas;

        /// <summary>
        /// When true, the polygon and length modes skip the pointer-over-UI check.
        /// </summary>
        private bool _isVRMode;
        private LaserPointer _laserPointer;
        private Probe3DFactory _probe3DFactory;
        private MonoBehaviourFactory<MeasurementValues> _measurementValuesFactory;
        public List<Vector3> Vertices => _edgeLine.Vertices;

        /// <summary>
        /// VContainer method injection: the container calls this with the laser pointer and the
        /// factories for probes and the value label.
        /// </summary>
        [Inject]
        public void Construct(LaserPointer laserPointer, Probe3DFactory probe3DFactory, MonoBehaviourFactory<MeasurementValues> measurementValuesFactory){
            _probe3DFactory = probe3DFactory;
            _laserPointer = laserPointer;
            _measurementValuesFactory = measurementValuesFactory;
        }

        public void ShowGuideLine()
        {
            _guideLine.enabled = true;
        }

        public void HideGuideLine()
        {
            _guideLine.enabled = false;
        }

        private void Awake()
        {
            // Looked up by object name once at Awake, so an object named PinCanvas with a
            // RectTransform must already exist in the scene.
            _canvas = GameObject.Find("PinCanvas").GetComponent<RectTransform>();
        } 

        /// <summary>
        /// Full set-up for a new measurement in the given mode. It initialises the lines for that
        /// mode, creates and hides a value label if a parent is known, and empties vertexUIParent
        /// of its old children.
        /// </summary>
        public void InitVertexController(Transform vertexUIParent, GameObject value, GameObject heightCube, MeasureController.MeasureMode measureMode, bool isVRMode = false)
        {
            _isVRMode = isVRMode;
            _vertexUIParent = vertexUIParent;
            _edgeLine.Init(measureMode);

            // Area mode gets the AREA_GUIDE style for its three-vertex guide; all other modes use
            // LINE_GUIDE.
            if (measureMode == MeasureController.MeasureMode.AREA)
            {
                _guideLine.Init(MeasureController.MeasureMode.AREA_GUIDE);
            }
            else
            {
                _guideLine.Init(MeasureController.MeasureMode.LINE_GUIDE);
            }

            _polygon.Init();
            // The axis component lines are only used for length, so they stay uninitialised in
            // other modes.
            if (measureMode == MeasureController.MeasureMode.LENGTH)
            {
                _elemLineX.Init(measureMode);
                _elemLineY.Init(measureMode);
                _elemLineZ.Init(measureMode);
            }
            _arcLine.Init(MeasureController.MeasureMode.ARC);

            // A null value keeps the previous parent, so a later call without one still creates a
            // label under the old parent.
            if (value)
            {
                _valueParent = value;
            }

            if(_valueParent)
            {
                // Each call made while a parent is known creates a new label through the factory.
                _measurementValues = _measurementValuesFactory.Create(_valueParent.transform);
                _measurementValues.Visible(false);
            }

            SetMeasureValuesActive(false);
        
            if (heightCube)
            {
                _heightCube = heightCube;
            }

            // Removes the children left under the UI parent by the previous measurement.
            CommonUtility.BaseScript.DeleteChildrenOf(vertexUIParent);
        }
        
        /// <summary>
        /// Lighter set-up with no UI parent and no value label. Only the edge line, an area-style
        /// guide and the polygon are initialised, so every label step in the Plot methods is
        /// skipped.
        /// </summary>
        public void InitVertexController(MeasureController.MeasureMode measureMode, bool isVRMode = false)
        {
            _isVRMode = isVRMode;

            _vertexUIParent = null;
            _edgeLine.Init(measureMode);
            _guideLine.Init(MeasureController.MeasureMode.AREA_GUIDE);
            _polygon.Init();

            _measurementValues = null;
        }

        private void SetMeasureValuesActive(bool isActive)
        {
            if (_measurementValues)
            {
                _measurementValues.Visible(isActive);
            }
        }

        /// <summary>
        /// Raycasts the current mouse position through the EventSystem and reports whether any hit
        /// is on layer 5, Unity's built-in UI layer. With no EventSystem it returns false, so
        /// clicks are not blocked.
        /// </summary>
        private bool OnPointerEnteredInUI()
        {
            var current = EventSystem.current;
            if (current == null) return false;
            var ped = new PointerEventData(current);
            ped.position = Input.mousePosition;
            var results = new List<RaycastResult>();
            current.RaycastAll(ped, results);

            foreach (var result in results)
            {
                if(result.gameObject.layer == 5)
                {
                    return true;
                }
            }

            return false;
        }

        public bool PlotArea(Vector3 pickedPos)
        {
            return PlotPolygonMode(true, pickedPos);
        }
        public bool PlotPolygon(Vector3 pickedPos)
        {
            return PlotPolygonMode(false, pickedPos);
        }

        /// <summary>
        /// Shared by PlotArea and PlotPolygon. A click or laser push appends a vertex, and a
        /// right-button release removes the last one. The polygon and its area label are refreshed
        /// on every call. Returns false only when the laser pointer cancels, after clearing the
        /// guide.
        /// </summary>
        private bool PlotPolygonMode(bool isAreaMode,Vector3 pickedPos)
        {
            // VRで線を引いてる途中に障害物が途中で挟まった時に、撤回できないのがいやだったので追加しました
            if (_laserPointer.Cancel())
            {
                _guideLine.Clear();
                return false;
            }

            // 点を置いていくごとに、線の終点を決める(一個前のコードは、点を置いて行ったりできなかったので、置いて行けるようにしました)
            if (_guideLine.VertexCount == 3)
            {
                // Slot 1 is the cursor end. With three guide vertices the preview runs first
                // vertex, cursor, last vertex, showing both edges the next point would form.
                _guideLine.UpdateVertex(1, pickedPos);
            }

            if (Input.GetMouseButtonDown(0) || _laserPointer.Push())
            {
                // On the desktop, clicks that land on UI are ignored, so pressing a panel button
                // does not also place a vertex.
                if (OnPointerEnteredInUI() && !_isVRMode) // VRのときはPointerEnteredInUIの処理は通さないようにしてます。創薬展のときに支障が出た場合は適宜調整していただけると良いかと思います。
                {
                    return true;
                }

                // Vector3.zero stands for no hit here, as in AddPointToMeasurementLine, so it
                // never becomes a vertex.
                if (pickedPos == Vector3.zero)
                {
                    return true;
                }

                _edgeLine.AddVertex(pickedPos);

                // The first vertex fills all three guide slots with the same point, so the preview
                // starts as a line from that point to the cursor.
                if (_edgeLine.VertexCount == 1)
                {
                    _guideLine.Clear();
                    _guideLine.AddVertices(new Vector3[]{ pickedPos, pickedPos, pickedPos});
                }
                else
                {
                    // Later vertices rewrite slots 0 and 2 to the first and newest committed
                    // vertices. Slot 1 takes the click point and follows the cursor again on the
                    // next call.
                    _guideLine.UpdateVertex(0, _edgeLine.Vertices[0]);
                    _guideLine.UpdateVertex(1, pickedPos);
                    _guideLine.UpdateVertex(2, _edgeLine.Vertices[_edgeLine.VertexCount - 1]);
                }
            }

            // 最後の一点を消す処理を追加
            else if (Input.GetMouseButtonUp(1))
            {
                // Undoing the only vertex clears everything, including the polygon. With more
                // vertices, only the last is dropped and guide slot 2 moves to the new last
                // vertex.
                if (_edgeLine.VertexCount == 1)
                {
                    _edgeLine.Clear();
                    _guideLine.Clear();
                    _polygon.Clear();
                }
                else if (_edgeLine.VertexCount > 1)
                {
                    _edgeLine.RemoveLastVertex();
                    _guideLine.UpdateVertex(2, _edgeLine.LatestPosition);
                }
            }

            // Rebuilt on every call so the fill follows each add and undo.
            _polygon.BuildPolygon(_edgeLine.Vertices);

            // The area label needs at least three vertices; with fewer it is hidden.
            if (_edgeLine.VertexCount >= 3)
            {
                if (_measurementValues)
                {
                    _measurementValues.Visible(true);
                    // The sign puts the label 0.1 units off the centroid on the camera's side.
                    // Example: if Direction points along the camera's forward, the dot is positive
                    // and the sign is 1, so the label moves against Direction, toward the camera.
                    // If Direction faces the camera, the sign is -1 and the label moves along
                    // Direction, again toward the camera.
                    float cameraForwardSign = Mathf.Sign(Vector3.Dot(Camera.main.transform.forward, _polygon.Direction));
                    _measurementValues.SetPosition(_polygon.Centroid - _polygon.Direction * cameraForwardSign * 0.1f);
                    _measurementValues.SetArea(_polygon.Area);
                }
            }
            else
            {
                if(_measurementValues)
                    _measurementValues.Visible(false);
            }

            return true;
        }
        
        /// <summary>
        /// Polyline length mode. A mouse release or laser push appends a vertex and restarts a
        /// two-vertex guide at it. From the second vertex on, the label shows the total length at
        /// the newest vertex. Here the pointer-over-UI check also applies in VR. A right-button
        /// release undoes the last vertex, or clears everything when only one is left.
        /// </summary>
        public bool PlotVertexForPointLine(Vector3 pickedPos)
        {
            if(_laserPointer.Cancel())
            {
                _guideLine.Clear();
                return false;
            }

            if(_guideLine.VertexCount == 2)
            {
                _guideLine.UpdateVertex(1, pickedPos);
            }

            if (Input.GetMouseButtonUp(0) || _laserPointer.Push())
            {
                if (OnPointerEnteredInUI())
                {
                    return true;
                }

                _edgeLine.AddVertex(pickedPos);
                _guideLine.Clear();
                _guideLine.AddVertices(new Vector3[]{ pickedPos, pickedPos});

                if(_edgeLine.VertexCount > 1)
                {
                    showValue(_edgeLine.LatestPosition);
                }
                else
                {
                    // After the first vertex the guide is switched off; showValue turns it back on
                    // once a second vertex exists.
                    _guideLine.enabled = false;
                }
            }
            else if (Input.GetMouseButtonUp(1))
            {
                if (_edgeLine.VertexCount > 1)
                {
                    _edgeLine.RemoveLastVertex();
                    showValue(_edgeLine.LatestPosition);
                    _guideLine.UpdateVertex(0, _edgeLine.LatestPosition);
                }
                else if (_edgeLine.VertexCount == 1)
                {
                    _edgeLine.Clear();
                    _guideLine.Clear();
                    if(_measurementValues)
                        _measurementValues.Visible(false);
                }
            }

            // Local helper shared by the add and undo branches. It moves the guide's anchor to p
            // and places the label there with the length from CalcLength, discarding the slope
            // output.
            void showValue(Vector3 p)
            {
                _guideLine.Vertices[0] = p;
                if (_measurementValues)
                {
                    _measurementValues.Visible(true);
                    _measurementValues.SetPosition(p);
                    _measurementValues.SetLength(_edgeLine.CalcLength(out _));
                }
                _guideLine.enabled = true;
            }

            return true;
        }

        private void RemoveLastEndPoint()
        {
            GameObject lastProbe = _endPointList.LastOrDefault();
            if (lastProbe)
            {
                _endPointList.Remove(lastProbe);
                Destroy(lastProbe);
            }
        }
        
        /// <summary>
        /// Three-click angle mode: the first click sets one arm end, the second the corner, the
        /// third the other arm end. The third click builds the arc and shows the angle at the
        /// corner. A fourth click clears the finished angle and counts as a new first click.
        /// Returns false only on a laser cancel.
        /// </summary>
        public bool PlotVertexForAngle(Vector3 pickedPos)
        {
            if(_laserPointer.Cancel())
            {
                _guideLine.Clear();
                return false;
            }

            if(_guideLine.VertexCount == 2)
            {
                _guideLine.UpdateVertex(1, pickedPos);
            }

            if (Input.GetMouseButtonDown(0) || _laserPointer.Push())
            {
                if (OnPointerEnteredInUI())
                {
                    return true;
                }

                if (pickedPos == Vector3.zero)
                {
                    return true;
                }

                // 計測中にはなかったけど違和感があったので追加
                if(_edgeLine.VertexCount == 3)
                {
                    // A completed angle is wiped, including the children under the UI parent, so
                    // the switch below sees zero vertices and treats this click as a new start.
                    _arcLine.Clear();
                    _edgeLine.Clear();
                    _guideLine.Clear();

                    if (_measurementValues)
                    {
                        _measurementValues.Visible(false);
                    }

                    CommonUtility.BaseScript.DeleteChildrenOf(_vertexUIParent);
                }

                switch(_edgeLine.VertexCount)
                {
                    case 0:
                        _edgeLine.AddVertex(pickedPos);
                        _guideLine.AddVertices(new Vector3[]{ pickedPos, pickedPos });
                        break;
                    case 1:
                        // The corner is now placed; the old arc is cleared and the guide restarts
                        // from the corner toward the cursor.
                        _edgeLine.AddVertex(pickedPos);
                        _arcLine.Clear();
                        _guideLine.Clear();
                        _guideLine.AddVertices(new Vector3[]{ pickedPos, pickedPos });
                        break;
                    case 2:
                        _edgeLine.AddVertex(pickedPos);
                        _guideLine.Clear();
                        // The arc radius is half the shorter arm, so the arc fits on both arms.
                        // Example: arms of 4 and 2 units give r = 0.5 × 2 = 1.
                        float r = 0.5f * Mathf.Min(
                            Vector3.Distance(_edgeLine.Vertices[1], _edgeLine.Vertices[0]),
                            Vector3.Distance(_edgeLine.Vertices[2], _edgeLine.Vertices[1])
                        );
                        // Vertices[1] is passed first as the corner, with the two arm ends after
                        // it.
                        _arcLine.BuildArcLine(
                            _edgeLine.Vertices[1],
                            _edgeLine.Vertices[0],
                            _edgeLine.Vertices[2],
                            2,
                            r
                        );

                        if (_measurementValues)
                        {
                            _measurementValues.Visible(true);
                            _measurementValues.SetPosition(_edgeLine.Vertices[1]);
                            _measurementValues.SetAngle(_edgeLine.CalcAngle());
                        }
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Loads an existing polygon. The fill is built from vs, and the edge line is reset to AREA
        /// mode and filled with the same points. The guide is left untouched.
        /// </summary>
        public void InitPlotVertexForPolygon(List<Vector3> vs)
        {
            _polygon.BuildPolygon(vs);
            _edgeLine.Init(MeasureController.MeasureMode.AREA);
            _edgeLine.AddVertices(vs);
        }

        /// <summary>
        /// Height mode. A left click outside UI moves the height marker to pickedPos and shows it.
        /// The label reads the world y coordinate, for example 1.5 for a hit at (2, 1.5, 3). Only
        /// the mouse is read, not the laser, and heightCube must have been given to the full Init.
        /// </summary>
        public void PlotVertexForHeight(Vector3 pickedPos)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (OnPointerEnteredInUI())
                {
                    return;
                }

                _heightCube.transform.position = pickedPos;
                _heightCube.GetComponent<MeshRenderer>().enabled = true;

                var height = pickedPos.y;

                if (_measurementValues){
                    _measurementValues.Visible(true);
                    _measurementValues.SetPosition(pickedPos);
                    _measurementValues.SetLength(height);
                }
            }
        }

        /// <summary>
        /// Destroys each probe object placed at end points.
        /// </summary>
        public void ClearProbes()
        {
            foreach(GameObject prb in _endPointList)
            {
                Object.Destroy(prb);
            }
        }

        /// <summary>
        /// Empties every line, the polygon and the probes, but leaves the value label's visibility
        /// as it is.
        /// </summary>
        public void Clear()
        {
            //VertexUIParentの削除はMeasureControllerか呼び元で消すことなので削除しない

            _edgeLine.Clear();
            _guideLine.Clear();
            _polygon.Clear();
            _elemLineX.Clear();
            _elemLineY.Clear();
            _elemLineZ.Clear();
            _arcLine.Clear();
            
            ClearProbes();

        }

        /// <summary>
        /// Drops only the fill and probes; the edge and guide lines keep their vertices.
        /// </summary>
        public void ClearPolygon()
        {
            _polygon.Clear();
            ClearProbes();
        }

        /// <summary>
        /// Removes only the preview; committed vertices and the label stay.
        /// </summary>
        public void EndPlot()
        {
            _guideLine.Clear();
        }

        /// <summary>
        /// Two-click length mode. The first click starts a line with a cursor preview. The second
        /// fixes the end and shows length, slope and the X, Y and Z legs. A third click clears that
        /// result and starts a new line in the same call.
        /// </summary>
        public void PlotVertexForLength(Vector3 pickedPos)
        {

            //2つ目以降の点をプレビュー表示する
            if(_guideLine.VertexCount == 2)
            {
                _guideLine.UpdateVertex(1, pickedPos);
			}

			// While a finished line exists, the label is re-pivoted on every call from the line's
			// slope on the canvas, so it stays aligned as the camera moves.
			if(_edgeLine.VertexCount == 2 && _measurementValues)
			{
				//3Dラベルを回転させる
				_measurementValues.SetPivot(_edgeLine.CalcSlope(_canvas));
			}

            // 左クリックか、VRの決定ボタンが押された
            if (Input.GetMouseButtonDown(0) || _laserPointer.Push())
            {
                if (OnPointerEnteredInUI() && !_isVRMode)
                {
                    return;
                }

                if (pickedPos == Vector3.zero)
                {
                    return;
                }

                // 新規計測点か、計測が終了したか
                if(_edgeLine.VertexCount == 2) // 計測が終了した
                {
                    // 線を消す
                    _edgeLine.Clear();

                    if (_measurementValues)
                    {
                        // Distanceを隠す
                        _measurementValues.Visible(false);
                    }
                    // 点表示を削除する
                    ClearProbes();

                    // 計測終了
                    _guideLine.Clear();
                    _guideLine.enabled = false;
                }

                // After the reset above the count is 0, so the same click reaches this branch and
                // becomes the start of the next measurement.
                if(_edgeLine.VertexCount == 0) // 新規計測点の場合
                {
                    // 始点を計測ラインに追加する
                    AddPointToMeasurementLine(pickedPos);
                    // Legs left from the previous result are removed when a new start is placed.
                    ClearLineElement();

                    // Two copies of the start point: slot 0 stays as the anchor and slot 1 follows
                    // the cursor.
                    _guideLine.AddVertex(pickedPos);
                    _guideLine.AddVertex(pickedPos);
                    _guideLine.enabled = true;
                }
                else // 三次元位置情報が入っている場合は終点とみなす
                {
                    // 終点を計測ラインに追加する
                    AddPointToMeasurementLine(pickedPos);

                    // 線を表示する
                    ShowLengthValue(_edgeLine);
                    _guideLine.Clear();
                    _guideLine.enabled = false;
                }
            }
        }

        /// <summary>
        /// Places the label at the line's centroid with its length and slope, then draws the legs.
        /// With no label, neither the label nor the legs are touched.
        /// </summary>
        private void ShowLengthValue(MeshedLine seg)
        {
            SetMeasureValuesActive(true);

            if (_measurementValues == null)
            {
                return;
            }

            _measurementValues.SetPosition(seg.CalcCentroid());

            float length = seg.CalcLength(out Vector3 slope);
            _measurementValues.SetLength(length, slope);

            _measurementValues.Visible(true);
            ShowLineElement();
        }

        /// <summary>
        /// Splits the line into three axis-aligned legs joined end to end: X first, then Y, then Z.
        /// Example: from (0,0,0) to (3,4,5), X runs to (3,0,0), Y to (3,4,0) and Z to (3,4,5).
        /// Needs two edge vertices.
        /// </summary>
        private void ShowLineElement()
        {
            var p0 = _edgeLine.Vertices[0];
            var delta = _edgeLine.Vertices[1] - _edgeLine.Vertices[0];

            _elemLineX.Clear();
            _elemLineX.AddVertex(p0);
            _elemLineX.AddVertex(p0 + new Vector3(delta.x, 0f, 0f));

            _elemLineY.Clear();
            _elemLineY.AddVertex(p0 + new Vector3(delta.x, 0f, 0f));
            _elemLineY.AddVertex(p0 + new Vector3(delta.x, delta.y, 0f));

            _elemLineZ.Clear();
            _elemLineZ.AddVertex(p0 + new Vector3(delta.x, delta.y, 0f));
            _elemLineZ.AddVertex(p0 + delta);
        }

        private void ClearLineElement()
        {
           _elemLineX.Clear();
           _elemLineY.Clear();
           _elemLineZ.Clear();
        }

        private void AddEndPoint(Vector3 pos)
        {
            var probe = _probe3DFactory.Create(_vertexUIParent);
            probe.SetPosition(pos);
            _endPointList.Add(probe.gameObject);
        }

        /// <summary>
        /// Only real hits are added; a zero position leaves the line unchanged.
        /// </summary>
        private void AddPointToMeasurementLine(Vector3 rayPoint)
        {
            // RayPointがどうしようもなくなったときにVector3.zeroが来る
            if(rayPoint != Vector3.zero)
            {
                _edgeLine.AddVertex(rayPoint);
            }
        }

        /// <summary>
        /// Centroid as last computed by BuildPolygon.
        /// </summary>
        public Vector3 PolygonCenter()
        {
            return _polygon.Centroid;
        }

        public void Visibility(bool b)
        {
            if (b)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// Shows every line, the polygon and each probe; the value label is not included.
        /// </summary>
        public void Show()
        {
            _edgeLine.Show();
            _guideLine.Show();
            _polygon.Show();
            _elemLineX.Show();
            _elemLineY.Show();
            _elemLineZ.Show();
            _arcLine.Show();

            foreach (GameObject item in _endPointList)
            {
                item.SetActive(true);
            }
        }

        /// <summary>
        /// Mirror of Show; the label keeps its own visibility.
        /// </summary>
        public void Hide()
        {
            _edgeLine.Hide();
            _guideLine.Hide();
            _polygon.Hide();
            _elemLineX.Hide();
            _elemLineY.Hide();
            _elemLineZ.Hide();
            _arcLine.Hide();

            foreach (GameObject item in _endPointList)
            {
                item.SetActive(false);
            }
        }
    }
