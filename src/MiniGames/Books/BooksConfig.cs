/*
 * Holds the tunable settings of the books mini game as an asset, created from the Mini
 * Games/BooksConfig menu entry. BookController multiplies maxDistancePercentToRaycast by its
 * collider width to get its ray length. The tooltips and headers only label fields in the
 * Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MiniGames.Books
{
    [CreateAssetMenu(fileName = "BooksConfig", menuName = "Mini Games/BooksConfig")]
    public class BooksConfig : BaseGameConfig
    {
        [Tooltip("Префабы книг")] 
        public List<GameObject> booksPrefabs;

        [Tooltip("Ширина полки")] 
        public float shelfWidth;

        /// <summary>
        /// Range limits the Inspector slider to 0 through 2 times the book width. It does not clamp
        /// values set from code.
        /// </summary>
        [Tooltip("Максимальный процент от ширины книги для рэйкаста")]
        [Range(0f, 2f)]
        public float maxDistancePercentToRaycast;

        [Tooltip("Префаб стрелки помощи")] public GameObject helpArrowPrefab;
        
        [Header("UI")] [Tooltip("Спрайты девочек")]
        public List<Sprite> girlsSprites;

        /// <summary>
        /// The task times and timeDecrement are whole seconds, while the two pause values are
        /// fractional seconds.
        /// </summary>
        [Header("ИГРОВЫЕ НАСТРОЙКИ")]
        [Tooltip("Максимальное время на решение задания (сек)")]
        public int maxTaskTime = 10;
        
        [Tooltip("Минимальное время на решение задания (сек)")]
        public int minTaskTime = 3;

        [Tooltip("Пауза между заданиями (сек)")]
        public float pauseTime = 0.5f;

        [Tooltip("Пауза перед исчезновением задания (сек)")]
        public float pauseBeforeDishHide = 2f;

        [Tooltip("Декремент времени для последующего задания (сек)")] 
        public int timeDecrement = 1;

        [Tooltip("Сколько даётся баллов на старте")]
        public int startScore = 10;

        [Tooltip("Сколько отнимается баллов за неправильный ответ (отрицательное значение)")]
        public int scoreDecrement = 1;

        [Tooltip("Сколько прибавляется баллов за правильный ответ (положительное значение)")]
        public int scoreIncrement = 1;
        
        [Tooltip("Сколько сердечек начисляется за выполненное задание")]
        public int heartsByLevelIncrement = 1;

        /// <summary>
        /// By default the book count starts at 1 and is capped at 20.
        /// </summary>
        [Header("НАСТРОЙКИ КНИГ")]
        [Tooltip("Стартовое число книг")]
        public int startBooksCount = 1;

        [Tooltip("Максимальное число книг")]
        public int maxBooksCount = 20;
    }
}
