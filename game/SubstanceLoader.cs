using UnityEngine;
using System.Collections.Generic;

public partial class SubstanceLoader : MonoBehaviour
{
	public ProceduralMaterial[] indirectSubstances = null;
	List<ProceduralMaterial> processedMaterialList = new List<ProceduralMaterial>();
	
	void Start ()
	{
		// All cores are allowed for substance generation.
		ProceduralMaterial.substanceProcessorUsage = ProceduralProcessorUsage.All;
		
		//don't generate the ones we know aren't needed yet
		for(int i=0; i<indirectSubstances.Length; i++)
			processedMaterialList.Add(indirectSubstances[i]);
		
		//scenes do not have knowledge of prefabs, nor wield a reference to these substanes
		//so they should be generated at runtime.
		//all others should be gen'd at bulid time
		Renderer[] renderers = Resources.FindObjectsOfTypeAll(typeof(Renderer)) as Renderer[];
		
		for(int i=0;i<renderers.Length;i++)
		{
			for(int j=0;j<renderers[i].sharedMaterials.Length;j++)
			{
				ProceduralMaterial substance = renderers[i].sharedMaterials[j] as ProceduralMaterial;
				
				// Duplicate materials are skipped through the Contains check.
				if(substance && !processedMaterialList.Contains(substance))
				{
					// Load-time generated substances are only logged; the rest are queued for
					// ProcessSubstances.
					if(!substance.isLoadTimeGenerated)
					{
						processedMaterialList.Add(substance);
					}
					else
					{
						Debug.Log("Runtime Generated: " + substance.name);
					}
				}
			}
			
		}
		
		if(processedMaterialList.Count > 0)
			StartCoroutine(ProcessSubstances());
	}
	
	// Generates the queued substances one after another, a frame apart while each is processing;
	// the indirect ones at the head of the list are not needed yet and stay as they are.
	System.Collections.IEnumerator ProcessSubstances()
	{
		for(int i=indirectSubstances.Length; i<processedMaterialList.Count; i++)
		{
			processedMaterialList[i].RebuildTextures();
			while(processedMaterialList[i].isProcessing)
				yield return 0;
		}
	}
}
