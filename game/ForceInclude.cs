/*
 * Holds inspector-assigned arrays of textures, materials, prefabs, audio clips and shaders, with
 * no behaviour.
 */
using UnityEngine;
 
public class ForceInclude : MonoBehaviour
{
    public Texture2D[]    textures    ;
    public Material[]    materials    ;
    public Transform[]    prefabs        ;
    public AudioClip[]    audioClips    ;
	public Shader[]		  shaders		;
}
