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
    }
}
