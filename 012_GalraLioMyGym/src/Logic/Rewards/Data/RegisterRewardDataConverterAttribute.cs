/*
 * Marks a converter class so that the reward data factory finds and creates it automatically.
 */
using System;

namespace GalraLio.MyGym.Logic.Rewards.Data
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterRewardDataConverterAttribute : Attribute
    {
    }
}
