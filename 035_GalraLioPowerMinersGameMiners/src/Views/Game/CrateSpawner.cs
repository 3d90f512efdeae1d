/*
 * One-shot spawner that instantiates a crate view, picks its entry effect from the crate's origin,
 * and then destroys itself. Spawned views go under the spawner's parent, so they survive that
 * destruction.
 */
using DG.Tweening;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Views.Game;
using GalraLio.PowerMiners.Views.Game.Crates;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views.Game
{
    public class CrateSpawner : MonoBehaviour
    {
        [SerializeField] private FallingCrateAnimation fallingCrateAnimation;

        private Transform crateParent;

        private void Awake()
        {
            // Caching the parent lets spawned crates sit beside the spawner rather than under it,
            // since child objects would be destroyed along with it.
            crateParent = transform.parent;
        }

        public CrateView Spawn(CrateView prefab, Crate crate, CrateOrigin origin)
        {
            CrateView view = null;

            // Loading shows the crate at once, MinerUpgrade scales it in, and the listed reward
            // origins drop it from above. An origin not listed leaves view null.
            switch (origin)
            {
                case CrateOrigin.Loading:
                    view = SpawnInstantly(prefab, crate);
                    break;
                case CrateOrigin.MinerUpgrade:
                    view = SpawnWithBump(prefab, crate);
                    break;
                case CrateOrigin.Shop:
                case CrateOrigin.Tutorial:
                case CrateOrigin.FreeBox:
                case CrateOrigin.Debug:
                case CrateOrigin.Balloon:
                case CrateOrigin.CoolStuff:
                case CrateOrigin.DailyLogin:
                    view = FallFromClouds(prefab, crate);
                    break;
            }

            // The spawner is removed after one call whatever the origin, so each spawner serves a
            // single crate.
            Destroy(gameObject);

            return view;
        }

        private CrateView FallFromClouds(CrateView prefab, Crate crate)
        {
            var animation = Instantiate(fallingCrateAnimation, crateParent);
            var view = SpawnInstantly(prefab, crate);

            animation.Attach(view.transform);

            return view;
        }

        private CrateView SpawnWithBump(CrateView prefab, Crate crate)
        {
            var view = SpawnInstantly(prefab, crate);

            // From makes the tween run from zero up to the prefab's scale over 0.15 seconds, and
            // OutBack overshoots slightly before settling.
            view.transform.DOScale(Vector3.zero, 0.15f).From().SetEase(Ease.OutBack);

            return view;
        }

        private CrateView SpawnInstantly(CrateView prefab, Crate crate)
        {
            var view = Instantiate(prefab, crateParent);

            view.Init(crate);

            return view;
        }
    }
}
