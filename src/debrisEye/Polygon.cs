/*
 * Builds a filled triangle mesh from a 3D outline. It picks the axis plane most nearly facing the
 * outline's normal, projects the points onto it, splits the 2D polygon into convex pieces with
 * CGAL, and splits any piece that isn't a triangle. Each 2D corner is then matched back to the
 * first original 3D point with the same projection. BuildPolygon is the entry point; it calls Init
 * each time, which resets _vertices and replaces the mesh. Area and Centroid come from the
 * resulting triangles. If partitioning throws InvalidOperationException, the build is tried once
 * more with the point order reversed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CGALDotNet;
using CGALDotNetGeometry.Shapes;
using CGALDotNetGeometry.Numerics;
using CGALDotNet.Polygons;
using CGALDotNet.Triangulations;

namespace debrisEye
{
    [ExecuteAlways]
    [RequireComponent(typeof(MeshFilter))]
    public class Polygon : MonoBehaviour
    {
        private enum Plane { YZ, ZX, XY }

        /// <summary>
        /// Limits the reversed-order retry to once per build; BuildPolygon resets it.
        /// </summary>
        private bool _sortFlg = false;

        Mesh _mesh;
        List<Vector3> _vertices;
        /// <summary>
        /// Area and centroid change only when triangles are produced, so a build that yields none
        /// keeps the values of the last successful one.
        /// </summary>
        float _area;
        public float Area => _area;
        Vector3 _centroid;
        public Vector3 Centroid => _centroid;

        //今作ったポリゴンの面（法線ベクトル）
        public Vector3 Direction => PolygonFace();

        public void Init()
        {
            _vertices = new List<Vector3>();
            transform.position = Vector3.zero; //これやっとかないとスクリーンにいるときとvr時で差が出る

            // The mesh of the previous build is released, since each build makes a new one.
            Destroy(_mesh);
            // Every build gets a fresh mesh, and the old one is destroyed just above.
            _mesh = new Mesh();
            GetComponent<MeshFilter>().mesh = _mesh;
        }

        public void Clear()
        {
            // Empties only the mesh; the vertices, area and centroid are kept.
            _mesh.Clear();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        //構成点が被りまくっている場合を念頭に入れて平均値を求める
        Vector3 PolygonFace()
        {
            // Fewer than three points span no plane.
            if (_vertices.Count < 3) return Vector3.zero;

            Vector3 sumDirection = Vector3.zero;
            // Fan from point 0, e.g. four points give triangles (0,1,2) and (0,2,3); a triangle
            // made of repeated points has a zero cross product and adds nothing.
            for (int i = 1; i < _vertices.Count - 1; i++)
            {
                Vector3 p0 = _vertices[0];
                Vector3 p1 = _vertices[i];
                Vector3 p2 = _vertices[i + 1];

                var v1 = p1 - p0;
                var v2 = p2 - p0;

                Vector3 crossVector = Vector3.Cross(v1, v2).normalized;
                sumDirection += crossVector;
            }
            // The unit-normal sum is normalized again, so normals that cancel out give zero.
            var avgDirection = sumDirection.normalized;

            return avgDirection;
        }

        public void BuildPolygon(List<Vector3> vs)
        {
            //0ねーよ
            if (vs.Count == 0) return;
            //作る前に消す
            Init();
            _sortFlg = false;
            // With one or two points, Init has already emptied the mesh, so nothing is drawn.
            if (vs.Count >= 3)
            {
                _vertices.AddRange(vs);
                var cvLst = GetConvexListsFrom();
                // Null means partitioning failed even after reversal, and the mesh stays empty.
                if (cvLst != null) SetVertexesList(GetTriangleLists(cvLst));
            }
            return;
        }

        void SetVertexesList(List<List<Vector3>> verticesList)
        {
            int listCount = verticesList.Count;
            if (listCount == 0) return;
            _area = CalcArea(verticesList);
            _centroid = CalcCentroid(verticesList);
            _mesh.SetVertices(verticesList.SelectMany(v => v).ToArray());
            // Triangles share no vertices: triangle n uses indices 3n to 3n+2, e.g. two triangles
            // give 0 to 5.
            _mesh.SetTriangles(Enumerable.Range(0, listCount).SelectMany(n => new[] { n * 3, n * 3 + 1, n * 3 + 2 }).ToArray(), 0);
        }

        //上向きの三角形っぽいもののAreaの合計
        float CalcArea(List<List<Vector3>> verticesList)
        {
            // Uses the recovered 3D corners, so a tilted outline gives its true area and not the
            // projected one.
            return verticesList.Sum(v => TriangleArea(v[0], v[1], v[2]));
        }

        //重心はTriangleちゃうやん
        Vector3 CalcCentroid(List<List<Vector3>> verticesList)
        {
            var vst = verticesList.Where(v => v != null).SelectMany(v => v).ToList();
            if (vst.Count == 0) return Vector3.zero;
            // A plain average of all triangle corners, with shared corners counted once per
            // triangle and no weighting by area.
            return vst.Aggregate(Vector3.zero, (acc, v) => acc + v) / vst.Count;
        }

        //凸多角形の配列を取得する
        List<List<Point2d>> GetConvexListsFrom()
        {
            Plane plane = PlaneFromPolygonDirection();

            Point2d[] points = GetPoint2dFromLinerendererWith(plane);

            List<Polygon2<EIK>> monoplys = ConvertToConvexPolygonsFrom(points);
            if (monoplys == null) return null;

            List<List<Point2d>> convexLists = new List<List<Point2d>>();
            foreach (var monoply in monoplys)
            {
                Vector2[] vertexVector2 = ConvertToVector2From(monoply);

                //UnityのVector2[] ➜ CGALDotNetGeometryの Point2d[]
                Point2d[] convexVertexPoints = ConvertToPoint2dFrom(vertexVector2);

                convexLists.Add(new List<Point2d>(convexVertexPoints));
            }
            return convexLists;
        }

        private Vector2[] ConvertToVector2From(Polygon2<EIK> monopoly)
        {
            var points = new Vector2[monopoly.Count];
            for (int j = 0; j < points.Length; j++)
            {
                points[j] = monopoly[j].ToUnityVector2();
            }
            return points;
        }

        Point2d[] ConvertToPoint2dFrom(Vector2[] vec)
        {
            var p2d = new Point2d[vec.Length];
            for (int n = 0; n < vec.Length; n++)
            {
                p2d[n] = vec[n].ToCGALPoint2d();
            }
            return p2d;
        }

        List<List<Vector3>> GetTriangleLists(List<List<Point2d>> convexLists)
        {
            //convexとかいいつつ奴らをtriangleListに変換する
            List<List<Point2d>> triPoint2dList = new List<List<Point2d>>();
            foreach (var convex in convexLists)
            {
                // A piece that is already a triangle is kept; other pieces go through
                // triangulation.
                if (convex.Count == 3) triPoint2dList.Add(convex);
                else
                {
                    //triangles ➜ GetTriangle から戻ってきた CGALDotNetGeometry.Shapes.Triangle2d
                    var triPoints = TriangleListsConvertedFrom(convex);
                    foreach (var tri in triPoints) triPoint2dList.Add(tri);
                }
            }

            //CGALDotNetGeometryのPoint2d[] ➜ UnityのVector2[]
            List<List<Vector3>> resultLsit = new List<List<Vector3>>();
            foreach (var plst in triPoint2dList)
            {
                Plane plane = PlaneFromPolygonDirection();

                Vector2[] vector2s = ConvertToVector2dFrom(plst.ToArray());

                Vector3[] vertices = ConvertToVector3From(vector2s, plane);

                resultLsit.Add(new List<Vector3>(vertices));
            }
            return resultLsit;
        }

        Vector3[] ConvertToVector3From(Vector2[] vertexVector2, Plane plane)
        {
            Vector3[] vertexVector3s = new Vector3[vertexVector2.Length];
            for (int i = 0; i < vertexVector3s.Length; i++)
            {
                // Each 2D corner goes back to 3D by searching the original points.
                vertexVector3s[i] = LinearSearch(vertexVector2[i], plane);
            }
            return vertexVector3s;
        }

        Vector3 LinearSearch(Vector2 vertexVector, Plane plane)
        {
            for (int j = 0; j < _vertices.Count; j++)
            {
                // Unity's Vector2 == compares approximately; the first matching point wins, and no
                // match gives Vector3.zero.
                if (ConvertToVector2From(_vertices[j], plane) == vertexVector)
                {
                    return _vertices[j];
                }
            }
            return Vector3.zero;
        }

        /// <summary>
        /// 上向きの図形（っぽいの）を取得
        /// </summary>
        /// <param name="convexList"></param>
        /// <returns></returns>
        List<List<Point2d>> TriangleListsConvertedFrom(List<Point2d> convexList)
        {
            List<List<Point2d>> triangleList = new List<List<Point2d>>();
            //Triangulation2で三角形に分割する
            Triangulation2<EIK> triangles = new Triangulation2<EIK>(convexList.ToArray());

            for (int i = 0; i < triangles.TriangleCount; i++)
            {
                var vertexVector2 = ConvertToVector2From(triangles.GetTriangle(i));
                var points = ConvertToPoint2dFrom(vertexVector2);
                triangleList.Add(new List<Point2d>(points));
            }
            return triangleList;
        }

        Vector2 ConvertToVector2From(Vector3 vector, Plane plane)
        {
            if (plane == Plane.XY) return new Vector2(vector.x, vector.y);
            else if (plane == Plane.YZ) return new Vector2(vector.y, vector.z);
            else return new Vector2(vector.z, vector.x);
        }

        Vector2[] ConvertToVector2From(Triangle2d points)
        {
            return new[]
            {
                points.A.ToUnityVector2(),
                points.B.ToUnityVector2(),
                points.C.ToUnityVector2()
            };
        }

        Plane PlaneFromPolygonDirection()
        {
            float xValeu = GetAbsDotWithPolygonNormal(Vector3.right);
            float yValue = GetAbsDotWithPolygonNormal(Vector3.up);
            float zValue = GetAbsDotWithPolygonNormal(Vector3.forward);

            // Picks the plane facing the largest normal component, e.g. a normal of (0.1, 0.9,
            // 0.2) gives ZX; when no component is strictly largest, the result is XY.
            if (xValeu > yValue && xValeu > zValue) return Plane.YZ;
            else if (yValue > zValue && yValue > xValeu) return Plane.ZX;
            return Plane.XY;
        }

        float GetAbsDotWithPolygonNormal(Vector3 vector)
        {
            return Mathf.Abs(Vector3.Dot(PolygonDirection(), vector));
        }

        Vector3 PolygonDirection()
        {
            // Uses only the first three points, unlike Direction; if they lie on one line the
            // normal is zero and the plane is XY.
            if (_vertices.Count >= 3) return Vector3.Cross((_vertices[0] - _vertices[1]).normalized, (_vertices[0] - _vertices[2]).normalized);
            return Vector3.zero;
        }

        Point2d[] GetPoint2dFromLinerendererWith(Plane plane)
        {
            Vector2[] vertexVector = GetVertexesFromLine(plane);
            return ConvertToPoint2dFrom(vertexVector);
        }

        Vector2[] GetVertexesFromLine(Plane plane)
        {
            var vertexVector = new Vector2[_vertices.Count()];
            for (int i = 0; i < vertexVector.Length; i++)
            {
                vertexVector[i] = ConvertToVector2From(_vertices[i], plane);
            }
            return vertexVector;
        }

        Vector2[] ConvertToVector2dFrom(Point2d[] point2d)
        {
            var vector2 = new Vector2[point2d.Length];
            for (int i = 0; i < point2d.Length; i++)
            {
                vector2[i] = point2d[i].ToUnityVector2();
            }
            return vector2;
        }

        //時々エラーが発生した場合に再帰的にソートして再度呼び出す
        List<Polygon2<EIK>> ConvertToConvexPolygonsFrom(Point2d[] points)
        {
            Polygon2<EIK> polygon = new Polygon2<EIK>(points);
            PolygonPartition2<EIK> partition = PolygonPartition2<EIK>.Instance;
            List<Polygon2<EIK>> monoplys = new List<Polygon2<EIK>>();

            try
            {
                partition.Partition(polygon, monoplys);
                return monoplys;
            }
            catch (InvalidOperationException)
            {
                if (!_sortFlg)
                {
                    _sortFlg = true;
                    // Reversing the points flips the winding before the single retry.
                    return ConvertToConvexPolygonsFrom(SortGL(new List<Point2d>(points)));
                }
                return null;
            }

        }

        Point2d[] SortGL(List<Point2d> points)
        {
            points.Reverse();
            return points.ToArray();
        }

        /// <summary>
        /// 三角形の面積を求める
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        internal static float TriangleArea(Vector3 a, Vector3 b, Vector3 c)
        {
            // Half the cross-product length, e.g. (0,0,0), (1,0,0), (0,1,0) gives 1 × 0.5 = 0.5.
            return 1f / 2f * Vector3.Cross(a - b, a - c).magnitude;
        }
    }
}
