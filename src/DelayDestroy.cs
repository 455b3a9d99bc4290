/*
 * Destroys its game object timeDestroy seconds after Start.
 */
using UnityEngine;

public class DelayDestroy : MonoBehaviour
{
	public float timeDestroy = 5f;

	private void Start()
	{
		Object.Destroy(this.gameObject, this.timeDestroy);
	}

	private void Update()
	{
	}
}
