// Stand-in for the translucent-image blur plug-in (LeTai.Asset.TranslucentImage): the blur source
// on a camera. Nothing is blurred; the values are kept for whoever reads them.
using UnityEngine;

namespace LeTai.Asset.TranslucentImage
{
    public class TranslucentImageSource : MonoBehaviour
    {
        /// <summary>Whether the blurred image is shown.</summary>
        public bool preview;
        /// <summary>How strong the blur is.</summary>
        public float Strength;
    }
}
