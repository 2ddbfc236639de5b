// Stand-in for the AdColony rewarded-video service: a configured zone has a video, which plays at once and reports through both callbacks.
using System;

public static class AdColony
{
	public static Action<bool> OnVideoFinished;
	public static Action<bool, string, int> OnV4VCResult;
	// The reward of a watched video; a test may make the video fail.
	public const int RewardAmount = 25;
	public static bool VideoFails;
	static string[] zones = new string[0];

	public static void Configure(string version, string appId, string[] zoneIds) { zones = zoneIds; }
	public static bool IsV4VCAvailable(string zoneId) { return Array.IndexOf(zones, zoneId) >= 0; }
	public static void OfferV4VC(bool postPopup, string zoneId) { ShowV4VC(postPopup, zoneId); }
	public static void ShowV4VC(bool postPopup, string zoneId)
	{
		OnVideoFinished(true);
		OnV4VCResult(!VideoFails, zoneId, VideoFails ? 0 : RewardAmount);
	}
}
