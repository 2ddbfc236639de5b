using UnityEngine;

namespace EVP
{
	public class ParkingZone : MonoBehaviour {
		public static bool LevelCleared;

		private void Awake()
		{
			// Each level starts uncleared.
			LevelCleared = false;
		}
		private void OnTriggerEnter(Collider other)
		{
			// Only the player's bus clears the level.
			if (other.name == VehicleManager.VName)
				LevelCleared = true;
		}
	}
}
