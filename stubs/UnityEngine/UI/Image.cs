// Stand-in for UnityEngine.UI.Image: a UI image that draws nothing; keeps sprite, colour and fill amount.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        private Sprite m_Sprite;
        private Color m_Color = new Color(1f, 1f, 1f, 1f);
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
        }
    }
}
