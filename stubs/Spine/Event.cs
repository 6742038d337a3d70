// Stand-in for Spine.Event (Spine runtime): an event fired by AnimationState when its time is passed.
namespace Spine
{
    public class Event
    {
        private readonly EventData data;
        internal readonly float time;

        internal Event(float time, EventData data)
        {
            this.time = time;
            this.data = data;
        }

        public EventData Data { get { return data; } }
    }
}
