/*
 * After injection, loads a settings asset from Resources at "Settings/" plus the type name, for
 * example Settings/AudioSettings for an AudioSettings type. Subclasses react in OnLoaded, which is
 * skipped if loading fails and Data stays null.
 */
using UnityEngine;

namespace LanvoVel.FrameClient.Shared.Utils {
    public class InspectorSettings<T> where T : ScriptableObject {
        public T Data {
            get;
            private set;
        }
        
        [PostConstruct]
        public void Prepare() {
            string path = "Settings/" + typeof (T).Name;
            Data = Resources.Load<T>(path);
            if (Data == null) {
                Debug.LogError("Error while loading settings from path " + path);
                return;
            }
            
            OnLoaded();
        }

        protected virtual void OnLoaded() {}
    }
}
