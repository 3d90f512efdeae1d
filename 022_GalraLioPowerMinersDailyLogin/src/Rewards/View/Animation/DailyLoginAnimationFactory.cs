/*
 * Maps string ids to animation types, and each Create call builds a new instance of the type
 * registered for that id.
 */
using System;
using System.Collections.Generic;

namespace GalraLio.PowerMiners.DailyLogin.Rewards.View.Animation {

    internal interface IDailyLoginAnimationFactory {
        DailyLoginAnimation Create(string id);

        void Register<TAnimation>(string id) where TAnimation : DailyLoginAnimation;
    }
    
    internal sealed class DailyLoginAnimationFactory : IDailyLoginAnimationFactory {

        private IDictionary<string, Type> animations = new Dictionary<string, Type>();

        public DailyLoginAnimation Create(string id) {
            if (string.IsNullOrEmpty(id)) {
                return null;
            }
            
            // An empty, null or unregistered id returns null instead of throwing. The true
            // argument lets a non-public parameterless constructor be used.
            if (animations.TryGetValue(id, out var type)) {
                return (DailyLoginAnimation) Activator.CreateInstance(type, true);
            }
            return null;
        }

        public void Register<TAnimation>(string id) where TAnimation : DailyLoginAnimation {
            // Registering the same id again replaces the type stored earlier.
            animations[id] = typeof(TAnimation);
        }
    }
}
