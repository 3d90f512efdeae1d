/*
 * Button component that opens a window of type T in the local UI root on each click. Options is
 * read on every click. When Options is null, the plain CreateWindow call is used; otherwise the
 * options are passed along.
 */
using LanvoVel.Shared.Ui;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GalraLio.Shared.Ui.Components
{
    [UnityEngine.RequireComponent(typeof(Button))]
    public abstract class WindowOpener<T> : strange.extensions.mediation.impl.View where T : Window
    {
        [Inject]
        public UiBuilder UiBuilder { get; set; }
        
        protected virtual IWindowOptions Options => null;
        
        protected override void Start()
        {
            base.Start();

            GetComponent<Button>().onClick.AddListener(() =>
            {
                if (Options == null)
                    UiBuilder.CreateWindow<T>(UiRootType.Local);
                else
                    UiBuilder.CreateWindowWithOptions<T>(Options, UiRootType.Local);
            });
        }
    }
}
