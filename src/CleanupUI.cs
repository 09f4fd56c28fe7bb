/*
 * Destroys the assigned PC-only object when this component wakes, leaving the mobile one in place.
 */
using UnityEngine;

public class CleanupUI : MonoBehaviour 
{
	[SerializeField] private GameObject _mobile;
	[SerializeField] private GameObject _pc;

	private void Awake()
	{
		if (_pc != null) {
			Destroy (_pc);
		}
	}
}
