/*
 * Enumerates five particle-count modes, implicitly numbered 0 to 4 in declaration order.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace GalraLio.MyGym.View.Rewards
{
    public enum ParticlesCountType
    {
        OneToOne,
        Logarithmic,
        Pow,
        DivideByTwo,
        ConstantTen
    }
}
