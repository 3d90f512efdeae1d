using strange.extensions.injector.api;
using strange.extensions.mediation.impl;

namespace LanvoVel.FrameClient.StrangeIoC.scripts.strange
{
    /// <summary>
    /// A scene view that binds itself as T as soon as it is injected, so logic classes can reach
    /// it (through LazyInject&lt;T&gt;); the binding is dropped when the view is destroyed.
    /// </summary>
    public abstract class InjectableView<T> : View where T : class
    {
        [Inject]
        public IInjectionBinder InjectionBinder { get; set; }

        [PostConstruct]
        public void BindAsInjectable()
        {
            InjectionBinder.Unbind<T>();
            InjectionBinder.Bind<T>().ToValue((T) (object) this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            InjectionBinder?.Unbind<T>();
        }
    }
}
