using UnityEngine;

/// <summary>
/// The frame around a selected weapon; with a gamepad it steps through colours to show the next
/// weapon.
/// </summary>
public class SelectionRenderer : MonoBehaviour {
	[SerializeField]
	private Color[] m_colors = new Color[] { Color.white, Color.yellow };

	int m_index = 0;

	public void NextWeaponColor(){
		m_index = (m_index + 1) % m_colors.Length;
		GetComponent<SpriteRenderer>().color = m_colors[m_index];
	}

	public void ResetColor(){
		m_index = 0;
		GetComponent<SpriteRenderer>().color = m_colors[0];
	}
}
