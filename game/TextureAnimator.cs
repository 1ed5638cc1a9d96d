/*
 * Steps the material's main texture through the array at speed textures per second; Abs keeps
 * negative speeds in range.
 */
using UnityEngine;

public class TextureAnimator : MonoBehaviour
{
  public float speed;
  public Material material;
  public Texture[] textures;

  private float index;

  void Update()
  {
    int textureCount = textures.Length;
    if (textureCount == 0) { return; }

    index += (Time.deltaTime * speed);
    material.mainTexture = textures[(int)Mathf.Abs(index) % textureCount];
  }
}
