using UnityEngine;

/// <summary>
/// The ragdoll's skins; the current one is kept in the save.
/// </summary>
public class SkinManager : MonoBehaviour {
	[System.Serializable]
	public class Skin {
		public SkinEnum type;
		public Color bloodColor = new Color(0.6f, 0f, 0f, 1f);
		public Color color = Color.white;
	}

	[SerializeField]
	private Skin[] m_skins = new Skin[] { new Skin() };

	static SkinManager m_instance = null;
	Skin m_skin;

	public static SkinManager instance{
		get{
			return m_instance;
		}
	}

	void Awake(){
		m_instance = this;
		m_skin = m_skins[0];
	}

	public Skin skin{
		get{
			return m_skin;
		}
	}

	/// <summary>
	/// Before the ragdoll comes in only the current skin is chosen; afterwards it is put on the
	/// ragdoll's parts.
	/// </summary>
	public void SetCurrentSkin(bool beforeRagdoll){
		int index = GameSave.GetCurrentSkin();
		m_skin = m_skins[index >= 0 && index < m_skins.Length ? index : 0];
		if(beforeRagdoll || Game.instance == null || Game.instance.GetRagdoll() == null){
			return;
		}
		foreach(RagdollPart part in Game.instance.GetRagdoll().parts){
			SpriteRenderer sprite = part.GetComponent<SpriteRenderer>();
			if(sprite != null){
				sprite.color = m_skin.color;
			}
		}
	}
}
