/*
 * Holds the name of the video to play, rewardedVideo by default.
 */
using UnityEngine;
using UnityEngine.Events;

internal class	UnityAdsVideoPlay
{
	public string	videoToPlay = "rewardedVideo";
}
