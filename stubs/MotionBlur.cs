// Stand-in for Unity's Standard Assets MotionBlur image effect: it holds the amount; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : MonoBehaviour
    {
        /// <summary>
        /// Starts at 0 here; the Standard Assets field defaults to 0.8.
        /// </summary>
        public float blurAmount;
    }
}
