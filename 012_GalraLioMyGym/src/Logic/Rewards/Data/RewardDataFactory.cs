/*
 * Holds an ordered list of reward converters. The constructor fills the list with every attributed
 * converter found by reflection, and RegisterConverter appends more afterwards. Both conversion
 * methods take the first converter whose check accepts the input. When none matches, the failure
 * is logged and rethrown.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Rewards.Data
{
    public sealed class RewardDataFactory : IRewardDataFactory
    {
        /// <summary>
        /// Order matters: converters found by the scan come first, manual registrations after them,
        /// and the earliest match wins.
        /// </summary>
        private readonly List<IRewardDataConverter> converters = new List<IRewardDataConverter>();

        public RewardDataFactory()
        {
            GetRegisters();
        }

        public void RegisterConverter<TReward, TRewardData>(RewardDataConverter<TReward, TRewardData> converter) where TReward : Reward where TRewardData : RewardData
        {
            converters.Add(converter);
        }

        public Reward CreateReward(RewardData rewardData)
        {
            try
            {
                // First throws InvalidOperationException when no converter accepts the data; the
                // catch logs the type name and rethrows the same exception.
                return converters.First(t => t.CanConvertObject(rewardData)).CreateObject(rewardData);
            }
            catch (Exception e)
            {
                Debug.Log(string.Format("Can't find converter for {0}, more information: '{1}'", rewardData.GetType().FullName, e));
                throw;
            }
        }

        public RewardData CreateData(Reward reward)
        {
            try
            {
                // Same lookup in the other direction, so with two converters for one reward type
                // the earlier one always wins.
                return converters.First(t => t.CanConvertData(reward)).CreateData(reward);
            }
            catch (Exception e)
            {
                Debug.Log(string.Format("Can't find converter for {0}, more information: '{1}'", reward.GetType().FullName, e));
                throw;
            }
        }

        private void GetRegisters()
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

            Type converterType = typeof(IRewardDataConverter);
            Type attribute = typeof(RegisterRewardDataConverterAttribute);

            foreach (var assembly in assemblies)
            {
                // Only concrete types that implement the converter interface, directly or through
                // a base class, are considered.
                foreach (var type in assembly.GetTypes().Where(x => !x.IsAbstract && x.GetInterfaces().Contains(converterType)))
                {
                    // The inherit flag is true, so a subclass of an attributed converter is also
                    // registered.
                    if (Attribute.GetCustomAttribute(type, attribute, true) != null)
                    {
                        // The true argument allows a non-public parameterless constructor; a type
                        // without any parameterless constructor makes this throw.
                        converters.Add((IRewardDataConverter)Activator.CreateInstance(type, true));
                    }
                }
            }
        }
    }
}
