// Stand-in for Spine.Skeleton (Spine runtime): draws nothing; keeps flipX (public lower-case as the game
// scripts write it). SetSkin is accepted and changes nothing, as nothing is drawn.
namespace Spine
{
    public class Skeleton
    {
        public bool flipX;

        internal Skeleton()
        {
        }

        public void SetSkin(string skinName)
        {
        }
    }
}
