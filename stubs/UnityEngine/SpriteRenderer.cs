// Stand-in for UnityEngine.SpriteRenderer: draws nothing; keeps its sprite, colour and mask interaction.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        private Sprite m_Sprite;
        private Color m_Color = new Color(1f, 1f, 1f, 1f);

        // Kept as set; nothing reads it back.
        public SpriteMaskInteraction maskInteraction;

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
    }
}
