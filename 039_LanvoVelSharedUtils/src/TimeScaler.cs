using UnityEngine;

namespace LanvoVel.Shared.Utils
{
    /// <summary>
    /// удабл для замедления времени.
    /// Добавить на сцену объект со скриптом или на камеру.
    /// при старте игры появится в левом верхнем углу слайдер для контроля Time.timeScale
    /// </summary>
    public class TimeScaler : MonoBehaviour
    {
        /// <summary>
        /// OnGUI can run several times per frame; each pass reads and rewrites Time.timeScale, so
        /// other scripts' changes get clamped.
        /// </summary>
        public void OnGUI()
        {
            // Range .01 to 1 never pauses or speeds up the game; a timeScale above 1 is pulled
            // down to 1.
            Time.timeScale = GUI.HorizontalSlider(new Rect(20, 20, 150, 20), Time.timeScale, .01f, 1.0f);
        }
    }
}
