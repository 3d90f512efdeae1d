/*
 * A bindable flag switches an Image between a serialized material and tint and the defaults. True
 * applies both the material and the tint; false removes the material and sets the color to white.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityWeld.Binding;

namespace Fenradex.Utils.Views
{
    [RequireComponent(typeof(Image))]
    public class ImageMaterialSwitcher : MonoBehaviour
    {
        [SerializeField] private Material material;
        [SerializeField] private Color color;
        private bool materialApplied;
        
        [Binding]
        public bool MaterialApplied
        {
            get => this.materialApplied;
            set
            {
                this.materialApplied = value;
                // The Image is fetched on each set rather than cached in a field.
                var image = this.GetComponent<Image>();
                image.material = value ? this.material : null;
                image.color = value ? this.color : Color.white;
            }
        }
    }
}
