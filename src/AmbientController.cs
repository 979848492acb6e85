/*
 * Applies a per-biome look to the main camera and the global render settings. Each Ambientation
 * holds a camera color, an optional skybox, a fog color and an ambient light color.
 * ChangeAmbientation picks one of them by biome type and passes it to SetAmbientation. Start
 * applies the biome reported by Biomes.getBiomeActual.
 */
using UnityEngine;

public class AmbientController : MonoBehaviour {

	[System.Serializable]
	public class Ambientation{
		[SerializeField]
		public Color cameraColor;
		[SerializeField]
		public Material skybox;
		[SerializeField]
		public Color fogColor;
		
		[SerializeField]
		public Color ambientColor;
	}
	
	public Ambientation pradera;
	public Ambientation seta;
	public Ambientation lava;
	public Ambientation espai;
	public Ambientation gel;
	
	public Biomes.biomeType currentType=Biomes.biomeType.NONE;
	
	void Start () {
		ChangeAmbientation (Biomes.getBiomeActual ());
	}
	
	public void ChangeAmbientation(Biomes.biomeType type){
		// currentType starts as NONE, so repeat requests for the same biome do nothing, while the
		// first real biome always applies.
		if(currentType == type){
			return;
		}

		if(type==Biomes.biomeType.PRADERA){
			SetAmbientation(pradera);
		}
		else if(type==Biomes.biomeType.SETAS){
			SetAmbientation(seta);
		}
		else if(type==Biomes.biomeType.LAVA){
			SetAmbientation(lava);
		}
		else if(type==Biomes.biomeType.FINAL){
			SetAmbientation(espai);
		}
		else if(type==Biomes.biomeType.NIEVE){
			SetAmbientation(gel);
		}
		// A type with no branch still gets recorded here, even though it leaves the settings as
		// they were.
		currentType = type;
	}
	
	private void SetAmbientation(Ambientation ambient){
		// With no skybox the camera clears to a flat cameraColor instead.
		if(ambient.skybox==null){
			Camera.main.backgroundColor = ambient.cameraColor;
			Camera.main.clearFlags = CameraClearFlags.SolidColor;
		}
		else{
			Camera.main.clearFlags = CameraClearFlags.Skybox;
			RenderSettings.skybox = ambient.skybox;
		}
		
		RenderSettings.ambientLight = ambient.ambientColor;
		RenderSettings.fogColor = ambient.fogColor;
	}
}
