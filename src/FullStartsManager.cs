/*
 * Keeps a single instance that shows the start count on a TextMesh under the countStarts/count
 * child. The counter is hidden when the full version is owned.
 */
using UnityEngine;

public class FullStartsManager : MonoBehaviour 
{
	private static FullStartsManager m_instance = null;
	public static FullStartsManager instance {
		get {
			return m_instance;
		}
	}

	private TextMesh m_countMobileStarts;

	private void Awake() {
		if (m_instance == null) {
			m_instance = this;
			m_countMobileStarts =  ((GameObject)transform.Find ("countStarts").Find ("count").gameObject).GetComponent<TextMesh> ();
			if(IAPManager.HasFullVersion())
			{
				HideCountMobileStarts();
			}
		} else {
			// Only this duplicate component is removed, not its GameObject.
			Destroy(this);
		}
	}

	public void SetCountStarts(int _count) {
		// Resolved lazily in case this is called before Awake has cached it.
		if (m_countMobileStarts == null) {
			m_countMobileStarts =  ((GameObject)transform.Find ("countStarts").Find ("count").gameObject).GetComponent<TextMesh> ();
		}
		m_countMobileStarts.text = _count.ToString ();
	}

	public void HideCountMobileStarts()
	{
		transform.Find ("countStarts").gameObject.SetActive (false);
	}
}
