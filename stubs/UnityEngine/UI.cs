// Stand-in for UnityEngine.UI's Text (Unity engine): text and color, and a material shared by
// every Text that has none of its own (Unity's default UI material).
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        static Material defaultMaterial;

        public string text = string.Empty;
        public Color color = Color.white;
        [SerializeField]
        Material m_Material;

        public Material material
        {
            get
            {
                if (m_Material != null)
                    return m_Material;
                if (defaultMaterial == null)
                    defaultMaterial = new Material((Shader)null) { name = "Default UI Material" };
                return defaultMaterial;
            }
            set { m_Material = value; }
        }
    }
}
