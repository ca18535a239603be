using UnityEngine;

/// <summary>
/// The game's frame-rate target.
/// </summary>
public static class FPSHelper
{
    public static void SetTargetFPS()
    {
        Application.targetFrameRate = 60;
    }
}
