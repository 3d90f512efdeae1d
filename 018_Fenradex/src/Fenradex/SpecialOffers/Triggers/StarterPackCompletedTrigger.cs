/*
 * A trigger that activates once the provider's starter-pack offer reports completion; if no such
 * offer exists, Check does nothing.
 */
using System.Linq;
using Fenradex.SpecialOffers.Logic;
using GalraLio.MyGym.Logic.Common.Triggers;
using GalraLio.MyGym.Logic.SpecialOffers;

namespace Fenradex.SpecialOffers.Triggers
{
    public class StarterPackCompletedTrigger : Trigger
    {
        [Inject]
        public IOffersProvider OffersProvider { get; set; }

        public override void Check()
        {
            // Only the first offer of type StarterPack is considered.
            var starterPack = OffersProvider.GetAll().FirstOrDefault(offer => offer.Type == OfferType.StarterPack);
            if (starterPack == null)
                return;

            if (starterPack.IsCompleted)
                Activate();
        }
    }
}
