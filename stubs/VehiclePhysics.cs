// Stand-in for the vehicle-physics components on the bus: they hold only what the game switches.
using UnityEngine;

namespace EVP
{
	public class VehicleStandardInput : MonoBehaviour { }

	public class VehicleAudio : MonoBehaviour { }

	public class RigidbodyPause : MonoBehaviour { public bool pause; }
}
