// Stand-in for UnityEngine.UI.Image: a UI image that draws nothing; keeps its fill amount.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        private float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
        }
    }
}
