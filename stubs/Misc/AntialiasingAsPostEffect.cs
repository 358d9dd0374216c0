// Stand-in for Unity's standard-assets image effect AntialiasingAsPostEffect: nothing is drawn, so the camera
// effect has no state; the game only finds it on the main camera and destroys it.
using UnityEngine;

public class AntialiasingAsPostEffect : MonoBehaviour
{
}
