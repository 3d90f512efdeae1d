using LanvoVel.Shared.Ui;

namespace GalraLio.Core.Shop.Store.Views
{
    /// <summary>
    /// Класс, содержащий дополнительные параметры запуска при открытии окна-индикатора процесса обработки статуса покупки inApp.
    /// </summary>
    public sealed class InAppProcessingWindowOptions : IWindowOptions
    {
        /// <summary>
        /// Текст, отображаемый в индикаторе, информирующий пользователя о получении покупки.
        /// </summary>
        public string Message { get; set; }
    }
}
