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

        // Scaled frame time; inside FixedUpdate, fixedDeltaTime.
        public static float deltaTime
        {
            get { return EngineWorld.InFixedStep ? fixedDeltaTime : EngineWorld.DeltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return EngineWorld.UnscaledDeltaTime; }
        }

        public static float unscaledTime
        {
            get { return (float)EngineWorld.Realtime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)EngineWorld.Realtime; }
        }

        public static float fixedTime
        {
            get { return (float)EngineWorld.FixedTime; }
        }

        public static float fixedDeltaTime
        {
            get { return EngineWorld.FixedDeltaTime; }
            set { EngineWorld.FixedDeltaTime = value; }
        }

        public static float timeScale
        {
            get { return EngineWorld.TimeScale; }
            set { EngineWorld.TimeScale = value; }
        }

        public static int frameCount
        {
            get { return (int)EngineWorld.Frame; }
        }
    }
}
