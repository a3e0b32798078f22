// Stand-in for the Alembic package's AlembicPointsCloud (com.unity.formats.alembic, in the project's
// modified form with per-point fields), not available here.
using System.Collections.Generic;

namespace UnityEngine.Formats.Alembic.Importer
{
    /// <summary>
    /// The point data of one Alembic points node at the current time: positions, up to eight
    /// scalar and eight vector fields, and widths, one entry per point. The importer (here: the
    /// host's part or a test) fills the lists; AlembicPointsRenderer reads them.
    /// </summary>
    public class AlembicPointsCloud : MonoBehaviour
    {
        public List<Vector3> Positions { get; } = new List<Vector3>();

        public List<float> ScalarField0 { get; } = new List<float>();
        public List<float> ScalarField1 { get; } = new List<float>();
        public List<float> ScalarField2 { get; } = new List<float>();
        public List<float> ScalarField3 { get; } = new List<float>();
        public List<float> ScalarField4 { get; } = new List<float>();
        public List<float> ScalarField5 { get; } = new List<float>();
        public List<float> ScalarField6 { get; } = new List<float>();
        public List<float> ScalarField7 { get; } = new List<float>();

        public List<Vector3> VectorField0 { get; } = new List<Vector3>();
        public List<Vector3> VectorField1 { get; } = new List<Vector3>();
        public List<Vector3> VectorField2 { get; } = new List<Vector3>();
        public List<Vector3> VectorField3 { get; } = new List<Vector3>();
        public List<Vector3> VectorField4 { get; } = new List<Vector3>();
        public List<Vector3> VectorField5 { get; } = new List<Vector3>();
        public List<Vector3> VectorField6 { get; } = new List<Vector3>();
        public List<Vector3> VectorField7 { get; } = new List<Vector3>();

        public List<float> Widths { get; } = new List<float>();
    }
}
