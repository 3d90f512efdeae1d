using strange.extensions.injector.api;

namespace LanvoVel.FrameClient.StrangeIoC.scripts.strange
{
    /// <summary>
    /// Injects a dependency that may be bound only later (a scene view, say): Value asks the
    /// binder on every read, so it follows the binding that is current at that time.
    /// </summary>
    public class LazyInject<T>
    {
        [Inject]
        public IInjectionBinder InjectionBinder { get; set; }

        public T Value => InjectionBinder.GetInstance<T>();
    }
}
