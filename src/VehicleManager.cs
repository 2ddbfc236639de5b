using UnityEngine;

namespace EVP
{
	public class VehicleManager : MonoBehaviour {
		// The name of the vehicle the player drives.
		public static string VName;

		private void Awake()
		{
			VName = name;
		}
	}
}
