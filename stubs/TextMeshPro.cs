// A stand-in for TextMesh Pro, not the package: a text that holds what the scripts write.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// A plain field; the package's text is a property that also redraws the mesh.
        /// </summary>
        public string text;
    }
}
