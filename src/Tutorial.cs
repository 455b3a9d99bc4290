/*
 * Shows a tutorial object for five seconds in scenes Test_1 and Test_2. It is skipped when
 * onlyOnce is set and the stored _tutorial value is at least this level's number.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {
	public GameObject[] steps;
	public bool onlyOnce;

	// Use this for initialization
	void Start () {
		// Scene names must be Test_ followed by a number, or int.Parse throws.
		int level = int.Parse(Application.loadedLevelName.Substring("Test_".Length));
		int max = PlayerPrefs.GetInt ("_tutorial", 0);
		if (onlyOnce && max >= level) {
			return;	
		}
		if (Application.loadedLevelName == "Test_1") {
			StartCoroutine(PlayScene(steps[0],5));
		}
		if (Application.loadedLevelName == "Test_2") {
			StartCoroutine(PlayScene(steps[1],5));
		}
	}
	
	IEnumerator PlayScene(GameObject obj, float delay)
	{
		obj.SetActive(true);
		
		yield return new WaitForSeconds(5);
		
		obj.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
