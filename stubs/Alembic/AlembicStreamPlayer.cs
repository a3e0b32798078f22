// Stand-in for the Alembic package's AlembicStreamPlayer (com.unity.formats.alembic), not available here.
namespace UnityEngine.Formats.Alembic.Importer
{
    /// <summary>Marks the root of an imported Alembic stream; the project only looks for it.</summary>
    public class AlembicStreamPlayer : MonoBehaviour
    {
    }
}
