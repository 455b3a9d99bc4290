/*
 * Scrolls the main texture of its renderer's material by offsetSpeed per second, keeping each
 * offset component between 0 and 1.
 */
using UnityEngine;

public class SydenixMoveTexture : MonoBehaviour
{
	public Vector2 offsetSpeed;
	private Material mat;

	private void Start()
	{
		mat = GetComponent<MeshRenderer>().material;
	}

	private void Update()
	{
		Vector2 textureOffset = mat.GetTextureOffset("_MainTex");
		textureOffset += offsetSpeed * Time.deltaTime;
		// For example, 0.95 plus a 0.1 step gives 1.05, which wraps to 0.05.
		while (textureOffset.x > 1f)
			--textureOffset.x;
		while (textureOffset.y > 1f)
			--textureOffset.y;
		while (textureOffset.x < 0f)
			++textureOffset.x;
		while (textureOffset.y < 0f)
			++textureOffset.y;
		mat.SetTextureOffset("_MainTex", textureOffset);
	}
}
