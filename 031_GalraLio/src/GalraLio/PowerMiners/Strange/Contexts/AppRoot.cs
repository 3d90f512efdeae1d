/*
 * Unity entry object for the app context. Awake keeps the object across scene loads, creates
 * AppContext and sets the static Inited flag that StartSceneLoader checks. Start runs the context.
 */
using JetBrains.Annotations;
using GalraLio.MyGym.Core.Strange;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalraLio.PowerMiners.Strange.Contexts
{
    public class AppRoot : CoroutinerContextView
    {
        public static bool Inited;
        
        private static bool applicationQuitCalled;
        
        #region MonoBehaviour
        
        [UsedImplicitly]
        public void Awake()
        {
            DontDestroyOnLoad(gameObject);
            
            context = new AppContext(this);
            Inited = true;
        }

        [UsedImplicitly]
        public void Start()
        {
            Application.runInBackground = true;
            // Application settings are applied just before the context starts.
            Application.targetFrameRate = 0;
            
            context.Start();
        }

        [UsedImplicitly]
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (applicationQuitCalled)
                return;
            
            OnApplicationQuit();
        }

        [UsedImplicitly]
        public void OnApplicationQuit()
        {
            // The static flag makes the log run once, whichever of OnDestroy or OnApplicationQuit
            // comes first.
            if (applicationQuitCalled)
                return;
            
            applicationQuitCalled = true;
            
            Debug.Log("App is shutting down, bye!");
        }
        #endregion
    }
}
