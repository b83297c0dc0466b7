using UnityEngine;

/// <summary>
/// A car on the BossAI layer that a SplineTrigger hands its spline to; it rides splines as every
/// ObstacleController does.
/// </summary>
public class BossAI : ObstacleController
{
}
