/*
 * On start, if Steam is initialized, logs the user's Steam ID and loads the main menu; otherwise
 * it stays in this scene.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
	void Start ()
	{
		if (!SteamManager.Initialized) {
			return;
		}
		var data = Steamworks.SteamUser.GetSteamID();
		string uid = data.m_SteamID.ToString();
		Debug.Log("UID:" + uid);
		Application.LoadLevel("MainMenu");
	}
	void Update ()
	{
		
	}
}
