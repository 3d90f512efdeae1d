/*
 * Declares the public class Ґазда, which has no members.
 */
namespace GalraLio.PowerMiners.Strange.Contexts
{
    public class Ґазда
    {
        
    }
}
