/*
 * Per-level racing settings, serialized for the Inspector. They hold the level and bonus
 * durations, and for each of three lanes a speed, an obstacle spawn rate and a coin rate, each
 * paired with a dispersion value.
 */
using System;
using UnityEngine;

namespace Racing
{
    [Serializable]
    public class Difficulty
    {
        public float levelDuration;
        public float bonusDuration;

        [Header("Скорость")]
        public float lineOneSpeed = 0.03f;
        public float lineOneDispersion = 0.3f;

        [Space]
        public float lineTwoSpeed = -0.04f;
        public float lineTwoDispersion = 0.3f;

        [Space]
        public float lineThreeSpeed = -0.02f;
        public float lineThreeDispersion = 0.3f;

        [Header("Спаун")]
        public float oneSpawnRate = 0.2f;
        public float oneSpawnDispersion = 0.5f;

        [Space]
        public float twoSpawnRate = 0.1f;
        public float twoSpawnDispersion = 0.5f;

        [Space]
        public float threeSpawnRate = 0.3f;
        public float threeSpawnDispersion = 0.5f;

        [Header("Спаун монет")]
        public float oneCoinRate = 0.23f;
        public float oneCoinDispersion = 0.5f;

        [Space]
        public float twoCoinRate = 0.053f;
        public float twoCoinDispersion = 0.5f;

        [Space]
        public float threeCoinRate = 0.12f;
        public float threeCoinDispersion = 0.5f;
    }
}
