/*
 * Scene component exposing editor-assigned parents for windows and popups plus the root's type,
 * and spawning copies of its background.
 */
using Fenradex.Shared.Ui;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace LanvoVel.Shared.Ui
{
    public class UiRoot : MonoBehaviour
    {
        [SerializeField, EditorAssigned] private Transform windowsParent;
        [SerializeField, EditorAssigned] private Transform popUpsParent;
        [SerializeField, EditorAssigned] private UiRootType type;
        
        [SerializeField, EditorAssigned] private UiBackground back;

        public UiRootType Type => type;
        public Transform WindowsParent => windowsParent;
        public Transform PopUpsParent => popUpsParent;


        /// <summary>
        /// Passing false keeps the prefab's local placement relative to the new parent instead of
        /// its world placement.
        /// </summary>
        public UiBackground SpawnBackground(Transform parent) => Instantiate(back, parent, false);
    }
}
