namespace UnityEngine.Formats.Alembic.Importer
{
    /// <summary>
    /// Colours an Alembic surface mesh by one of its fields: the surface material is given the
    /// chosen field's number, colour map and value range. The range is passed again every frame,
    /// so an edited range shows at once.
    /// </summary>
    [RequireComponent(typeof(MeshRenderer))]
    public class AlembicMeshFieldsRenderer : MonoBehaviour
    {
        [System.Serializable]
        public struct Field
        {
            public string parameter;
            public Texture2D colorMap;
            public Vector2 range;
        }

        [SerializeField]
        Field[] m_fields;
        [SerializeField]
        int m_renderField;

        public Field[] fields
        {
            get { return m_fields; }
            set { m_fields = value; }
        }

        public int renderField
        {
            get { return m_renderField; }
            set { m_renderField = value; }
        }

        /// <summary>
        /// Hands the field selected by renderField to the surface material.
        /// </summary>
        public void ChangeField()
        {
            var material = GetComponent<MeshRenderer>().material;
            material.SetFloat("renderField", m_renderField);
            material.SetTexture("colorMap", m_fields[m_renderField].colorMap);
            material.SetVector("fieldRange", m_fields[m_renderField].range);
        }

        void LateUpdate()
        {
            ChangeField();
        }
    }
}
