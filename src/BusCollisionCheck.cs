using UnityEngine;

namespace EVP
{
	public class BusCollisionCheck : MonoBehaviour {
		public static bool BusCrashed;

		private void Awake()
		{
			// Each level starts with the bus whole.
			BusCrashed = false;
		}
		private void OnCollisionEnter(Collision collision)
		{
			BusCrashed = true;
		}
	}
}
