using UnityEngine;

/// <summary>
/// Base type that BaseUI stacks and toggles.
/// </summary>
public class Menu : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
