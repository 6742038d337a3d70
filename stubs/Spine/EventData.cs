// Stand-in for Spine.EventData (Spine runtime): the name of an event keyed in an animation.
namespace Spine
{
    public class EventData
    {
        private readonly string name;

        public EventData(string name)
        {
            this.name = name;
        }

        public string Name { get { return name; } }
    }
}
