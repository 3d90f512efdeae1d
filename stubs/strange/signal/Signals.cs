// Working replacement for StrangeIoC: signals (typed listeners, once-listeners, dispatch; base listeners get the
// arguments as object[] — that is how the command binder hears a signal).
using System;
using System.Collections.Generic;
using strange.extensions.signal.api;

namespace strange.extensions.signal.api
{
    public interface IBaseSignal
    {
        void Dispatch(object[] args);
        void AddListener(Action<IBaseSignal, object[]> callback);
        void AddOnce(Action<IBaseSignal, object[]> callback);
        void RemoveListener(Action<IBaseSignal, object[]> callback);
        List<Type> GetTypes();
    }
}

namespace strange.extensions.signal.impl
{
    /// <summary>Placeholder argument type for signals that carry nothing.</summary>
    public struct Void
    {
    }

    /// <summary>Listener list: no duplicates, once-listeners removed before they run, safe against changes while dispatching.</summary>
    internal sealed class Listeners<TDelegate> where TDelegate : Delegate
    {
        private readonly List<TDelegate> all = new List<TDelegate>();
        private readonly HashSet<TDelegate> once = new HashSet<TDelegate>();

        public int Count { get { lock (all) return all.Count; } }

        public void Add(TDelegate d, bool isOnce)
        {
            if (d == null) return;
            lock (all)
            {
                if (!all.Contains(d)) all.Add(d);
                // StrangeIoC keeps once-listeners in a list separate from the regular ones, so a
                // delegate added both ways runs twice there. Here a delegate appears only once,
                // and the last Add decides whether it is a once-listener.
                if (isOnce) once.Add(d);
                else once.Remove(d);
            }
        }

        public void Remove(TDelegate d)
        {
            if (d == null) return;
            lock (all)
            {
                all.Remove(d);
                once.Remove(d);
            }
        }

        public void Clear()
        {
            lock (all)
            {
                all.Clear();
                once.Clear();
            }
        }

        /// <summary>The listeners to call now; once-listeners are taken off the list.</summary>
        public TDelegate[] Take()
        {
            lock (all)
            {
                // Listeners are called in the order they were added, with once-listeners mixed in
                // among them, whereas StrangeIoC calls every regular listener first and the
                // once-listeners after.
                TDelegate[] copy = all.ToArray();
                if (once.Count > 0)
                {
                    all.RemoveAll(once.Contains);
                    once.Clear();
                }
                return copy;
            }
        }
    }

    public class BaseSignal : IBaseSignal
    {
        private readonly Listeners<Action<IBaseSignal, object[]>> baseListeners = new Listeners<Action<IBaseSignal, object[]>>();

        /// <summary>Dispatches with untyped arguments (typed listeners get them too).</summary>
        public virtual void Dispatch(object[] args)
        {
            DispatchToBase(args);
        }

        protected void DispatchToBase(object[] args)
        {
            foreach (Action<IBaseSignal, object[]> listener in baseListeners.Take()) listener(this, args);
        }

        public void AddListener(Action<IBaseSignal, object[]> callback) { baseListeners.Add(callback, false); }
        public void AddOnce(Action<IBaseSignal, object[]> callback) { baseListeners.Add(callback, true); }
        public void RemoveListener(Action<IBaseSignal, object[]> callback) { baseListeners.Remove(callback); }

        public virtual void RemoveAllListeners() { baseListeners.Clear(); }

        public virtual List<Type> GetTypes() { return new List<Type>(); }

        internal static T Arg<T>(object[] args, int i)
        {
            return args != null && args.Length > i && args[i] != null ? (T)args[i] : default(T);
        }
    }

    public class Signal : BaseSignal
    {
        private readonly Listeners<Action> listeners = new Listeners<Action>();

        public int listenerCount { get { return listeners.Count; } }

        public void AddListener(Action callback) { listeners.Add(callback, false); }
        public void AddOnce(Action callback) { listeners.Add(callback, true); }
        public void RemoveListener(Action callback) { listeners.Remove(callback); }

        public override void RemoveAllListeners()
        {
            listeners.Clear();
            base.RemoveAllListeners();
        }

        public void Dispatch()
        {
            foreach (Action listener in listeners.Take()) listener();
            DispatchToBase(new object[0]);
        }

        public override void Dispatch(object[] args) { Dispatch(); }
    }

    public class Signal<T> : BaseSignal
    {
        private readonly Listeners<Action<T>> listeners = new Listeners<Action<T>>();

        public int listenerCount { get { return listeners.Count; } }

        public void AddListener(Action<T> callback) { listeners.Add(callback, false); }
        public void AddOnce(Action<T> callback) { listeners.Add(callback, true); }
        public void RemoveListener(Action<T> callback) { listeners.Remove(callback); }

        public override void RemoveAllListeners()
        {
            listeners.Clear();
            base.RemoveAllListeners();
        }

        public void Dispatch(T type1)
        {
            foreach (Action<T> listener in listeners.Take()) listener(type1);
            DispatchToBase(new object[] { type1 });
        }

        public override void Dispatch(object[] args) { Dispatch(Arg<T>(args, 0)); }

        public override List<Type> GetTypes() { return new List<Type> { typeof(T) }; }
    }

    public class Signal<T, U> : BaseSignal
    {
        private readonly Listeners<Action<T, U>> listeners = new Listeners<Action<T, U>>();

        public int listenerCount { get { return listeners.Count; } }

        public void AddListener(Action<T, U> callback) { listeners.Add(callback, false); }
        public void AddOnce(Action<T, U> callback) { listeners.Add(callback, true); }
        public void RemoveListener(Action<T, U> callback) { listeners.Remove(callback); }

        public override void RemoveAllListeners()
        {
            listeners.Clear();
            base.RemoveAllListeners();
        }

        public void Dispatch(T type1, U type2)
        {
            foreach (Action<T, U> listener in listeners.Take()) listener(type1, type2);
            DispatchToBase(new object[] { type1, type2 });
        }

        public override void Dispatch(object[] args) { Dispatch(Arg<T>(args, 0), Arg<U>(args, 1)); }

        public override List<Type> GetTypes() { return new List<Type> { typeof(T), typeof(U) }; }
    }

    public class Signal<T, U, V> : BaseSignal
    {
        private readonly Listeners<Action<T, U, V>> listeners = new Listeners<Action<T, U, V>>();

        public int listenerCount { get { return listeners.Count; } }

        public void AddListener(Action<T, U, V> callback) { listeners.Add(callback, false); }
        public void AddOnce(Action<T, U, V> callback) { listeners.Add(callback, true); }
        public void RemoveListener(Action<T, U, V> callback) { listeners.Remove(callback); }

        public override void RemoveAllListeners()
        {
            listeners.Clear();
            base.RemoveAllListeners();
        }

        public void Dispatch(T type1, U type2, V type3)
        {
            foreach (Action<T, U, V> listener in listeners.Take()) listener(type1, type2, type3);
            DispatchToBase(new object[] { type1, type2, type3 });
        }

        public override void Dispatch(object[] args) { Dispatch(Arg<T>(args, 0), Arg<U>(args, 1), Arg<V>(args, 2)); }

        public override List<Type> GetTypes() { return new List<Type> { typeof(T), typeof(U), typeof(V) }; }
    }
}
