/*
 * Five named modes for the particle count used by reward visuals.
 */
namespace GalraLio.MyGym.View.Rewards
{
    public enum ParticlesCountType
    {
        OneToOne,
        Logarithmic,
        Pow,
        DivideByTwo,
        ConstantTen,
    }
}
