using UnityEngine;

namespace EVP
{
	public class LevelsManager : MonoBehaviour {
		// The level being played, 1 to 30; it stays across scene loads.
		public static int LevelsName = 1;
	}
}
