using System.Collections.Generic;

namespace GalraLio.MyGym.Logic.Rewards
{
    /// <summary>
    /// Выдает награду, обрабатывает её.
    /// </summary>
    public interface IRewarder
    {
        /// <summary>
        /// Called once by the installer's initializer before rewards are given.
        /// </summary>
        void Init();

        /// <summary>
        /// Выдает награду.
        /// </summary>
        /// <param name="reward">Награда.</param>
        void GiveReward(Reward reward);

        /// <summary>
        /// Выдает награду.
        /// </summary>
        /// <param name="rewardOptions">Настройки выдачи награды.</param>
        void GiveReward(RewardOptions rewardOptions);

        /// <summary>
        /// Выдает несколько наград.
        /// </summary>
        /// <param name="reward">Награды.</param>
        void GiveRewards(params Reward[] reward);

        /// <summary>
        /// Each option carries its own positions for particles, explosion and pop-up.
        /// </summary>
        void GiveRewards(List<RewardOptions> reward);

        /// <summary>
        /// Сохраняет награду для выдачи позже.
        /// </summary>
        /// <param name="reward">Награда.</param>
        /// <returns>Идентификатор награды.</returns>
        string SaveDelayReward(Reward reward);

        /// <summary>
        /// Выдать и удалить отложенную награду.
        /// </summary>
        /// <param name="id">Идентификатор награды.</param>
        /// <returns>false - если награда не выдана или не найдена.</returns>
        bool RemoveDelayReward(string id);
    }
}
