// Stand-in for the zigzag-runner template's game controller, whose 3D run is not rebuilt: it logs the messages it takes.
using UnityEngine;

namespace Zigzag
{
	public class ZIRGameController : MonoBehaviour
	{
		void Unpause()
		{
			Debug.Log("ZIRGameController: Unpause");
		}

		void SetupPlayer()
		{
			Debug.Log("ZIRGameController: SetupPlayer");
		}
	}
}
