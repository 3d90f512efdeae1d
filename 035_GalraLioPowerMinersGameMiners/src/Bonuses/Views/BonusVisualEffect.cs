/*
 * Tags a spawned bonus effect with its inspector-set bonus type; Complete removes the effect's
 * whole game object.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses.Views
{
    public class BonusVisualEffect : MonoBehaviour
    {
        [EditorAssigned]
        [SerializeField]
        private BonusType bonusType;
        public BonusType BonusType => bonusType;
        public void Complete()
        {
            Destroy(gameObject);
        }
    }
}
