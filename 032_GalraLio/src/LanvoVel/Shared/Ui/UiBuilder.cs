using System;
using System.Collections.Generic;
using System.Linq;
using Fenradex.Shared.Ui;
using GalraLio.Shared.Ui;
using LanvoVel.Shared.Strange;
using LanvoVel.Shared.Ui.Windows;
using strange.extensions.injector.api;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LanvoVel.Shared.Ui
{
    /// <summary>
    /// Makes windows from their prefab in Resources (UI/Windows/ plus the WindowMeta id, else the
    /// type name) under the UiRoot of the requested type, hands them their options, injects them
    /// and shows them. Open windows are kept in opening order, so the last one is on top.
    /// </summary>
    public class UiBuilder : IWindowsChecker
    {
        private const string PrefabsPath = "UI/Windows/";

        private readonly List<Window> windows = new List<Window>();

        [Inject] public IInjectionBinder InjectionBinder { get; set; }
        [Inject] public WindowStack WindowStack { get; set; }

        /// <summary>
        /// A copy, so windows may be closed while it is walked through.
        /// </summary>
        public List<Window> CurrentWindows => windows.ToList();

        public bool IsAnyWindowsOpened => windows.Count > 0;

        public bool IsWindowOpened<T>() where T : Window => windows.OfType<T>().Any();

        public T CreateWindow<T>(UiRootType rootType = UiRootType.Global) where T : Window
        {
            return CreateWindowWithOptions<T>(null, rootType);
        }

        /// <summary>
        /// With addToStack the window is remembered in the WindowStack so it can be opened again.
        /// </summary>
        public T CreateWindowWithOptions<T>(IWindowOptions options, UiRootType rootType = UiRootType.Global, bool addToStack = true) where T : Window
        {
            var root = FindRoot(rootType);
            var prefab = Resources.Load<T>(PrefabsPath + PrefabId(typeof(T)));
            if (!prefab)
                throw new InvalidOperationException($"No prefab for window {typeof(T).Name}");

            Transform parent = null;
            if (root)
                parent = prefab.IsPopup ? root.PopUpsParent : root.WindowsParent;

            var window = Object.Instantiate(prefab, parent, false);
            window.SetOptions(options);
            // A window under a ContextView was already injected by its own Awake.
            if (!window.registeredWithContext)
            {
                InjectionBinder.injector.Inject(window, false);
                window.registeredWithContext = true;
            }

            if (root && parent)
                SpawnBackground(root, window);

            windows.Add(window);
            window.Closed += () => windows.Remove(window);

            if (addToStack)
                WindowStack.Push(new Opener(() => CreateWindowWithOptions<T>(options, rootType, false)));

            window.Open();
            return window;
        }

        public InfoPopUp ShowInfoPopUp(string text)
        {
            return CreateWindowWithOptions<InfoPopUp>(new InfoPopUpOptions { Text = text });
        }

        private static string PrefabId(Type windowType)
        {
            var meta = (WindowMetaAttribute) Attribute.GetCustomAttribute(windowType, typeof(WindowMetaAttribute));
            return meta != null ? meta.Id : windowType.Name;
        }

        /// <summary>
        /// The root of the requested type; any root when none has that type, none when the scene
        /// has no UiRoot at all.
        /// </summary>
        private static UiRoot FindRoot(UiRootType rootType)
        {
            var roots = Object.FindObjectsOfType<UiRoot>();
            return roots.FirstOrDefault(root => root.Type == rootType) ?? roots.FirstOrDefault();
        }

        /// <summary>
        /// The background goes under the window's parent, just below the window. A click on it
        /// closes the window when the window allows it.
        /// </summary>
        private static void SpawnBackground(UiRoot root, Window window)
        {
            var parent = window.transform.parent;
            UiBackground back;
            try
            {
                back = root.SpawnBackground(parent);
            }
            catch (ArgumentException)
            {
                // The root has no background prefab assigned.
                return;
            }

            back.transform.SetSiblingIndex(window.transform.GetSiblingIndex());
            if (window.TransparentBack)
                back.MakeTransparent();
            if (window.CloseOnBackgroundClick)
                back.ClickAction = window.Close;
            window.Closed += () =>
            {
                if (back)
                    Object.Destroy(back.gameObject);
            };
        }

        private class Opener : IOpener
        {
            private readonly Action open;

            public Opener(Action open)
            {
                this.open = open;
            }

            public void Open() => open();
        }
    }
}
