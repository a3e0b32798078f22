using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace debrisEye
{
    /// <summary>
    /// Line mesh drawn from a list of points, with the segment pattern set by the measure mode
    /// given to Init. Init must run before any add, remove or update, since the list and the mesh
    /// are created there.
    /// </summary>
    [RequireComponent(typeof(MeshFilter))]
    public class MeshedLine : MonoBehaviour
    {
        Mesh _mesh;
        List<Vector3> _vertices;
        MeasureController.MeasureMode _measureMode;

        /// <summary>
        /// 格納されている頂点の数
        /// </summary>
        public int VertexCount => _vertices.Count;
        /// <summary>
        /// Throws when no point has been added.
        /// </summary>
        public Vector3 LatestPosition => _vertices[_vertices.Count - 1];
        public List<Vector3> Vertices => _vertices;

        public void Init(MeasureController.MeasureMode mode)
        {
            _measureMode = mode;
            // The points are written into the mesh as local coordinates, so the object sits at the
            // origin to make them match world positions.
            transform.position = Vector3.zero; //これやっとかないとスクリーンにいるときとvr時で差が出る
            _vertices = new List<Vector3>();
            _mesh = new Mesh();
            GetComponent<MeshFilter>().mesh = _mesh;
            return;
        }

        /// <summary>
        /// 線を可視化する
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 線を非可視化する
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Plain mean of the points, not an area centroid: (0,0,0), (2,0,0), (2,2,0) gives (1.33,
        /// 0.67, 0). With no points it divides by zero.
        /// </summary>
        public Vector3 CalcCentroid()
        {
            Vector3 total = _vertices.Aggregate(Vector3.zero, (sum, p) => sum + p);
            return total / _vertices.Count;
        }

        /// <summary>
        /// Uses only the first two points, so it needs at least two.
        /// </summary>
        public float CalcSlope(RectTransform canvas)
        {
            var pos0 = _vertices[0];
            var pos1 = _vertices[1];

            Vector2 v0 = CommonUtility.BaseScript.GetCanvasVector(pos0, canvas);
            Vector2 v1 = CommonUtility.BaseScript.GetCanvasVector(pos1, canvas);
            return CommonUtility.BaseScript.GetSlopeOf(v0, v1);
        }

        /// <summary>
        /// Angle in degrees, 0 to 180, at the second point between the rays to the first and third
        /// points. (1,0,0), (0,0,0), (0,1,0) gives 90. Needs three points.
        /// </summary>
        public float CalcAngle()
        {
            var pos0 = _vertices[0];
            var pos1 = _vertices[1];
            var pos2 = _vertices[2];

            Vector3 v0 = (pos0 - pos1).normalized;
            Vector3 v1 = (pos2 - pos1).normalized;
            return Vector3.Angle(v0, v1);
        }

        /// <summary>
        /// elem is filled only in LENGTH mode, as the absolute per-axis difference of the first two
        /// points: (0,0,0) to (3,-4,0) gives 5 and (3,4,0). POINT_LINE sums every segment and other
        /// modes return 0.
        /// </summary>
        public float CalcLength(out Vector3 elem)
        {
            float length = 0;
            elem = Vector3.zero;
            Vector3 elemDirection;
            switch (_measureMode)
            {
                case MeasureController.MeasureMode.LENGTH:
                    elemDirection = (_vertices.Count > 1) ? _vertices[1] - _vertices[0] : Vector3.zero;
                    length = (_vertices.Count > 1) ? Vector3.Distance(_vertices[1], _vertices[0]) : 0;
                    elem = new Vector3(Mathf.Abs(elemDirection.x), Mathf.Abs(elemDirection.y), Mathf.Abs(elemDirection.z));
                    break;
                case MeasureController.MeasureMode.POINT_LINE:
                    for (var n = 1; n < _vertices.Count; n++)
                    {
                        length += Vector3.Distance(_vertices[n - 1], _vertices[n]);
                    }
                    break;
                case MeasureController.MeasureMode.ANGLE:
                    //angleはCalcAngle
                    break;
            }
            return length;
        }

        /// <summary>
        /// div is the step in degrees. 90 degrees with div 10 gives 9 points, with t going from 0
        /// to 1 in eighths, so both ends lie on the rays at radius from o. An angle that rounds to
        /// one step gives the single point on the first ray. The points are appended to any
        /// already stored.
        /// </summary>
        public void BuildArcLine(Vector3 o, Vector3 p0, Vector3 p1, int div, float radius)
        {
            var v0 = (p0 - o).normalized;
            var v1 = (p1 - o).normalized;
            var dn = Mathf.RoundToInt(Vector3.Angle(v0, v1) / div);


            AddVertices(
                Enumerable
                .Range(0, dn)
                .Select(n => o + (Vector3.Slerp(v0, v1, (float)n / Mathf.Max(1, dn - 1)) * radius))
                .ToList()
            );
        }

        /// <summary>
        /// MeshTopology.Lines reads the indices in pairs, one pair per segment. LENGTH, LINE_GUIDE
        /// and ARC pair neighbours as (0,1), (2,3), leaving out an odd last point. ANGLE and
        /// AREA_GUIDE form one or two segments meeting at point 1 and give null for other counts.
        /// POINT_LINE chains every neighbour, and AREA also joins the last point back to 0.
        /// </summary>
        int[] BuildIndices()
        {
            int[] indexList = null;
            switch (_measureMode)
            {
                case MeasureController.MeasureMode.LENGTH:
                case MeasureController.MeasureMode.LINE_GUIDE:
                case MeasureController.MeasureMode.ARC:
                    indexList = Enumerable.Range(0, _vertices.Count - _vertices.Count % 2).ToArray();
                    break;
                case MeasureController.MeasureMode.ANGLE:
                case MeasureController.MeasureMode.AREA_GUIDE:
                    if (_vertices.Count == 2) indexList = new int[] { 0, 1 };
                    else if (_vertices.Count == 3) indexList = new int[] { 0, 1, 1, 2 };
                    break;
                case MeasureController.MeasureMode.POINT_LINE:
                    indexList = Enumerable.Range(0, Mathf.Max(0, _vertices.Count - 1)).SelectMany(n => new int[] { n, n + 1 }).ToArray();
                    break;
                case MeasureController.MeasureMode.AREA:
                    indexList = Enumerable.Range(0, _vertices.Count).SelectMany(n => new int[] { n, (n + 1) % _vertices.Count }).ToArray();
                    break;
            }

            return indexList;
        }

        public void RemoveLastVertex()
        {
            // Removing from an empty line does nothing.
            if (_vertices.Count == 0) return;
            _vertices.RemoveAt(_vertices.Count - 1);
            DeleteVretex();
        }

        /// <summary>
        /// 頂点を追加
        /// </summary>
        /// <param name="p"></param>
        public void AddVertices(Vector3[] p)
        {
            _vertices.AddRange(p);
            AddVretex();
        }
        public void AddVertex(Vector3 p)
        {
            _vertices.Add(p);
            AddVretex();
        }

        /// <summary>
        /// 頂点を大量追加
        /// </summary>
        /// <param name="vs"></param>
        public void AddVertices(List<Vector3> vs)
        {
            _vertices.AddRange(vs);
            // The check comes after AddRange, so an empty list added to an empty line leaves the
            // mesh untouched. The array overload has no such check.
            if (_vertices.Count < 1) return;
            AddVretex();
        }

        /// <summary>
        /// 表示を抹消
        /// </summary>
        public void Clear()
        {
            // Null-conditional so this can run before Init.
            _vertices?.Clear();
            _mesh?.Clear();
        }

        /// <summary>
        /// データを削除（置換）
        /// </summary>
        void DeleteVretex()
        {
            // Indices go in before vertices here. The shorter index list must not point past the
            // vertex array, and the old, longer array is still in place at this step.
            _mesh.SetIndices(BuildIndices(), MeshTopology.Lines, 0);
            _mesh.SetVertices(_vertices.ToArray());
        }

        /// <summary>
        /// データを追加
        /// </summary>
        void AddVretex()
        {
            // This is the reverse order of DeleteVretex. The new vertices must exist before
            // indices that refer to them are set.
            _mesh.SetVertices(_vertices.ToArray());
            _mesh.SetIndices(BuildIndices(), MeshTopology.Lines, 0);
        }

        /// <summary>
        /// Moves one point without touching the indices, which stay valid because the count does
        /// not change. n must be an existing index.
        /// </summary>
        public void UpdateVertex(int n, Vector3 p)
        {
            _vertices[n] = p;
            _mesh.SetVertices(_vertices.ToArray());
        }
    }
}
