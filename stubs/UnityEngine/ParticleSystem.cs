// Stand-in for UnityEngine.ParticleSystem: emits nothing; keeps loop as set (nothing reads it back).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool loop = true;
    }
}
