/*
 * Binds the music and sound sliders to GameController volumes and saves the raw slider values in
 * PlayerPrefs. Start restores saved values, and the change handlers apply and save each new value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Core
{
    public class Volume : MonoBehaviour
    {
        [SerializeField]
        private Slider musicSlider;
        [SerializeField]
        private Slider soundSlider;

        private GameController gameController;
        [SerializeField] float musicMaxVolume = 0.2f;
        void Start()
        {
            gameController = FindObjectOfType<Core.GameController>();

            if (PlayerPrefs.HasKey("MusicVolume"))
            {
                musicSlider.value = PlayerPrefs.GetFloat("MusicVolume");
                // Music is scaled by musicMaxVolume: slider 0.5 with the default 0.2 gives 0.1.
                // The unscaled value is saved, so reloading does not shrink it again.
                gameController.VolumeMusic = musicSlider.value * musicMaxVolume;
            }

            if (PlayerPrefs.HasKey("SoundVolume"))
            {
                soundSlider.value = PlayerPrefs.GetFloat("SoundVolume");
                gameController.SoundVolume = soundSlider.value;
            }
        }

        public void OnMusicValueChanged ()
        {
            // Guarded because a slider change may arrive before Start has found the controller;
            // the value is still saved.
            if (gameController != null)
            {
                gameController.VolumeMusic = musicSlider.value * musicMaxVolume;
            }

            PlayerPrefs.SetFloat("MusicVolume", musicSlider.value );
        }

        public void OnSoundValueChanged()
        {
            if (gameController != null)
            {
                gameController.SoundVolume = soundSlider.value;
            }

            PlayerPrefs.SetFloat("SoundVolume", soundSlider.value);
        }
    }
}
