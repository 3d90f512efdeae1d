// Plain stand-in for DOTween's DG.Tweening.Plugins.Options: the option structs of the value tweeners.
// The game imports the namespace only.
namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
        public bool snapping;
    }

    public struct VectorOptions
    {
        public bool snapping;
    }
}
