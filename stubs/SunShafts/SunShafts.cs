// Stand-in for UnityStandardAssets.ImageEffects (Unity standard assets): SunShafts, with nothing drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour
    {
    }

    public class SunShafts : PostEffectsBase
    {
    }
}
