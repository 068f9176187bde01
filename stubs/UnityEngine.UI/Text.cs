// Stands in for Unity uGUI's UnityEngine.UI.Text (the legacy text component): holds its string (no rendering).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text
        {
            get => m_Text;
            set { var v = value ?? ""; if (m_Text == v) return; m_Text = v; SetVerticesDirty(); }
        }
    }
}
