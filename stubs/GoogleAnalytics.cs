// Stand-in for Google Analytics: it logs each screen it is told of.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake() { instance = this; }
	public void LogScreen(string title) { Debug.Log("LogScreen " + title); }
}
