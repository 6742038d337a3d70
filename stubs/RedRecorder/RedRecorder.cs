// Stand-in for the RedRecorder analytics SDK wrapper: each event goes to the log instead of the service.
using UnityEngine;

public static class RedRecorder
{
    // Event ids of one milestone slot are k + slot * UserBehaviorLoopCount (k = 1..6), so it must be at least 6.
    public const int UserBehaviorLoopCount = 10;

    public static void UserDataEvent(int eventId, int value)
    {
        Debug.Log("RedRecorder.UserDataEvent id:" + eventId + " value:" + value);
    }
}
