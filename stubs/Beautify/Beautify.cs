// Stand-in for Beautify (image effect): the component, with nothing drawn.
using UnityEngine;

namespace BeautifyEffect
{
    public class Beautify : MonoBehaviour
    {
    }
}
