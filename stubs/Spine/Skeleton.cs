// Stand-in for Spine.Skeleton (Spine runtime): draws nothing; keeps flipX (public lower-case as the game
// scripts write it) and the skin set by name.
namespace Spine
{
    public class Skeleton
    {
        public bool flipX;
        private Skin skin;

        internal Skeleton()
        {
        }

        public Skin Skin { get { return skin; } }

        public void SetSkin(string skinName)
        {
            skin = new Skin(skinName);
        }
    }
}
