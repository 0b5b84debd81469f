/*
 * Scrolls texture offsets every frame on one material of this object's renderer, for each texture
 * property named in typeTextureNames.
 */
using System;
using UnityEngine;

[global::System.Serializable]
public class UVAnimation : MonoBehaviour
{
	public float USpeed;

	public float VSpeed;

	public int numMaterial;

	public string[] typeTextureNames;

	public virtual void Update()
	{
		// An out-of-range index only prints an error, once per frame, and nothing scrolls.
		if (this.numMaterial >= 0 && this.numMaterial < base.renderer.materials.Length)
		{
			for (int i = 0; i < typeTextureNames.Length; i++)
			{
				// A missing texture property prints an error while the other names still scroll.
				if (base.renderer.materials[this.numMaterial].GetTexture(typeTextureNames[i]))
				{
					Vector2 offset = base.renderer.materials[this.numMaterial].GetTextureOffset(typeTextureNames[i]);
					// Speeds are in UV units per second: USpeed 0.5 at 60 fps adds about 0.0083
					// per frame.
					offset.x = offset.x + this.USpeed * Time.deltaTime;
					offset.y = offset.y + this.VSpeed * Time.deltaTime;
					base.renderer.materials[this.numMaterial].SetTextureOffset(typeTextureNames[i], offset);
				}
				else
				{
					print("Error in UVAnimation, texture " + typeTextureNames[i] + " not found");
				}
			}
		}
		else
		{
			print("Error in UVAnimation, numMaterial out of range");
		}
	}
}
