/*
 * Draws an Alembic point cloud each frame in one of three modes that LateUpdate picks: procedural
 * points, instanced cone and line meshes oriented by a vector field, or spheres through a
 * VisualEffect that reads textures filled by a compute shader. Per-point data flows from the
 * sibling AlembicPointsCloud's lists into GPU compute buffers through SetPositions,
 * SetScalarFields, SetVectorFields and SetWidths. Those methods reuse a buffer unless it is too
 * small, and they report a length mismatch by returning 1, which makes the caller skip drawing for
 * that frame. Initialize builds the Field array with scalar fields first and vector fields after
 * them, and the scaling, coloring and orientation indices point into that array. Each render
 * method frees some resources left by the other modes, uploads what it needs, binds it with the
 * optional clipping box found in the scene, and draws; ReleaseAll frees everything when the
 * component is disabled.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Formats.Alembic.Importer
{
    /// <summary>
    /// ExecuteAlways makes LateUpdate draw in edit mode as well as in play mode. The two
    /// RequireComponent attributes guarantee that the GetComponent calls for the points cloud and
    /// the VisualEffect find a component on this GameObject.
    /// </summary>
    [ExecuteAlways,
    RequireComponent(typeof(AlembicPointsCloud)),
    RequireComponent(typeof(UnityEngine.VFX.VisualEffect))]
    public class AlembicPointsRenderer : MonoBehaviour
    {
        #region Enums and structures
        /// <summary>
        /// Selects which render method LateUpdate calls every frame. Switching modes needs no extra
        /// call, because the newly chosen method frees some resources the previous mode left
        /// allocated.
        /// </summary>
        public enum RenderingType
        {
            Point,
            Vector,
            Sphere
        }

        /// <summary>
        /// Only RenderPoint reads this value; it sends Plain as 0 and Spherical as 1 through the
        /// "shadowType" property.
        /// </summary>
        public enum ShadowType
        {
            Plain,
            Spherical
        }

        /// <summary>
        /// Arrow draws both the cone mesh and the line mesh and is the only shape that sets the
        /// "move" offset. Cone and Line each draw a single mesh.
        /// </summary>
        public enum VectorShape
        {
            Arrow,
            Cone,
            Line
        }

        /// <summary>
        /// Tells which AlembicPointsCloud list family a Field reads, and whether a scaling or
        /// coloring shader gets the scalar buffer with type 1 or the vector buffer with type 2.
        /// </summary>
        public enum FieldType
        {
            Scalar,
            Vector
        }

        /// <summary>
        /// Describes one selectable data field. fieldNum is the index within its own kind, and only
        /// 0 to 7 map to a list in the Set*Fields switches. scaleFactor multiplies the radius or
        /// the cone and line sizes when this field is the scaling field. colorMap, brightness and
        /// range are sent to the shader when this field is the coloring field.
        /// </summary>
        [System.Serializable]
        public struct Field
        {
            public FieldType fieldType;
            public int fieldNum;
            public string parameter;
            public Texture2D colorMap;
            public Vector2 range;
            public float brightness;
            public float scaleFactor;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Only RenderSphere uses this shader, and it must contain a kernel named "ParticleCS".
        /// </summary>
        [SerializeField]
        ComputeShader m_particleCS;

        //Compute buffers
        ComputeBuffer m_cbPoints;
        /// <summary>
        /// Filled and bound only by RenderVector; RenderPoint and RenderSphere free it.
        /// </summary>
        ComputeBuffer m_cbOrientationVectorFields;
        ComputeBuffer m_cbScalingScalarFields;
        ComputeBuffer m_cbScalingVectorFields;
        ComputeBuffer m_cbColoringScalarFields;
        ComputeBuffer m_cbColoringVectorFields;
        /// <summary>
        /// Holds per-point widths when m_customRadius is false. In sphere mode with a custom radius
        /// it may hold a single element so that the kernel's widthBuffer slot is never empty.
        /// </summary>
        ComputeBuffer m_cbWidths;
        ComputeBuffer m_cbIDs;

        //Textures
        RenderTexture positionMap;
        /// <summary>
        /// Together with positionMap this forms a pair of square ARGBFloat textures, mapSize on
        /// each side. The compute kernel writes them and the VisualEffect reads them, and only
        /// sphere mode keeps them allocated.
        /// </summary>
        RenderTexture scaleMap;

        // Clipping box
        AlembicClippingBox clippingBox;

        /// <summary>
        /// Read only by LateUpdate to dispatch to RenderPoint, RenderVector or RenderSphere.
        /// </summary>
        [SerializeField]
        RenderingType m_renderingType;
        [SerializeField]
        ShadowType m_shadowType;

        /// <summary>
        /// Counts among vector fields only. RenderVector adds m_numFields[0] to it to reach the
        /// matching entry in m_fields.
        /// </summary>
        [SerializeField]
        int m_orientationField;

        //Point
        [SerializeField]
        int m_maxParticle = 10000;

        //Arrow
        [SerializeField]
        VectorShape m_vectorShape;
        /// <summary>
        /// Both meshes and m_materialCone and m_materialLine must be set, or RenderVector returns
        /// before it draws anything.
        /// </summary>
        [SerializeField]
        Mesh m_meshCone;
        [SerializeField]
        Mesh m_meshLine;
        /// <summary>
        /// Drawn with DrawProcedural using point topology, one vertex per cloud point.
        /// </summary>
        [SerializeField]
        Material m_materialPoint;
        [SerializeField]
        Material m_materialCone;
        [SerializeField]
        Material m_materialLine;

        //Sphere
        [Range(0f, 1f)][SerializeField]
        float m_smoothness = 1f;
        /// <summary>
        /// This value and m_smoothness are passed straight to the VisualEffect in sphere mode.
        /// </summary>
        [Range(0f, 1f)][SerializeField]
        float m_metallic = 0.1f;

        /// <summary>
        /// The size is one million units, so the box reaches 500,000 units from the origin on each
        /// axis. Every draw call uses it as its bounds, so culling keeps the cloud visible while
        /// the camera stays inside that range.
        /// </summary>
        Bounds m_bounds = new Bounds(Vector3.zero, Vector3.one * 1000000f);
        /// <summary>
        /// Indirect-argument buffers for DrawMeshInstancedIndirect. They are created once in
        /// RenderVector and kept until ReleaseAll.
        /// </summary>
        ComputeBuffer m_cbArgsCone;
        ComputeBuffer m_cbArgsLine;
        /// <summary>
        /// Holds the five-value indirect-argument layout: index count, instance count, then start
        /// index, base vertex and start instance. The last three are never written, so they stay 0.
        /// The cone and line uploads share this one array.
        /// </summary>
        uint[] m_args = new uint[5];

        /// <summary>
        /// When true, every point uses m_radius. When false, the shaders read per-point widths from
        /// m_cbWidths. Initialize sets this flag to the opposite of the have-width-array flag.
        /// </summary>
        [SerializeField]
        //Scale
        bool m_customRadius = true;
        [SerializeField]
        float m_radius = 1f;
        /// <summary>
        /// A value of -1 means no scaling field. Any other value indexes m_fields and must be in
        /// range, because the render methods index the array without a check.
        /// </summary>
        [SerializeField]
        int m_scalingField = -1;
        /// <summary>
        /// These cone and line sizes are multiplied by the scaling field's scaleFactor in
        /// RenderVector before they are sent as "scale".
        /// </summary>
        [SerializeField]
        float m_heightCone = 1f;
        [SerializeField]
        float m_widthCone = 1f;
        [SerializeField]
        float m_heightLine = 2f;
        [SerializeField]
        float m_widthLine = 0.1f;

        //Color
        [SerializeField]
        int m_coloringField = 0;
        /// <summary>
        /// Used as the only color when m_coloringField is -1, and always used in sphere mode.
        /// </summary>
        [SerializeField]
        Color m_solidColor = Color.blue;

        [SerializeField]
        bool m_haveWidthArray;
        /// <summary>
        /// Element 0 is the number of scalar fields, and every later element adds to the vector
        /// block. The sum is the length of m_fields. For example, {2, 3} gives 5 fields.
        /// </summary>
        [SerializeField]
        int[] m_numFields;
        [SerializeField]
        Field[] m_fields;

        /// <summary>
        /// Copied into every Field's colorMap by Initialize.
        /// </summary>
        [SerializeField]
        Texture2D m_defaultColorMap;
        #endregion

        #region Functions for external use

        public RenderingType renderingType
        {
            get { return m_renderingType; }
            set { m_renderingType = value; }
        }

        public ShadowType shadowType
        {
            get { return m_shadowType; }
            set { m_shadowType = value; }
        }

        /// <summary>
        /// This index counts only vector fields; see m_orientationField.
        /// </summary>
        public int orientationField
        {
            get { return m_orientationField; }
            set { m_orientationField = value; }
        }

        public VectorShape vectorShape
        {
            get { return m_vectorShape; }
            set { m_vectorShape = value; }
        }

        /// <summary>
        /// Sets the sphere-mode texture size through mapSize = ceil(sqrt(max(value, 1024))).
        /// </summary>
        public int maxParticle
        {
            get { return m_maxParticle; }
            set { m_maxParticle = value; }
        }

        public float smoothness
        {
            get { return m_smoothness; }
            set { m_smoothness = value; }
        }

        public float metallic
        {
            get { return m_metallic; }
            set { m_metallic = value; }
        }

        public Mesh meshCone
        {
            get { return m_meshCone; }
            set { m_meshCone = value; }
        }

        public Mesh meshLine
        {
            get { return m_meshLine; }
            set { m_meshLine = value; }
        }

        public Material materialPoint
        {
            get { return m_materialPoint; }
            set { m_materialPoint = value; }
        }

        public Material materialCone
        {
            get { return m_materialCone; }
            set { m_materialCone = value; }
        }

        public Material materialLine
        {
            get { return m_materialLine; }
            set { m_materialLine = value; }
        }

        public bool customRadius
        {
            get { return m_customRadius; }
            set { m_customRadius = value; }
        }

        public float radius
        {
            get { return m_radius; }
            set { m_radius = value; }
        }

        public int scalingField
        {
            get { return m_scalingField; }
            set { m_scalingField = value; }
        }

        public float heightCone
        {
            get { return m_heightCone; }
            set { m_heightCone = value; }
        }

        public float widthCone
        {
            get { return m_widthCone; }
            set { m_widthCone = value; }
        }

        public float heightLine
        {
            get { return m_heightLine; }
            set { m_heightLine = value; }
        }

        public float widthLine
        {
            get { return m_widthLine; }
            set { m_widthLine = value; }
        }

        public int coloringField
        {
            get { return m_coloringField; }
            set { m_coloringField = value; }
        }

        public Color solidColor
        {
            get { return m_solidColor; }
            set { m_solidColor = value; }
        }

        public bool haveWidthArray
        {
            get { return m_haveWidthArray; }
            set { m_haveWidthArray = value; }
        }

        /// <summary>
        /// Setting this does not resize m_fields; Initialize rebuilds both together.
        /// </summary>
        public int[] numFields
        {
            get { return m_numFields; }
            set { m_numFields = value; }
        }

        public Field[] fields
        {
            get { return m_fields; }
            set { m_fields = value; }
        }

        /// <summary>
        /// Rebuilds m_fields from the field counts. With _numFields {2, 3}, entries 0 and 1 become
        /// Scalar with fieldNum 0 and 1, and entries 2, 3 and 4 become Vector with fieldNum 0, 1
        /// and 2. m_coloringField is set to -1 only when there are no fields at all; otherwise it
        /// and m_scalingField keep their earlier values.
        /// </summary>
        public void Initialize(int[] _numFields, bool _haveWidthArray)
        {
            m_haveWidthArray = _haveWidthArray;
            m_customRadius = !m_haveWidthArray;

            m_numFields = _numFields;
            // Every earlier field setting is discarded here, including color maps, ranges and
            // scale factors.
            m_fields = new Field[m_numFields.Sum()];

            if (m_numFields.Sum() == 0)
            {
                m_coloringField = -1;
            }

            for (int i = 0; i < m_numFields.Sum(); i++)
            {
                // Indices below the scalar count are scalar fields. Later indices are vector
                // fields, renumbered from 0 inside the vector block.
                if (i < m_numFields[0])
                {
                    m_fields[i].fieldType = FieldType.Scalar;
                    m_fields[i].fieldNum = i;
                }
                else
                {
                    m_fields[i].fieldType = FieldType.Vector;
                    m_fields[i].fieldNum = i - m_numFields[0];
                }

                m_fields[i].parameter = "parameter";
                m_fields[i].colorMap = m_defaultColorMap;
                m_fields[i].range = new Vector2(0f, 1f);
                m_fields[i].brightness = 1f;
                m_fields[i].scaleFactor = 1f;
            }
        }

        #endregion

        #region Main functions for rendering
        //Get positions
        //Return the number of the positions
        public int SetPositions()
        {
            //Set positions from pointsCloud
            var positions = GetComponent<AlembicPointsCloud>().Positions;
            // An empty cloud returns 0 and leaves m_cbPoints untouched, and every render method
            // then skips drawing.
            int numInstances = positions.Count;
            if (numInstances == 0)
                return 0;

            // The buffer only grows. For example, 5000 points and then 3000 points keep the
            // 5000-element buffer, and the draws use the returned count, so the extra entries are
            // ignored. A later frame with 6000 points replaces it.
            if (m_cbPoints != null)
            {
                //Release old buffer if it's smaller than current data.
                if (m_cbPoints.count < numInstances)
                {
                    m_cbPoints.Release();
                    m_cbPoints = null;
                }
            }
            if (m_cbPoints == null)
            {
                // The stride of 12 bytes is three floats, one Vector3 per point.
                m_cbPoints = new ComputeBuffer(numInstances, 12);
            }
            m_cbPoints.SetData(positions);

            return numInstances;
        }

        /// <summary>
        /// Uploads scalar list _fieldNum, where 0 to 7 select ScalarField0 to ScalarField7. It
        /// returns 0 on success and 1 when the list length differs from _numInstance. Because the
        /// buffer is passed by ref, a reallocated buffer replaces the caller's field directly.
        /// </summary>
        public int SetScalarFields(int _numInstance, int _fieldNum, ref ComputeBuffer _cb_scalarFields)
        {
            var pointsCloud = GetComponent<AlembicPointsCloud>();
            List<float> scalarField = null;
            switch (_fieldNum)
            {
                case 0:
                    scalarField = pointsCloud.ScalarField0;
                    break;
                case 1:
                    scalarField = pointsCloud.ScalarField1;
                    break;
                case 2:
                    scalarField = pointsCloud.ScalarField2;
                    break;
                case 3:
                    scalarField = pointsCloud.ScalarField3;
                    break;
                case 4:
                    scalarField = pointsCloud.ScalarField4;
                    break;
                case 5:
                    scalarField = pointsCloud.ScalarField5;
                    break;
                case 6:
                    scalarField = pointsCloud.ScalarField6;
                    break;
                case 7:
                    scalarField = pointsCloud.ScalarField7;
                    break;
            }
            // On a mismatch the existing buffer is kept unchanged and the caller abandons this
            // frame's draw.
            if (scalarField.Count != _numInstance)
                return 1;

            if (_cb_scalarFields != null)
            {
                if (_cb_scalarFields.count < _numInstance)
                {
                    _cb_scalarFields.Release();
                    _cb_scalarFields = null;
                }
            }
            if (_cb_scalarFields == null)
            {
                // The stride of 4 bytes is one float per point.
                _cb_scalarFields = new ComputeBuffer(_numInstance, 1 * 4);
            }
            _cb_scalarFields.SetData(scalarField);

            return 0;
        }

        /// <summary>
        /// Same contract as SetScalarFields, but it reads VectorField0 to VectorField7 and uses
        /// 12-byte Vector3 elements.
        /// </summary>
        public int SetVectorFields(int _numInstance, int _fieldNum, ref ComputeBuffer _cb_vectorFields)
        {
            var pointsCloud = GetComponent<AlembicPointsCloud>();
            List<Vector3> vectorField = null;
            switch (_fieldNum)
            {
                case 0:
                    vectorField = pointsCloud.VectorField0;
                    break;
                case 1:
                    vectorField = pointsCloud.VectorField1;
                    break;
                case 2:
                    vectorField = pointsCloud.VectorField2;
                    break;
                case 3:
                    vectorField = pointsCloud.VectorField3;
                    break;
                case 4:
                    vectorField = pointsCloud.VectorField4;
                    break;
                case 5:
                    vectorField = pointsCloud.VectorField5;
                    break;
                case 6:
                    vectorField = pointsCloud.VectorField6;
                    break;
                case 7:
                    vectorField = pointsCloud.VectorField7;
                    break;
            }
            // Returns 1 without touching the buffer when the vector list is not exactly one entry
            // per point.
            if (vectorField.Count != _numInstance)
                return 1;

            if (_cb_vectorFields != null)
            {
                if (_cb_vectorFields.count < _numInstance)
                {
                    _cb_vectorFields.Release();
                    _cb_vectorFields = null;
                }
            }
            if (_cb_vectorFields == null)
            {
                _cb_vectorFields = new ComputeBuffer(_numInstance, 3 * 4);
            }
            _cb_vectorFields.SetData(vectorField);

            return 0;
        }

        /// <summary>
        /// Uploads the cloud's per-point widths into m_cbWidths. It returns 1, leaving the buffer
        /// as it was, when the widths list length differs from the point count.
        /// </summary>
        public int SetWidths(int _numInstance)
        {
            var widths = GetComponent<AlembicPointsCloud>().Widths;
            if (widths.Count != _numInstance)
                return 1;

            if (m_cbWidths != null)
            {
                if (m_cbWidths.count < _numInstance)
                {
                    m_cbWidths.Release();
                    m_cbWidths = null;
                }
            }
            if (m_cbWidths == null)
            {
                m_cbWidths = new ComputeBuffer(_numInstance, 1 * 4);
            }
            m_cbWidths.SetData(widths);

            return 0;
        }

        /// <summary>
        /// Runs in a fixed order: free the vector-mode and sphere-mode resources, upload positions,
        /// then the scaling buffer or widths, then the coloring buffer, and finally bind everything
        /// and draw. Any failed upload returns before the draw, so nothing is drawn that frame.
        /// </summary>
        public void RenderPoint()
        {
            // Stops any sphere particles from the VisualEffect showing alongside the procedural
            // points.
            GetComponent<UnityEngine.VFX.VisualEffect>().enabled = false;

            ReleaseBuffer(ref m_cbOrientationVectorFields);
            ReleaseTexture(ref positionMap);
            ReleaseTexture(ref scaleMap);

            int numInstances = SetPositions();
            if (numInstances == 0)
                return;

            // A scaling field is used only with a custom radius; per-point widths replace it
            // otherwise.
            if (m_customRadius)
            {
                ReleaseBuffer(ref m_cbWidths);

                if (m_scalingField == -1)
                {
                    ReleaseBuffer(ref m_cbScalingScalarFields);
                    ReleaseBuffer(ref m_cbScalingVectorFields);
                }
                else
                {
                    // For a chosen field, this switch frees the buffer of the other kind, so at
                    // most one scaling buffer stays allocated.
                    switch (m_fields[m_scalingField].fieldType)
                    {
                        case FieldType.Scalar:
                            ReleaseBuffer(ref m_cbScalingVectorFields);

                            // A field whose length does not match the point count cancels the
                            // whole draw for this frame.
                            if (SetScalarFields(numInstances, m_fields[m_scalingField].fieldNum, ref m_cbScalingScalarFields) == 1)
                                return;

                            break;
                        case FieldType.Vector:
                            ReleaseBuffer(ref m_cbScalingScalarFields);

                            if (SetVectorFields(numInstances, m_fields[m_scalingField].fieldNum, ref m_cbScalingVectorFields) == 1)
                                return;

                            break;
                    }
                }
            }
            else
            {
                // In width mode both scaling buffers are freed, which matches the scaling type 0
                // chosen further down.
                ReleaseBuffer(ref m_cbScalingScalarFields);
                ReleaseBuffer(ref m_cbScalingVectorFields);

                if (SetWidths(numInstances) == 1)
                {
                    //widths count mismatch
                    return;
                }
            }

            // The coloring buffers follow the same rule as scaling: -1 frees both, and a chosen
            // field keeps only the buffer of its own kind.
            if (m_coloringField == -1)
            {
                ReleaseBuffer(ref m_cbColoringScalarFields);
                ReleaseBuffer(ref m_cbColoringVectorFields);
            }
            else
            {
                switch (m_fields[m_coloringField].fieldType)
                {
                    case FieldType.Scalar:
                        ReleaseBuffer(ref m_cbColoringVectorFields);

                        if (SetScalarFields(numInstances, m_fields[m_coloringField].fieldNum, ref m_cbColoringScalarFields) == 1)
                            return;

                        break;
                    case FieldType.Vector:
                        ReleaseBuffer(ref m_cbColoringScalarFields);

                        if (SetVectorFields(numInstances, m_fields[m_coloringField].fieldNum, ref m_cbColoringVectorFields) == 1)
                            return;

                        break;
                }
            }

            // Render

            if ((SystemInfo.supportsInstancing && SystemInfo.supportsComputeShaders) == false)
            {
                // Buffers uploaded earlier in this call stay allocated after this return.
                Debug.LogWarning("Instancing is not supported on this system.");
                return;
            }

            // A fresh property block each frame means no value from an earlier frame or mode
            // carries over.
            MaterialPropertyBlock _materialPropB = new MaterialPropertyBlock();
            _materialPropB.SetBuffer("positionBuffer", m_cbPoints);
            _materialPropB.SetMatrix("transform", transform.localToWorldMatrix);
            // Example: m_radius 0.5 with a scaling field whose scaleFactor is 2 gives 1.0. The
            // result is sent only in custom-radius mode.
            var radiusValue = m_radius;
            if (m_scalingField >= 0)
            {
                radiusValue *= m_fields[m_scalingField].scaleFactor;
            }
            
            if (m_customRadius)
            {
                // widthType 0 tells the shader to use the single "radius" value, and 1 tells it to
                // read "widthBuffer".
                _materialPropB.SetFloat("widthType", 0f);
                _materialPropB.SetFloat("radius", radiusValue);
            }
            else
            {
                _materialPropB.SetFloat("widthType", 1f);
                _materialPropB.SetBuffer("widthBuffer", m_cbWidths);
            }

            //Scale
            // Per-point widths take no scaling field: its buffers were released above.
            if (m_scalingField == -1 || !m_customRadius)
            {
                _materialPropB.SetFloat("scalingType", 0f);
            }
            else
            {
                // scalingType 1 binds the scalar buffer and 2 binds the vector buffer, matching
                // the buffer the field uploaded above.
                switch (m_fields[m_scalingField].fieldType)
                {
                    case FieldType.Scalar:
                        _materialPropB.SetBuffer("scalingScalarFieldBuffer", m_cbScalingScalarFields);
                        _materialPropB.SetFloat("scalingType", 1f);
                        break;
                    case FieldType.Vector:
                        _materialPropB.SetBuffer("scalingVectorFieldBuffer", m_cbScalingVectorFields);
                        _materialPropB.SetFloat("scalingType", 2f);
                        break;
                }
            }

            //Color
            if (m_coloringField == -1)
            {
                // coloringType 0 means a solid color, and no color map, brightness or range is set
                // in that case.
                _materialPropB.SetFloat("coloringType", 0f);
                _materialPropB.SetColor("color", m_solidColor);
            }
            else
            {
                switch (m_fields[m_coloringField].fieldType)
                {
                    case FieldType.Scalar:
                        _materialPropB.SetBuffer("coloringScalarFieldBuffer", m_cbColoringScalarFields);
                        _materialPropB.SetFloat("coloringType", 1f);
                        break;
                    case FieldType.Vector:
                        _materialPropB.SetBuffer("coloringVectorFieldBuffer", m_cbColoringVectorFields);
                        _materialPropB.SetFloat("coloringType", 2f);
                        break;
                }
                // These values come from the coloring field's own Field entry, so each field keeps
                // its own map and range.
                _materialPropB.SetTexture("colorMap", m_fields[m_coloringField].colorMap);
                _materialPropB.SetFloat("brightness", m_fields[m_coloringField].brightness);
                _materialPropB.SetVector("fieldRange", m_fields[m_coloringField].range);
            }

            // The search runs only while no box is cached. Unity's object null test also treats a
            // destroyed box as missing, so the search runs again after the box is destroyed.
            if (!clippingBox)
            {
                clippingBox = FindObjectOfType<AlembicClippingBox>();
            }
            if (clippingBox && clippingBox.isActiveAndEnabled)
            {
                // The box matrix uses unit scale, so its inverse maps world space into the box's
                // rotated frame without scaling. Size travels separately as half of lossyScale;
                // for example, a box scaled (4, 2, 2) gives boxScale (2, 1, 1).
                var transformMatrix = Matrix4x4.TRS(clippingBox.transform.position, clippingBox.transform.rotation, Vector3.one);
                _materialPropB.SetFloat("clipping", 1f);
                _materialPropB.SetMatrix("worldToBoxMatrix", transformMatrix.inverse);
                _materialPropB.SetVector("boxScale", clippingBox.transform.lossyScale * 0.5f);
            }
            else
            {
                _materialPropB.SetFloat("clipping", 0f);
            }

            //Shadow
            _materialPropB.SetFloat("shadowType", m_shadowType == ShadowType.Plain ? 0f : 1f);

            // Issues one instance of numInstances point vertices, with shadow casting off and no
            // shadow receiving, on this object's layer.
            Graphics.DrawProcedural(m_materialPoint, m_bounds, MeshTopology.Points, numInstances, 1, null, _materialPropB, UnityEngine.Rendering.ShadowCastingMode.Off, false, gameObject.layer);
        }

        /// <summary>
        /// Draws one oriented mesh per point. It frees the width buffer and the sphere textures,
        /// then uploads positions, the orientation field, and the scaling and coloring fields, then
        /// binds them and issues up to two indirect instanced draws.
        /// </summary>
        public void RenderVector()
        {
            GetComponent<UnityEngine.VFX.VisualEffect>().enabled = false;

            ReleaseBuffer(ref m_cbWidths);
            ReleaseTexture(ref positionMap);
            ReleaseTexture(ref scaleMap);


            int numInstances = SetPositions();
            if (numInstances == 0)
                return;

            // The orientation index is shifted past the scalar fields. With m_numFields {2, 3} and
            // m_orientationField 1, it reads m_fields[3], which is vector fieldNum 1.
            if (SetVectorFields(numInstances, m_fields[m_orientationField + m_numFields[0]].fieldNum, ref m_cbOrientationVectorFields) == 1)
                return;

            // Unlike RenderPoint, scaling here does not depend on m_customRadius.
            if (m_scalingField == -1)
            {
                ReleaseBuffer(ref m_cbScalingScalarFields);
                ReleaseBuffer(ref m_cbScalingVectorFields);
            }
            else
            {
                switch (m_fields[m_scalingField].fieldType)
                {
                    case FieldType.Scalar:
                        ReleaseBuffer(ref m_cbScalingVectorFields);
                        if (SetScalarFields(numInstances, m_fields[m_scalingField].fieldNum, ref m_cbScalingScalarFields) == 1)
                            return;
                        break;
                    case FieldType.Vector:
                        ReleaseBuffer(ref m_cbScalingScalarFields);
                        if (SetVectorFields(numInstances, m_fields[m_scalingField].fieldNum, ref m_cbScalingVectorFields) == 1)
                            return;
                        break;
                }
            }

            if (m_coloringField == -1)
            {
                ReleaseBuffer(ref m_cbColoringScalarFields);
                ReleaseBuffer(ref m_cbColoringVectorFields);
            }
            else
            {
                switch (m_fields[m_coloringField].fieldType)
                {
                    case FieldType.Scalar:
                        ReleaseBuffer(ref m_cbColoringVectorFields);

                        if (SetScalarFields(numInstances, m_fields[m_coloringField].fieldNum, ref m_cbColoringScalarFields) == 1)
                            return;

                        break;
                    case FieldType.Vector:
                        ReleaseBuffer(ref m_cbColoringScalarFields);

                        if (SetVectorFields(numInstances, m_fields[m_coloringField].fieldNum, ref m_cbColoringVectorFields) == 1)
                            return;

                        break;
                }
            }

            // Without both meshes and both materials, the method returns after the uploads and
            // draws nothing.
            if (m_materialCone == null || m_materialLine == null || m_meshCone == null || m_meshLine == null)
            {
                return;
            }

            //Render
            if ((SystemInfo.supportsInstancing && SystemInfo.supportsComputeShaders) == false)
            {
                Debug.LogWarning("Instancing is not supported on this system.");
                return;
            }

            // Each buffer holds one element of five uints (20 bytes) and is created on first use,
            // then reused every frame.
            if (m_cbArgsCone == null)
            {
                m_cbArgsCone = new ComputeBuffer(1, m_args.Length * sizeof(uint), ComputeBufferType.IndirectArguments);
            }

            if (m_cbArgsLine == null)
            {
                m_cbArgsLine = new ComputeBuffer(1, m_args.Length * sizeof(uint), ComputeBufferType.IndirectArguments);
            }
            // The cone mesh's submesh 0 index count and the point count fill the first two
            // arguments.
            m_args[0] = m_meshCone.GetIndexCount(0);
            m_args[1] = (uint)numInstances;
            m_cbArgsCone.SetData(m_args);

            MaterialPropertyBlock _materialPropB = new MaterialPropertyBlock();
            _materialPropB.SetBuffer("positionBuffer", m_cbPoints);
            _materialPropB.SetMatrix("transform", transform.localToWorldMatrix);
            _materialPropB.SetBuffer("orientationVectorFieldBuffer", m_cbOrientationVectorFields);

            //Cone
            var coneWidth = m_widthCone;
            var coneHeight = m_heightCone;
            var lineWidth = m_widthLine;
            var lineHeight = m_heightLine;
            // Example: a cone width of 1 and a scaleFactor of 3 give a width of 3. All four sizes
            // are scaled by the same factor.
            if (m_scalingField >= 0)
            {
                coneWidth *= m_fields[m_scalingField].scaleFactor;
                coneHeight *= m_fields[m_scalingField].scaleFactor;
                lineWidth *= m_fields[m_scalingField].scaleFactor;
                lineHeight *= m_fields[m_scalingField].scaleFactor;
            }
            // Only Arrow sets "move", to the scaled line height. For Cone and Line the fresh block
            // leaves it unset.
            switch (m_vectorShape)
            {
                case VectorShape.Arrow:
                    _materialPropB.SetVector("move", new Vector3(0f, lineHeight, 0f));
                    break;
                case VectorShape.Cone:
                    break;
                case VectorShape.Line:
                    break;
            }
            // "scale" and "invScale" are both computed from the cone sizes. A zero cone width or
            // height makes invScale infinite.
            _materialPropB.SetVector("scale", new Vector3(coneWidth, coneHeight, coneWidth));
            _materialPropB.SetVector("invScale", new Vector3(1f / coneWidth, 1f / coneHeight, 1f / coneWidth));

            //Scale
            if (m_scalingField == -1)
            {
                _materialPropB.SetFloat("scalingType", 0f);
            }
            else
            {
                switch (m_fields[m_scalingField].fieldType)
                {
                    case FieldType.Scalar:
                        _materialPropB.SetBuffer("scalingScalarFieldBuffer", m_cbScalingScalarFields);
                        _materialPropB.SetFloat("scalingType", 1f);
                        break;
                    case FieldType.Vector:
                        _materialPropB.SetBuffer("scalingVectorFieldBuffer", m_cbScalingVectorFields);
                        _materialPropB.SetFloat("scalingType", 2f);
                        break;
                }
            }

            //Color
            if (m_coloringField == -1)
            {
                _materialPropB.SetFloat("coloringType", 0f);
                _materialPropB.SetColor("color", m_solidColor);
            }
            else
            {
                switch (m_fields[m_coloringField].fieldType)
                {
                    case FieldType.Scalar:
                        _materialPropB.SetBuffer("coloringScalarFieldBuffer", m_cbColoringScalarFields);
                        _materialPropB.SetFloat("coloringType", 1f);
                        break;
                    case FieldType.Vector:
                        _materialPropB.SetBuffer("coloringVectorFieldBuffer", m_cbColoringVectorFields);
                        _materialPropB.SetFloat("coloringType", 2f);
                        break;
                }
                _materialPropB.SetTexture("colorMap", m_fields[m_coloringField].colorMap);
                _materialPropB.SetFloat("brightness", m_fields[m_coloringField].brightness);
                _materialPropB.SetVector("fieldRange", m_fields[m_coloringField].range);
            }

            if (!clippingBox)
            {
                clippingBox = FindObjectOfType<AlembicClippingBox>();
            }
            if (clippingBox && clippingBox.isActiveAndEnabled)
            {
                var transformMatrix = Matrix4x4.TRS(clippingBox.transform.position, clippingBox.transform.rotation, Vector3.one);
                _materialPropB.SetFloat("clipping", 1f);
                _materialPropB.SetMatrix("worldToBoxMatrix", transformMatrix.inverse);
                _materialPropB.SetVector("boxScale", clippingBox.transform.lossyScale * 0.5f);
            }
            else
            {
                _materialPropB.SetFloat("clipping", 0f);
            }

            // Cone instances are drawn for the Arrow and Cone shapes.
            if ((m_vectorShape == VectorShape.Arrow) || (m_vectorShape == VectorShape.Cone))
                Graphics.DrawMeshInstancedIndirect(m_meshCone, 0, m_materialCone, m_bounds, m_cbArgsCone, 0, _materialPropB, UnityEngine.Rendering.ShadowCastingMode.Off, false, gameObject.layer, null, UnityEngine.Rendering.LightProbeUsage.BlendProbes);

            // Only the index count changes for the line draw. The instance count written for the
            // cone is still in m_args[1].
            m_args[0] = m_meshLine.GetIndexCount(0);
            m_cbArgsLine.SetData(m_args);

            //Line
            _materialPropB.SetVector("scale", new Vector3(lineWidth, lineHeight, lineWidth));
            // Line instances are drawn for the Arrow and Line shapes. Only "scale" changes for
            // this draw, so "invScale" and "move" still hold the cone-pass values.
            if ((m_vectorShape == VectorShape.Arrow) || (m_vectorShape == VectorShape.Line))
                Graphics.DrawMeshInstancedIndirect(m_meshLine, 0, m_materialLine, m_bounds, m_cbArgsLine, 0, _materialPropB, UnityEngine.Rendering.ShadowCastingMode.Off, false, gameObject.layer, null, UnityEngine.Rendering.LightProbeUsage.BlendProbes);
        }

        /// <summary>
        /// Renders spheres through the VisualEffect. The compute kernel packs positions and sizes
        /// into positionMap and scaleMap, and the VisualEffect reads those two textures. Every
        /// buffer used only by point and vector modes is freed first.
        /// </summary>
        public void RenderSphere()
        {
            UnityEngine.VFX.VisualEffect _vfx = GetComponent<UnityEngine.VFX.VisualEffect>();
            _vfx.enabled = true;

            ReleaseBuffer(ref m_cbOrientationVectorFields);
            ReleaseBuffer(ref m_cbScalingScalarFields);
            ReleaseBuffer(ref m_cbScalingVectorFields);
            ReleaseBuffer(ref m_cbColoringScalarFields);
            ReleaseBuffer(ref m_cbColoringVectorFields);

            int numInstances = SetPositions();
            // The VisualEffect is turned off so it shows nothing while the cloud is empty or the
            // widths do not match.
            if (numInstances == 0)
            {
                _vfx.enabled = false;
                return;
            }

            if (!m_customRadius)
            {
                if (SetWidths(numInstances) == 1)
                {
                    _vfx.enabled = false;
                    return;
                }
            }
            else
            {
                // In custom-radius mode a one-element buffer is created so that the kernel's
                // widthBuffer slot is still bound. An existing buffer of any size is kept.
                if (m_cbWidths == null)
                {
                    m_cbWidths = new ComputeBuffer(1, 1 * 4);
                }
            }

            if ((SystemInfo.supportsInstancing && SystemInfo.supportsComputeShaders) == false)
            {
                Debug.LogWarning("Instancing is not supported on this system.");
                return;
            }

            // Calculate position map size
            int mapSize = Mathf.CeilToInt(Mathf.Sqrt(Mathf.Max(m_maxParticle, 1024)));

            //Update position map & color map
            if ((positionMap == null) || (scaleMap == null) || (mapSize != positionMap.width))
            {
                // Textures are recreated when missing or when mapSize changes. Example:
                // m_maxParticle 10000 gives mapSize 100, which is 100×100 = 10000 texels, and any
                // m_maxParticle at or below 1024 gives 32.
                ReleaseTexture(ref positionMap);
                ReleaseTexture(ref scaleMap);
                positionMap = new RenderTexture(mapSize, mapSize, 0, RenderTextureFormat.ARGBFloat);
                // A compute shader can only write to a RenderTexture created with random write
                // enabled, so the flag is set before Create.
                positionMap.enableRandomWrite = true;
                positionMap.Create();
                scaleMap = new RenderTexture(mapSize, mapSize, 0, RenderTextureFormat.ARGBFloat);
                scaleMap.enableRandomWrite = true;
                scaleMap.Create();
            }

            var cs = m_particleCS;
            int kernel = cs.FindKernel("ParticleCS");

            uint tX, tY, tZ;
            // The thread group sizes decide how many groups the Dispatch call needs.
            cs.GetKernelThreadGroupSizes(kernel, out tX, out tY, out tZ);
            cs.SetInt("numInstances", numInstances);
            cs.SetInt("mapLength", mapSize);

            cs.SetTexture(kernel, "positionMap", positionMap);
            cs.SetTexture(kernel, "scaleMap", scaleMap);
            cs.SetBuffer(kernel, "positionBuffer", m_cbPoints);
            cs.SetBuffer(kernel, "widthBuffer", m_cbWidths);
            if (m_customRadius)
            {
                cs.SetFloat("widthType", 0f);
                cs.SetFloat("radius", m_radius);
            }
            else
            {
                cs.SetFloat("widthType", 1f);
            }

            if (!clippingBox)
            {
                clippingBox = FindObjectOfType<AlembicClippingBox>();
            }
            if (clippingBox && clippingBox.isActiveAndEnabled)
            {
                var transformMatrix = Matrix4x4.TRS(clippingBox.transform.position, clippingBox.transform.rotation, Vector3.one);
                cs.SetFloat("clipping", 1f);
                cs.SetMatrix("worldToBoxMatrix", transformMatrix.inverse);
                cs.SetVector("boxScale", clippingBox.transform.lossyScale * 0.5f);
            }
            else
            {
                cs.SetFloat("clipping", 0f);
            }

            // The group counts are rounded up so the whole map is covered. For example, mapSize
            // 100 with tX 8 gives ceil(12.5) = 13 groups, which is 104 threads across.
            cs.Dispatch(kernel, Mathf.CeilToInt(mapSize / (float)tX), Mathf.CeilToInt(mapSize / (float)tY), 1);

            //Set Position Map & Color Map to VFX
            _vfx.SetTexture("positionMap", positionMap);
            _vfx.SetTexture("scaleMap", scaleMap);

            //Set parameters
            _vfx.SetFloat("smoothness", m_smoothness);
            // Sphere mode has no field coloring; only m_solidColor is passed as the color.
            _vfx.SetFloat("metallic", m_metallic);
            _vfx.SetVector4("color", m_solidColor);
        }

        /// <summary>
        /// Frees every compute buffer and both render textures and sets every field to null, so the
        /// next render call allocates fresh resources.
        /// </summary>
        public void ReleaseAll()
        {
            ReleaseBuffer(ref m_cbArgsCone);
            ReleaseBuffer(ref m_cbArgsLine);
            ReleaseBuffer(ref m_cbPoints);
            ReleaseBuffer(ref m_cbOrientationVectorFields);
            ReleaseBuffer(ref m_cbScalingScalarFields);
            ReleaseBuffer(ref m_cbScalingVectorFields);
            ReleaseBuffer(ref m_cbColoringScalarFields);
            ReleaseBuffer(ref m_cbColoringVectorFields);
            ReleaseBuffer(ref m_cbWidths);
            ReleaseBuffer(ref m_cbIDs);

            ReleaseTexture(ref positionMap);
            ReleaseTexture(ref scaleMap);
        }

        //Release compute buffer
        public void ReleaseBuffer(ref ComputeBuffer _cb)
        {
            // The ref parameter lets the caller's field become null, so a later Set* call
            // allocates again. On an already-null buffer the call does nothing.
            if (_cb != null)
            {
                _cb.Release();
                _cb = null;
            }
        }

        //Release render texture
        public void ReleaseTexture(ref RenderTexture _tex)
        {
            // Same pattern as ReleaseBuffer, applied to a render texture.
            if (_tex != null)
            {
                _tex.Release();
                _tex = null;
            }
        }


        /// <summary>
        /// Runs every frame, and in edit mode too because of ExecuteAlways, so GPU buffers are
        /// re-uploaded from the current cloud data on each call.
        /// </summary>
        void LateUpdate()
        {
            switch (m_renderingType)
            {
                case RenderingType.Point:
                    RenderPoint();
                    break;
                case RenderingType.Vector:
                    RenderVector();
                    break;
                case RenderingType.Sphere:
                    RenderSphere();
                    break;
            }
        }

        void OnDisable()
        {
            // Every GPU resource is freed here, and the next LateUpdate after re-enabling
            // allocates them again.
            ReleaseAll();
            GetComponent<UnityEngine.VFX.VisualEffect>().enabled = false;   //To destroy particles left on the scene
        }

        #endregion
    }
}
