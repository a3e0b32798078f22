/*
 * Keeps an editable list of 3D points for one measured shape and turns it into immediate-mode GL
 * draws: closed or dashed outlines, an open polyline, a polyline with an angle arc at its middle
 * point, and filled triangles from a separate list of vertex groups. Callers build the shape
 * through SetGLPosition, SetVertexesList and the setters, and read it back as lengths or as a JSON
 * string. Start creates the line material and subscribes OnEndContextRendering to the render
 * pipeline, and OnDestroy undoes both. Every drawn vertex is shifted by _offset, and
 * _categoryElement picks the line colour and, in DrawOutLine, dashed versus solid segments.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.HighDefinition;
using System.Linq;
using UnityEngine.UIElements;
using System.Collections.Generic;
using static CommonUtility.BaseScript;
using System;

public class GLLineRenderer : MonoBehaviour
{
    private bool _enabled = true;
    private string _polygonId;
    /// <summary>
    /// Points of the shape in drawing order; the Vertexes property hands out this same list, so
    /// edits made through it change what is drawn.
    /// </summary>
    private List<Vector3> _vertexes = new List<Vector3>();
    /// <summary>
    /// Vertex groups for DrawTriangle; SetVertexesList replaces this reference with the caller's
    /// list instead of copying its contents.
    /// </summary>
    private List<List<Vector3>> _vertexesList = new List<List<Vector3>>();
    /// <summary>
    /// Added to every vertex at draw time only; the stored points and the computed lengths ignore
    /// it.
    /// </summary>
    private Vector3 _offset = Vector3.zero;
    /// <summary>
    /// Colour key for the line material; "x", "y" and "z" also make DrawOutLine dash its segments.
    /// </summary>
    private string _categoryElement = "default";
    private Material _material;
    private MeasureController.MeasureMode _measureMode = MeasureController.MeasureMode.NONE;

    private Material lineMaterial;
    private Material triangleMaterial;
    
    public void SetEnabled(bool enabled){_enabled = enabled;}
    public void SetId(string polygonId){_polygonId = polygonId;}
    public List<Vector3> Vertexes { get => _vertexes;}
    public List<List<Vector3>> VertexesList { get => _vertexesList;}
    public void SetVertexesList(List<List<Vector3>> convexLists){_vertexesList = convexLists;}
    public void SetOffset(Vector3 v){_offset = v;}
    /// <summary>
    /// Stores only the key: DrawOutLine reads it on every draw to choose dashed or solid, but the
    /// colour was already fixed when Start built the material.
    /// </summary>
    public void SetMaterial(string categoryElement){_categoryElement = categoryElement;}
    public void SetMeasureMode(MeasureController.MeasureMode measureMode){_measureMode = measureMode;}
    
    void Start()
    {
        var shader = Shader.Find("Hidden/Internal-Colored");
        // Built before CreateLineMaterial below, which adopts this material as the line material
        // on its first run.
        _material = new Material(shader);
        RenderPipelineManager.endContextRendering += OnEndContextRendering;
        CreateLineMaterial();
    }

    //長さの更新
    public float CalcLength()
    {
        // Measures only the straight distance between the first two points and ignores any further
        // ones; with fewer than two points it returns 0.
        Debug.Log(_vertexes.Count);
        if(_vertexes.Count < 2){
            return 0;
        }
        return (_vertexes[0] - _vertexes[1]).magnitude;
    }


    /// <summary>
    /// Replaces the point at index i when it exists; any other index, including a negative one,
    /// appends instead. With three points, i = 5 adds a fourth point at index 3, not at 5.
    /// </summary>
    public void SetGLPosition(int i, Vector3 pos){
        if(_vertexes.Count > 0 && i>=0)
        {
            if(i<_vertexes.Count)
            {
                _vertexes[i] = pos;
            }
            else
            {
                _vertexes.Add(pos);
            }
        }
        else
        {
            _vertexes.Add(pos);
        }
    }

    public string GetJsonString(){
        // Copies each point into the serialisable container so JsonUtility can write them;
        // GetListVector3From reads the same shape back into a list.
        jsontester data = new jsontester();
        foreach(Vector3 v in _vertexes)
        {
            data.vertex.Add(v);    
        }
        var json = JsonUtility.ToJson(data);
        Debug.Log(json);
        return json;
    }
    
    public List<Vector3> GetListVector3From(string json)
    {
        return JsonUtility.FromJson<jsontester>(json).vertex;
    }

    public Vector3 GetGLPosition(int elementNum)
    {
        // No range check: an index outside 0..Count-1 throws from the list indexer.
        return _vertexes[elementNum];
    }

    public void InitLineRenderer()
    {
        // Empties the point list only; _vertexesList, _offset and the category stay as they were.
        _vertexes.Clear();
    }

    public int GetVertexCount()
    {
        return Vertexes.Count;
    }

    /// <summary>
    /// Sums the segments between consecutive points as an open path, without closing back to the
    /// first point. For (0,0,0), (3,4,0), (3,4,12) it gives 5 + 12 = 17; fewer than two points give
    /// 0.
    /// </summary>
    public float GetLineLength()
    {
        float length = 0.0f;
        for(int i=0; i<_vertexes.Count-1; i++)
        {
            length += (_vertexes[i] - _vertexes[i+1]).magnitude;
        }
        Debug.Log(length);
        return length;
    }

    void OnEndContextRendering(ScriptableRenderContext context, List<Camera> cameras)
    {
    }

    void DrawOutLine()
    {
        CreateLineMaterial();
        lineMaterial.SetPass(0);

        // The Internal-Colored shader multiplies vertex colour by material colour, so white keeps
        // the material colour.
        GL.Color(Color.white);
        GL.PushMatrix();
        {
            GL.Begin(GL.LINES);
            // The axis categories get dashed segments; every other key gets a solid, closed
            // outline.
            switch (_categoryElement)
            {
                case "x":
                case "y":
                case "z":
                    SetDashLine();
                    break;
                default:
                    SetLine();
                    break;
            }
            GL.End();
        }
        GL.PopMatrix();
    }
    
    /// <summary>
    /// GL.LINES takes vertices in pairs, so each point is emitted with its successor and the last
    /// one with the first, closing the loop. Three points give three segments; a single point gives
    /// one zero-length pair.
    /// </summary>
    public void SetLine()
    {
        for (int i = 0; i < Vertexes.Count; i++)
        {
            GL.Vertex3(Vertexes[i].x + _offset.x, Vertexes[i].y + _offset.y, Vertexes[i].z + _offset.z);
            if (i == Vertexes.Count - 1)
            {
                GL.Vertex3(Vertexes[0].x + _offset.x, Vertexes[0].y + _offset.y, Vertexes[0].z + _offset.z);
            }
            else
            {
                GL.Vertex3(Vertexes[i + 1].x + _offset.x, Vertexes[i + 1].y + _offset.y, Vertexes[i + 1].z + _offset.z);
            }
        }
    }
    
    /// <summary>
    /// Unlike SetLine, draws only the Count-1 segments between neighbours, with no closing segment,
    /// and cuts each into 100 pieces.
    /// </summary>
    public void SetDashLine()
    {
        for (int i = 0; i < Vertexes.Count; i++)
        {
            if (i != Vertexes.Count - 1)
            {
                var startPoint = new Vector3(
                    Vertexes[i].x + _offset.x,
                    Vertexes[i].y + _offset.y,
                    Vertexes[i].z + _offset.z);

                var endPoint = new Vector3(
                    Vertexes[i + 1].x + _offset.x,
                    Vertexes[i + 1].y + _offset.y,
                    Vertexes[i + 1].z + _offset.z);
                
                MakeDashLine(startPoint, endPoint, 100);
            }
        }
    }

    /// <summary>
    /// Splits the segment into devideNum equal pieces and emits the even-numbered ones as line
    /// pairs, so about half its length is drawn. The weights run from endPoint at i = 0 toward
    /// startPoint: with start 0, end 10 and devideNum 4, i = 0 gives 10 to 7.5 and i = 2 gives 5 to
    /// 2.5.
    /// </summary>
    public void MakeDashLine(Vector3 startPoint, Vector3 endPoint, int devideNum)
    {
        // A zero or negative count draws nothing, which also keeps the division below from using
        // zero.
        if (devideNum <= 0)
        {
            return;
        }
        for (int i = 0; i < devideNum; i++)
        {
            if (i % 2 == 0)
            {
                var devideStartPoint = (startPoint * i + endPoint * (devideNum - i)) / devideNum;
                var devideEndPoint = (startPoint * (i + 1) + endPoint * (devideNum - (i + 1))) / devideNum;
                GL.Vertex3(devideStartPoint.x, devideStartPoint.y, devideStartPoint.z);
                GL.Vertex3(devideEndPoint.x, devideEndPoint.y, devideEndPoint.z);
            }
        }
    }
    
    void DrawTriangle()
    {
        // Created lazily on first use, unlike the line material, which is built in Start.
        CreateTriangleMaterial();
        triangleMaterial.SetPass(0);
        GL.Color(Color.white);
        GL.PushMatrix();
        GL.Begin(GL.TRIANGLES);
        
        // Vertices of every group go out in one stream, and GL.TRIANGLES groups them three at a
        // time across that stream, so a group whose count is not a multiple of three shifts the
        // grouping of every later group.
        foreach(List<Vector3> vertexes in _vertexesList){
            foreach(Vector3 v in vertexes){
                GL.Vertex3(v.x + _offset.x, v.y + _offset.y, v.z + _offset.z);
            }
        }
        GL.End();
        GL.PopMatrix();
    }

    void DrawLines()
    {
        // lineMaterial must already exist here; only Start and DrawOutLine create it.
        lineMaterial.SetPass(0);
        GL.Color(Color.white);
        GL.PushMatrix();
        // LINE_STRIP joins consecutive points into an open path with no closing segment.
        GL.Begin(GL.LINE_STRIP);
        foreach (Vector3 v in _vertexes)
        {
            GL.Vertex3(v.x + _offset.x, v.y + _offset.y, v.z + _offset.z);
        }
        GL.End();
        GL.PopMatrix();
    }

    void DrawAngleLines()
    {
        lineMaterial.SetPass(0);
        GL.Color(Color.white);
        GL.PushMatrix();
        
        GL.Begin(GL.LINE_STRIP);
        foreach (Vector3 v in _vertexes)
        {
            GL.Vertex3(v.x + _offset.x, v.y + _offset.y, v.z + _offset.z);
        }
        GL.End();
        // The second strip draws the angle arc; it runs only for exactly three points, with the
        // middle point as the corner.
        GL.Begin(GL.LINE_STRIP);
        if (_vertexes.Count == 3)
        {
            var vMain = _vertexes[0] - _vertexes[1];
            var vMain1 = _vertexes[2] - _vertexes[1];

            // The arc radius is half the shorter arm, so the arc stays inside both arms; arms of
            // length 4 and 2 give radius 1.
            var radius = Mathf.Min(vMain.magnitude, vMain1.magnitude) * 0.5f;

            var normalizedVMain = vMain.normalized;
            var normalizedVMain1 = vMain1.normalized;

            var dividedNumber = 8;
            for (int i = 0; i < dividedNumber; i++)
            {
                // Interpolates linearly between the two unit directions and renormalises, so the 8
                // samples lie on the arc but are not evenly spaced in angle; i = 7 lands exactly
                // on the second direction because the step divides by 7.
                Vector3 intermediateVector = normalizedVMain + (normalizedVMain1 - normalizedVMain) / (dividedNumber - 1) * i;
                var transformedVector = intermediateVector.normalized * radius + _vertexes[1] + _offset;
                GL.Vertex3(transformedVector.x, transformedVector.y, transformedVector.z);
            }
        }
        GL.End();
        GL.PopMatrix();
    }

    void OnDestroy()
    {
        // Unsubscribing stops the pipeline from calling back into this component once it is
        // destroyed.
        RenderPipelineManager.endContextRendering -= OnEndContextRendering;
        // lineMaterial is _material itself.
        Destroy(_material);
        Destroy(triangleMaterial);
    }

    void CreateLineMaterial()
    {
        var elementColor = new Dictionary<string, Color>();
        elementColor.Add("x", GetColorFrom("FF0000"));
        elementColor.Add("y", GetColorFrom("00FF03"));
        elementColor.Add("z", GetColorFrom("000DFF"));
        elementColor.Add("length", GetColorFrom("FF6D00"));
        elementColor.Add("height", GetColorFrom("FF6D00"));
        elementColor.Add("area", GetColorFrom("00D3FF"));

        // Runs only once: after lineMaterial is set, later calls leave the colour and blend
        // settings untouched.
        if (!lineMaterial)
        {
            lineMaterial = _material;
            // Each known category key maps to its own colour string, with length and height
            // sharing one; any other key, including "default", takes the final branch.
            if(_categoryElement == "x")
            {
                lineMaterial.color = GetColorFrom("#FF0000");
            }
            else if(_categoryElement == "y")
            {
                lineMaterial.color = GetColorFrom("#00FF03");
            }
            else if(_categoryElement == "z")
            {
                lineMaterial.color = GetColorFrom("#000DFF");
            }
            else if(_categoryElement == "length")
            {
                lineMaterial.color = GetColorFrom("#FF6D00");
            }
            else if(_categoryElement == "height")
            {
                lineMaterial.color = GetColorFrom("#FF6D00");
            }
            else if(_categoryElement == "area")
            {
                lineMaterial.color = GetColorFrom("#00D3FF");
            }
            else
            {
                lineMaterial.color = GetColorFrom("#00ABFF");
            }
            // HideAndDontSave keeps this runtime material out of the hierarchy and out of saved
            // scenes, so it has to be destroyed by hand, as OnDestroy does.
            lineMaterial.hideFlags = HideFlags.HideAndDontSave;
            // Turn on alpha blending
            lineMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
            lineMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            // turn off depth writes
            lineMaterial.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
            lineMaterial.SetInt("_ZWrite", 0);
            // With depth testing disabled, the lines draw over scene geometry even where something
            // stands in front of them.
            lineMaterial.SetInt("_ZTest", (int)UnityEngine.Rendering.CompareFunction.Disabled);
        }
    }
    
    void CreateTriangleMaterial()
    {

        if (!triangleMaterial)
        {
            var shader = Shader.Find("Hidden/Internal-Colored");
            triangleMaterial = new Material(shader);
            // Lowering alpha by 0.8 makes the fill translucent, and the blend settings below mix
            // it over the scene.
            triangleMaterial.color = GetColorFrom("#FFDA00") - new Color(0,0,0,0.8f);
            triangleMaterial.hideFlags = HideFlags.HideAndDontSave;
            // Turn on alpha blending
            triangleMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
            triangleMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            // turn off depth writes
            triangleMaterial.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
            triangleMaterial.SetInt("_ZWrite", 0);
            triangleMaterial.SetInt("_ZTest", (int)UnityEngine.Rendering.CompareFunction.Disabled);
        }
    }
}
