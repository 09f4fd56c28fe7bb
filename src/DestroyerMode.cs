using UnityEngine;

/// <summary>
/// The desert mode's room: its backdrop and spikes. Reset readies the next throw.
/// </summary>
public class DestroyerMode : MonoBehaviour {
	[SerializeField]
	private GameObject m_backPref;

	[SerializeField]
	private Material m_spikeMaterial;

	void Start(){
		Game.instance.background.ShowDestroyerModeBack(m_backPref);
		MainCamera.instance.SetCullingMaskDestroyerMode();
	}

	void OnDestroy(){
		if(Game.instance != null && Game.instance.background != null){
			Game.instance.background.HideDestroyerModeBack();
		}
	}

	public void Reset(){
		MainCamera.instance.ResetCameraPosition();
		MainCamera.instance.GoToDefaulMask();
	}

	public Material GetSpikeMaterial(){
		return m_spikeMaterial;
	}
}
