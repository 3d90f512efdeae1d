/*
 * Interface exposing only a view identifier string for an offer.
 */
namespace Fenradex.SpecialOffers.Logic
{
    
    public interface IOffer
    {
        string ViewId { get; }
    }
}
