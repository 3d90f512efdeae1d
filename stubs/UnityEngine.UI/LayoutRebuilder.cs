// Plain stand-in for Unity UI's LayoutRebuilder. There is no layout engine, so a rebuild has nothing to do.
using UnityEngine;

namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }

        public static void MarkLayoutForRebuild(RectTransform rect)
        {
        }
    }
}
