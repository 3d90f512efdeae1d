using System;
using GalraLio.MyGym.View.Rewards;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Rewards
{
    /// <summary>
    /// Обрабатывает награды для их визуального представления.
    /// </summary>
    public interface IVisualRewarder
    {
        /// <summary>
        /// Дает награду наиболее зрелищным путем.
        /// </summary>
        /// <param name="options">Настройки просмтора награды.</param>
        /// <param name="onCompleted">Событие, вызывающеся после выдачи награды.</param>
        void GiveRewardWithParticles(RewardOptions options, Action<RewardOptions> onCompleted);

        /// <summary>
        /// Отображает несколько наград во всплывающем окошке.
        /// </summary>
        /// <param name="position">Позиция на экране.</param>
        /// <param name="scale">Масштабирование.</param>
        /// <param name="rewards">Награды.</param>
        void ShowRewardsPopup(Vector3 position, float scale, params Reward[] rewards);

        /// <summary>
        /// Создает частицы, вылетающие из точки и летящие в строну кошелька приза.
        /// </summary>
        /// <param name="reward">Награда.</param>
        /// <param name="position">Позиция из которой будут вылетать частице.</param>
        void ShowParticlesExplosion(Reward reward, Vector3 position);

        /// <summary>
        /// Получает настройки визального отображения награды.
        /// </summary>
        RewardVisualOptions PrepareVisualOptionsFor(Reward reward);
    }
}
