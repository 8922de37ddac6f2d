/*
 * Tuning data edited in the Inspector and holding no logic. Each girl gets starting stats, drain
 * rates, mood-loss rates, ban times and per-mood settings. Configurator adds global day and date
 * timings. Other code reads these values.
 */
using UnityEngine;

[System.Serializable]
public class MoodPropetries {
    public MoodType MoodType;
    [Tooltip("Скорость падения настроения")]
    public float FailSpeed = 2f;
    [Tooltip("Коэффициент для настроения")]
    public float MoodFactor = 1.35f;
    [Tooltip("Изменение настроения за счет мини-игр")]
    public float MiniGameMoodFactor = 1f;

    [Tooltip("Изменение настроения при диалоге, погладить, пощекотать, поцеловать % от текущего")]
    public float[] Actions = new float[4] { 0.2f, 0.2f, 0.2f, 0.2f };
    [Tooltip("Шанс успеха при действии Погладить, поцеловать, пощекотать %")]
    public float[] Chances = new float[4] { 0.33f, 0.33f, 0.33f, 0.33f };
}

[System.Serializable]
public class GirlPropetries {
    [SerializeField] private string girlName = "Naoko";
    [Tooltip("Стартовое настроение")]
    public int StartMood = 50;
    [Tooltip("Стартовое значение еды")]
    public int StartFood = 25;
    [Tooltip("Стартовое значение косметики")]
    public int StartCosmetic = 25;
    [Tooltip("Стартовое значение шампуня")]
    public int StartShampoo = 25;

    [Tooltip("Скорость расхода еды")]
    public float FailFoodSpeed = 2f;
    [Tooltip("Скорость расхода косметики")]
    public float FailCosmeticSpeed = 2f;
    [Tooltip("Скорость расхода шампуня")]
    public float FailShampooSpeed = 2f;

    [Tooltip("Скорость падения настроения из-за отсутствия еды")]
    public float FailMoodForFoodSpeed = 2f;
    [Tooltip("Скорость падения настроения из-за отсутствия косметики")]
    public float FailMoodForCosmeticSpeed = 2f;
    [Tooltip("Скорость падения настроения из-за отсутствия шампуня")]
    public float FailMoodForShampooSpeed = 2f;

    [Tooltip("Бан прикосновения, щекотки, поцелуя (сек)")]
    public int[] BanTimes;

    /// <summary>
    /// Each entry ties one set of mood settings to a MoodType value.
    /// </summary>
    public MoodPropetries[] MoodPropetries;
}

public class Configurator : MonoBehaviour {
    [Header("Настройки")]
    public GirlPropetries[] GirlPropetries;

    [Tooltip("Коэффициент дня. На сколько максимально могут быть умножены показатели")]
    public float DayFactor = 1.2f;

    [Tooltip("Время настроения Супер для получения свидания ч.")]
    public float TrystTime = 48f;
    [Tooltip("Минимальное время комнаты, чтобы комната могла стать комнатой-свиданием.")]
    public float MinRoomTrystTime = 0.49f;
}
