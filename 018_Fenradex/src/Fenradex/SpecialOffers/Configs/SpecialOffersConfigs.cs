/*
 * Remote-configuration holder whose Offers array comes from the multi-config key "offers" and
 * feeds SpecialOffersProvider.
 */
using GalraLio.Data.RemoteConfiguration;
using GalraLio.MyGym.Logic.SpecialOffers;

namespace Fenradex.SpecialOffers.Configs
{

    public class SpecialOffersConfigs
    {
        [ConfigJsonProperty(Key = "offers", IsMultiConfig = true)]
        public SpecialOfferDescriptor[] Offers { get; private set; }
    }
}
