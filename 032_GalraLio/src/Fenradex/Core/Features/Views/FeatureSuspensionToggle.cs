/*
 * Binds a UI toggle to one feature's suspension state, looked up by the serialized featureId. The
 * toggle starts on when the feature is not suspended, and flipping it asks the suspender to set
 * the opposite value.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Fenradex.Core.Features.Views
{
    [RequireComponent(typeof(Toggle))]
    public class FeatureSuspensionToggle : View
    {
        [SerializeField]
        private string featureId;

        [Inject]
        public IFeatureSuspender FeatureSuspender { get; set; }
        
        [Inject]
        public IFeatureSet FeatureSet { get; set; }
        
        protected override void Start()
        {
            base.Start();
            var toggle = this.GetComponent<Toggle>();

            var feature = this.FeatureSet.GetFeatureById(this.featureId);
            // If no feature has this Id, the toggle is left unbound and no listener is added.
            if (feature == null)
            {
                Debug.LogError($"can not find feature {this.featureId}");
                return;
            }
            
            toggle.isOn = !feature.IsSuspended;
            toggle.onValueChanged.AddListener(this.OnToggled);
        }

        private void OnToggled(bool value)
        {
            this.FeatureSuspender.SetFeatureSuspendedTo(this.featureId, !value);
        }
    }
}
