using UnityEngine;

/// <summary>
/// A quad mesh of a given size in world units.
/// </summary>
public class MeshQuad : MonoBehaviour {
	float m_width = 1f;
	float m_height = 1f;

	public void SetWidth(float width){
		m_width = width;
	}

	public void SetHeight(float height){
		m_height = height;
	}

	public Vector2 size{
		get{
			return new Vector2(m_width, m_height);
		}
	}
}
