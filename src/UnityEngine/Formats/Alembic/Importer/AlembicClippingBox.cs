namespace UnityEngine.Formats.Alembic.Importer
{
    /// <summary>
    /// Clip volume for the Alembic renderers and for picking: the box spans -0.5 to 0.5 on each
    /// axis of this transform. Normally what lies outside the box is clipped; with IsReverseClip
    /// what lies inside it is.
    /// </summary>
    public class AlembicClippingBox : MonoBehaviour
    {
        [SerializeField]
        bool m_isReverseClip;

        public bool IsReverseClip
        {
            get { return m_isReverseClip; }
            set { m_isReverseClip = value; }
        }

        // The scene's clipping shaders read the active box from globals, as the points renderer
        // passes it per draw: "worldToBoxMatrix" maps world space into the unscaled box space and
        // "BoxScale" holds the box's half size. Without an active box, "BoxScale" goes back to
        // PsPlayController's default, so that nothing is clipped.
        void LateUpdate()
        {
            var transformMatrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
            Shader.SetGlobalMatrix("worldToBoxMatrix", transformMatrix.inverse);
            Shader.SetGlobalVector("BoxScale", transform.lossyScale * 0.5f);
        }

        void OnDisable()
        {
            Shader.SetGlobalVector("BoxScale", Vector3.one * 100000000f);
        }
    }
}
