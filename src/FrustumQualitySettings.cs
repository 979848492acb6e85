/*
 * Sets the attached camera's far clip plane and the scene fog range whenever the global quality
 * level changes.
 */
using UnityEngine;
public class FrustumQualitySettings : MonoBehaviour {


	// Use this for initialization
	void Awake ()
    {
        // Paired with the removal in OnDestroy, so the static event stops calling this component
        // once it is destroyed.
        GlobalData.eventQualityChanged += OnQualityChanged;
	}

	void OnDestroy ()
	{
		GlobalData.eventQualityChanged -= OnQualityChanged;
	}

    void OnQualityChanged(int quality)
    {
        // At each level the fog ends before the far plane (38.3 < 45, 46 < 55, 55 < 65). Levels 2
        // and 3 match, and any other value changes nothing.
        switch (quality)
        {
            case 0:
                this.camera.farClipPlane = 45.0f;
                RenderSettings.fogStartDistance = 13.6f;
                RenderSettings.fogEndDistance = 38.3f;
                break;
            case 1:
                this.camera.farClipPlane = 55.0f;
                RenderSettings.fogStartDistance = 20.9f;
                RenderSettings.fogEndDistance = 46f;
                break;
            case 2:
                this.camera.farClipPlane = 65.0f;
                RenderSettings.fogStartDistance = 23.9f;
                RenderSettings.fogEndDistance = 55f;
                break;
            case 3:
                this.camera.farClipPlane = 65.0f;
                RenderSettings.fogStartDistance = 23.9f;
                RenderSettings.fogEndDistance = 55f;
                break;

        }       
    }
}
