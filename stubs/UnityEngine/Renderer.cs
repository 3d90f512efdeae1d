// Plain stand-in for the Unity engine: renderers (hold what the game sets; nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool enabledFlag = true;
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public bool isVisible { get { return enabledFlag && gameObject != null && gameObject.activeInHierarchy; } }
        public Material material { get; set; }
        /// <summary>
        /// This is the same object as material, whereas Unity's material getter returns a
        /// per-renderer copy.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get; set; } = new Material[0];
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class MeshRenderer : Renderer { }
}
