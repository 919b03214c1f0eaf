// Stand-in for the Unity engine: TextMesh Pro's UI text. Unity itself is not available here.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        /// <summary>
        /// A plain field here, unlike TextMesh Pro, where text is a property that redraws.
        /// </summary>
        public string text = "";
    }
}
