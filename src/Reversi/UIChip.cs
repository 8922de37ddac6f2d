using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Reversi
{
    public class UIChip : MonoBehaviour
    {
        public Point position;

        [SerializeField] Animator animator;
        [SerializeField] AudioSource audioSource;
        [SerializeField] AudioClip placeClip;
        [SerializeField] AudioClip reverseClip;

        private Vector3 randomizedPosition;
        private float randomizedRotation;

        // Если ты уже не вкурил - получаешь тип чипа
        private ChipType chipType;
        public ChipType ChipType
        {
            get { return chipType; }
        }

        // Возможный ход? Да/Нет
        private bool possibleMove;
        public bool PossibleMove
        {
            get { return possibleMove; }
        }

        // Плавно перемещаем и поворачиваем шайбу к случайной позиции
        public void Update()
        {
            // Если позиция не просчитана - выходим
            if (position.x == -1)
                return;

            // Если случайная позиция не задана, задаем случайное смещение и поворот
            if (randomizedPosition.x == 0)
            {
                float randX = Random.value * 0.12f - 0.06f;
                float randY = Random.value * 0.12f - 0.06f;

                randomizedPosition = new Vector3(position.x * 0.85f - 2.98f + randX, -position.y * 0.85f + 2.98f + randY, -1);
                randomizedRotation = Random.value * 60 - 30;
            }

            // Если позиции не равны - перемещаем
            if (Vector3.Distance(transform.position, randomizedPosition) > 0)
            {
                transform.position = Vector3.MoveTowards(transform.position, randomizedPosition, 0.01f);

                // Соответственно вращаем шайбу
                Quaternion currentRotation = transform.localRotation;
                Quaternion targetRotation = Quaternion.Euler(0, 0, randomizedRotation);

                transform.localRotation = Quaternion.RotateTowards(currentRotation, targetRotation, 2f);
            }
        }

        // Функция для добавления на доску, начнем со вставки
        public void SetChipType(ChipType chipType, bool possibleMove = false)
        {
            bool chipPlaced = false;
            bool chipFlipped = false;

            // Если тип до изменения не равен новому + новый тип не равен пустой клетке - мы добавляем
            if (this.chipType != chipType && chipType != ChipType.NONE)
            {
                if (this.chipType == ChipType.NONE)
                {
                    chipPlaced = true;
                }
                else
                {
                    chipFlipped = true;
                }
            }

            this.chipType = chipType;

            if (chipType != ChipType.NONE)
            {
                possibleMove = false;
            }

            this.possibleMove = possibleMove;

            StartCoroutine(DelayedChipAct(possibleMove, chipPlaced, chipFlipped, chipType));
        }

        // И лучшим способом сделать ожидание указанное нам будет корутиновый метод кстати
        IEnumerator DelayedChipAct(bool possibleMove, bool chipPlaced, bool chipFlipped, ChipType chipType)
        {
            float delay = 0;

            if (chipFlipped) { delay = 0.5f; }

            yield return new WaitForSeconds(delay);

            if (possibleMove)
            {
                // Также по правилам - проигрываем анимации
                animator.SetInteger("chipType", 3);
            }
            else
            {
                animator.SetInteger("chipType", (int)chipType);
            }

            // Если оно добавилась - звуковые последствия
            if (chipPlaced)
            {
                PlayPlaceSound();
                // Сбрасываем позицию, чтобы рандомизировать ее заново
                randomizedPosition = new Vector3();
            }
            else if (chipFlipped)
            {
                randomizedPosition = new Vector3();

                yield return new WaitForSeconds(0.3f);

                PlayReveseSound();
            }
        }

        public void PlayPlaceSound()
        {
            audioSource.clip = placeClip;
            audioSource.timeSamples = (int)(placeClip.samples * 0.2f);
            audioSource.Play();
        }

        public void PlayReveseSound()
        {
            audioSource.clip = reverseClip;
            audioSource.Play();
        }
    }
}
