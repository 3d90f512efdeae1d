using System;
using strange.extensions.signal.impl;

namespace GalraLio.Shared.Extensions
{
    public static class SignalExtensions
    {
        /// <summary>
        /// Calls the listener only for dispatches whose argument passes the condition. A listener
        /// that belongs to a destroyed Unity object is dropped at its next dispatch.
        /// </summary>
        public static void AddListenerWhen<T>(this Signal<T> signal, Func<T, bool> condition, Action<T> listener)
        {
            Action<T> filtered = null;
            filtered = argument =>
            {
                if (listener.Target is UnityEngine.Object owner && !owner)
                {
                    signal.RemoveListener(filtered);
                    return;
                }

                if (condition(argument))
                    listener(argument);
            };
            signal.AddListener(filtered);
        }
    }
}
