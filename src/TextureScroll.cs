/*
 * Scrolls one texture of a shared material by speed per second; shared materials change every
 * renderer that uses them.
 */
using UnityEngine;

public class TextureScroll : MonoBehaviour {

	public int				index;
	public string			texture				= "_MainTex";
	public Vector2			speed				= Vector2.zero;

	void Start () {
	}

	void Update () {
		var offset = renderer.sharedMaterials[index].GetTextureOffset (texture);
		renderer.sharedMaterials[index].SetTextureOffset (texture, offset + speed * Time.deltaTime);
	}
}
