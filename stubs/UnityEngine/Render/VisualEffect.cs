// Stand-in for UnityEngine.VFX.VisualEffect (Visual Effect Graph package, not rebuilt here).
namespace UnityEngine.VFX
{
    /// <summary>A visual effect instance; exposed properties are stored by name, nothing is simulated.</summary>
    public class VisualEffect : Behaviour
    {
        private readonly PropertyValues m_Values = new PropertyValues();

        public void SetTexture(string name, Texture t) => m_Values.Set(name, t);

        public Texture GetTexture(string name) => m_Values.Get<Texture>(name);

        public void SetFloat(string name, float f) => m_Values.Set(name, f);

        public void SetVector4(string name, Vector4 v) => m_Values.Set(name, v);
    }
}
