// Stand-in for Standard Assets' AutoCam camera rig: an empty component, as the game only holds it.
namespace UnityStandardAssets.Cameras
{
	public class AutoCam : UnityEngine.MonoBehaviour
	{
	}
}
