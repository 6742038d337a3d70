// Part of the Unity engine stand-in: UnityEngine.Time, simulated time advanced by EngineHost.Step.
namespace UnityEngine
{
    public class Time
    {
        // Scaled game time; inside FixedUpdate, the fixed time.
        public static float time
        {
            get { return (float)(EngineWorld.InFixedStep ? EngineWorld.FixedTime : EngineWorld.GameTime); }
        }

        // Scaled frame time; inside FixedUpdate, the fixed step.
        public static float deltaTime
        {
            get { return EngineWorld.InFixedStep ? EngineWorld.FixedDeltaTime : EngineWorld.DeltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return EngineWorld.UnscaledDeltaTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)EngineWorld.Realtime; }
        }

        public static float timeScale
        {
            get { return EngineWorld.TimeScale; }
            set { EngineWorld.TimeScale = value; }
        }
    }
}
