// Stand-in for Spine.Animation (Spine runtime): a named animation of placeholder data, a duration and the
// events keyed in it. `name` is public lower-case as the game scripts read it.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string name;
        internal readonly float duration;
        // Sorted by time.
        internal readonly List<Event> events;

        internal Animation(string name, float duration, List<Event> events)
        {
            this.name = name;
            this.duration = duration;
            this.events = events;
        }

        public string Name { get { return name; } }
    }
}
