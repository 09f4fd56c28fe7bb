using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rockets and bullets in flight; a clear removes them.
/// </summary>
public class RocketBulletManager : MonoBehaviour {
	readonly List<GameObject> m_bullets = new List<GameObject>();

	public void Add(GameObject bullet){
		m_bullets.Add(bullet);
	}

	public void Clear(){
		foreach(GameObject bullet in m_bullets){
			if(bullet != null){
				Destroy(bullet);
			}
		}
		m_bullets.Clear();
	}
}
