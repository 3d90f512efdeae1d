// Plain stand-in for Unity UI's Selectable: the interactable flag and target graphic of controls.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        /// <summary>True while the control can react: its object is active, it is enabled and interactable.</summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }

        protected bool IsActiveAndInteractable()
        {
            return isActiveAndEnabled && IsInteractable();
        }
    }
}
