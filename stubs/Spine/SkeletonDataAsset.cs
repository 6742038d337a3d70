// Stand-in for Spine.Unity.SkeletonDataAsset (spine-unity): the placeholder skeleton data the host sets on a
// prefab's SkeletonAnimation: for each animation name, its duration and the events keyed in it.
using System.Collections.Generic;

namespace Spine.Unity
{
    public class SkeletonDataAsset
    {
        private readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        public void AddAnimation(string name, float duration, params (string name, float time)[] events)
        {
            List<Event> list = new List<Event>();
            foreach ((string eventName, float time) in events)
            {
                list.Add(new Event(time, new EventData(eventName)));
            }
            list.Sort((a, b) => a.time.CompareTo(b.time));
            animations[name] = new Animation(name, duration, list);
        }

        internal Animation FindAnimation(string name)
        {
            Animation animation;
            return animations.TryGetValue(name, out animation) ? animation : null;
        }
    }
}
