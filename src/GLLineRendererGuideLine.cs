/*
 * Draws a dashed guide path through a small list of points after each render context finishes, as
 * long as Enabled is true. Start sets up three zero points and the material. While Enabled, Update
 * moves the middle point to the position from GetRayReflectionPoint whenever that is not
 * Vector3.zero; the first and last points come from whatever callers write into Vertexes. Each
 * segment is cut into fixed 0.1-unit dashes with equal gaps.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using static CommonUtility.BaseScript;

public class GLLineRendererGuideLine : MonoBehaviour
{
    private Material _material;

    private readonly string _categoryElement = "default";

    private Material lineMaterial;

    public bool Enabled { get; set; }
    public List<Vector3> Vertexes = new List<Vector3>();

    /// <summary>
    /// Resets to n zero points only when the count differs, so calling it again with the same n
    /// keeps the current positions.
    /// </summary>
    public void CreateZeroVertices(int n)
    {
        if (Vertexes.Count != n)
        {
            Vertexes.Clear();
            Vertexes.AddRange(Enumerable.Repeat(Vector3.zero, n));
        }
    }

    private void Start()
    {
        CreateZeroVertices(3);
        var shader = Shader.Find("Hidden/Internal-Colored");
        _material = new Material(shader);
        RenderPipelineManager.endContextRendering += OnEndContextRendering;
    }

    private void Update()
    {
        if (Enabled)
        {
            // A zero result counts as no point, and vertex 1 stays where it was.
            if(GetRayReflectionPoint()!=Vector3.zero)
                Vertexes[1] = GetRayReflectionPoint();
        }
    }

    private void OnEndContextRendering(ScriptableRenderContext context, List<Camera> cameras)
    {
        if (Enabled)
        {
            DrawOutLine();
        }
    }

    private void DrawOutLine()
    {
        CreateLineMaterial();
        lineMaterial.SetPass(0);

        // White keeps the material colour: the Internal-Colored shader multiplies the two.
        GL.Color(Color.white);
        GL.PushMatrix();
        {
            GL.Begin(GL.LINES);
            // The dash pattern restarts at each vertex, so dashes do not carry across a bend.
            for (var i = 0; i < Vertexes.Count - 1; i++) MakeDashLine(Vertexes[i], Vertexes[i + 1], 0.1f, 0.1f);
            GL.End();
        }
        GL.PopMatrix();
    }

    /// <summary>
    /// Steps along the segment in dash + gap strides and clips the last dash at the end. For a
    /// 0.35-unit segment: dashes 0 to 0.1 and 0.2 to 0.3, then the next start, 0.4, ends the loop.
    /// A zero-length segment draws nothing.
    /// </summary>
    private void MakeDashLine(Vector3 startPoint, Vector3 endPoint, float dashLength, float gapLength)
    {
        var lineLength = Vector3.Distance(startPoint, endPoint);
        var direction = (endPoint - startPoint).normalized;

        for (var i = 0f; i < lineLength; i += dashLength + gapLength)
        {
            var dashStart = i;
            var dashEnd = Mathf.Min(i + dashLength, lineLength);

            var dashStartPoint = startPoint + direction * dashStart;
            var dashEndPoint = startPoint + direction * dashEnd;

            // 点線を描画
            GL.Vertex3(dashStartPoint.x, dashStartPoint.y, dashStartPoint.z);
            GL.Vertex3(dashEndPoint.x, dashEndPoint.y, dashEndPoint.z);
        }
    }

    private void OnDestroy()
    {
        RenderPipelineManager.endContextRendering -= OnEndContextRendering;
        Destroy(_material);
    }

    private void CreateLineMaterial()
    {
        // _categoryElement is fixed at "default", so the final else branch sets the colour, and
        // the material is configured only on the first call.
        if (!lineMaterial)
        {
            Debug.Log(_categoryElement);
            lineMaterial = _material;
            if (_categoryElement == "x")
                lineMaterial.color = GetColorFrom("#FF0000");
            else if (_categoryElement == "y")
                lineMaterial.color = GetColorFrom("#00FF03");
            else if (_categoryElement == "z")
                lineMaterial.color = GetColorFrom("#000DFF");
            else if (_categoryElement == "length")
                lineMaterial.color = GetColorFrom("#FF6D00");
            else if (_categoryElement == "height")
                lineMaterial.color = GetColorFrom("#FF6D00");
            else if (_categoryElement == "area")
                lineMaterial.color = GetColorFrom("#00D3FF");
            else
                lineMaterial.color = GetColorFrom("#00ABFF");
            lineMaterial.hideFlags = HideFlags.HideAndDontSave;
            // Turn on alpha blending
            lineMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
            lineMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            // turn off depth writes
            lineMaterial.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
            lineMaterial.SetInt("_ZWrite", 0);
            lineMaterial.SetInt("_ZTest", (int)UnityEngine.Rendering.CompareFunction.Disabled);
        }
    }
}
