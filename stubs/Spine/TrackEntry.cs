// Stand-in for Spine.TrackEntry (Spine runtime): one animation playing on a track of an AnimationState.
// `animation` is public lower-case as the game scripts read it.
namespace Spine
{
    public class TrackEntry
    {
        public Animation animation;
        internal bool loop;
        // Time within the current loop; atLoopStart: events keyed at 0 are still to fire for this loop.
        internal float loopTime;
        internal bool atLoopStart = true;
        // A non-looping entry holds its end once it completes.
        internal bool held;

        internal TrackEntry(Animation animation, bool loop)
        {
            this.animation = animation;
            this.loop = loop;
        }
    }
}
