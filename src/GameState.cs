/*
 * Race phases, which gate the timer, camera and start-road scripts, plus tutorial kinds.
 */
using UnityEngine;

public enum GameState
{
    countdown,
    running,
    pause,
    raceEnd
}

public enum TutorialType
{
    accelerate,
    explode,
    hit,
    turn
}
