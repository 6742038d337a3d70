// Stand-in for UnityEngine.UI.Text: a UI label that draws nothing; keeps its text.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }
}
