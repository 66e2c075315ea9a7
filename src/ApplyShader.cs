/*
 * On Start, takes this object's Renderer materials, or those of the Renderer reached through its
 * ParticleSystem, and gives each material the shader that Shader.Find returns for its current
 * shader name.
 */
using System;
using UnityEngine;

public class ApplyShader : MonoBehaviour
{
    private Material[] thisMaterial;
    private string[] shaders;

    void Start ()
    {
		try
		{
			Renderer r = GetComponent<Renderer>();
			if(r != null)
				thisMaterial = r.sharedMaterials;
			else
			{
				ParticleSystem p = GetComponent<ParticleSystem>();
				if(p != null)
				{
					r = p.GetComponent<Renderer>();

					thisMaterial = r.sharedMaterials;
				}
			}


			// If neither component is present, thisMaterial is still null here, so this line
			// throws and the catch below only logs the message.
			shaders = new string[thisMaterial.Length];

			for (int i = 0; i < thisMaterial.Length; i++)
			{
				shaders[i] = thisMaterial[i].shader.name;
			}

			// All names are read before any shader is reassigned; because these are shared
			// materials, every renderer using them sees the new shader.
			for (int i = 0; i < thisMaterial.Length; i++)
			{
				thisMaterial[i].shader = Shader.Find(shaders[i]);
			}
		}
		catch(Exception e)
		{
			LogManager.Log("e "+ e.Message, LType.LogInfo);
		}
    }

}
