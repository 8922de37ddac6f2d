/*
 * Per-level tuning asset for the duck game. DuckScreenController reads it for bubble spawn rate
 * and timing spread, bubble rise speeds, the lift bad bubbles give the duck, the score that brings
 * out the heart, and the hearts awarded for it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelSettings", menuName = "LevelSettings", order = 1)]
public class LevelSettings : ScriptableObject
{
    [Header("Bubbles spawn")]
    
    [Header("Good")]
    [Range(0.1f, 20f), Tooltip("Сколько хороших пузырей появляется в секунду")]public float spawnGoodInSecond;
    /// <summary>
    /// A percentage: 0 spawns each bubble exactly mid-interval, and 50 spawns it anywhere in the
    /// middle half of the interval.
    /// </summary>
    [Range(0f, 50f), Tooltip("Дисперсия появления")]public float spawnGoodDispersion;
    [Header("Bad")]
    [Range(0.1f, 20f), Tooltip("Сколько плохих пузырей появляется в секунду")]public float spawnBadInSecond;
    [Range(0f, 50f), Tooltip("Дисперсия появления")]public float spawnBadDispersion;
    [Tooltip("Дополнительная сила выталкивания, которая передаётся утке при столкновении с плохим пузырём")]public float duckAscendForceIncrease;

    [Header("Bubbles speed")]
    
    [Tooltip("Скорость всплытия плохого пузыря")]public float badMaxAscendingRate;
    /// <summary>
    /// A percentage cut from the rise speed; at 100 the speed can drop to zero.
    /// </summary>
    [Tooltip("Дисперсия")]public float badMaxAscendingDispersion;
    [Tooltip("Скорость всплытия хорошего пузыря")]public float goodMaxAscendingRate;
    [Tooltip("Дисперсия")]public float goodMaxAscendingDispersion;

    [Range(10,100), Tooltip("Сколько надо набрать очков для появления бонусного сердца")]public int finishScore = 10;
    [Tooltip("Кол-во очков настроения за сердце")]public int smilesForHeart = 2;
}
