using System;
using UnityEngine;

/// <summary>
/// Starts the game from the boot object and plays it with scripted input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        World.Start();
        EngineHost.StepSeconds(2f);
        Debug.Log("Game started in scene " + EngineHost.ActiveSceneIndex);
    }
}
