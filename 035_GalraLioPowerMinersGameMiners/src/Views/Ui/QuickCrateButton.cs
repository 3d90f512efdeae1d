/*
 * Button view with an injected mines manager; Awake registers Click as the button's click handler.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui
{
    [RequireComponent(typeof(Button))]
    public class QuickCrateButton : View
    {
        [Inject]
        public IMinesManager MinesManager { get; set; }
        
        protected override void Awake()
        {
            base.Awake();
            GetComponent<Button>().onClick.AddListener(Click);
        }

        private void Click()
        {
            
        }
    }
}
