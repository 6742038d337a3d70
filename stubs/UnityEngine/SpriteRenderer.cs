// Stand-in for UnityEngine.SpriteRenderer: draws nothing; keeps its sprite, colour, flip and mask interaction.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        private Sprite m_Sprite;
        private Color m_Color = new Color(1f, 1f, 1f, 1f);
        private bool m_FlipX;
        private SpriteMaskInteraction m_MaskInteraction = SpriteMaskInteraction.None;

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

        public bool flipX
        {
            get { return m_FlipX; }
            set { m_FlipX = value; }
        }

        public SpriteMaskInteraction maskInteraction
        {
            get { return m_MaskInteraction; }
            set { m_MaskInteraction = value; }
        }
    }
}
