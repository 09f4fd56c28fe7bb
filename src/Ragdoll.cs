/*
 * Init gathers every RagdollPart under this object and makes each one kinematic, so the ragdoll
 * hangs until Drop makes them dynamic. Parts pass damage and spike or stake contacts back here.
 * Damage only adds up; health is a separate serialized value that nothing here lowers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The ragdoll: its parts hang until Drop lets them fall. It keeps the damage it took; the round's
/// health is m_health.
/// </summary>
public class Ragdoll : MonoBehaviour {
	public RagdollPart mainBody;

	[SerializeField]
	private int m_health = 1000;

	List<RagdollPart> m_parts = new List<RagdollPart>();
	int m_id = 0;
	int m_damage = 0;
	int m_onSpikes = 0;
	bool m_isOnStake = false;
	bool m_dropped = false;

	public void Init(){
		// The ragdoll comes in before game_scene loads and stays through the round.
		DontDestroyOnLoad(gameObject);
		// Clearing first means calling Init again does not list any part twice.
		m_parts.Clear();
		CollectParts(transform);
		foreach(RagdollPart part in m_parts){
			part.SetRagdoll(this);
			part.GetComponent<Rigidbody2D>().isKinematic = true;
		}
	}

	void CollectParts(Transform parent){
		foreach(Transform child in parent){
			RagdollPart part = child.GetComponent<RagdollPart>();
			if(part != null){
				m_parts.Add(part);
			}
			// The search goes down the whole hierarchy, so parts nested under other parts are
			// found as well.
			CollectParts(child);
		}
	}

	public void SetId(int id){
		m_id = id;
	}

	public int id{
		get{
			return m_id;
		}
	}

	public Vector3 GetPos(){
		return mainBody.transform.position;
	}

	public void Drop(){
		m_dropped = true;
		foreach(RagdollPart part in m_parts){
			part.GetComponent<Rigidbody2D>().isKinematic = false;
		}
	}

	public void ZeroG(){
		foreach(RagdollPart part in m_parts){
			part.GetComponent<Rigidbody2D>().gravityScale = 0f;
		}
		GameObject.Find("ZeroGEffect").GetComponent<ZeroGEffect>().Play();
	}

	/// <summary>
	/// Gives a quarter of the gravity back.
	/// </summary>
	public void ReduceZeroG(){
		foreach(RagdollPart part in m_parts){
			Rigidbody2D body = part.GetComponent<Rigidbody2D>();
			// After ZeroG each call adds a quarter, so four calls go 0.25, 0.5, 0.75 and then 1. A
			// scale already at 1 stays at 1.
			body.gravityScale = Mathf.Min(1f, body.gravityScale + 0.25f);
		}
	}

	public void TakeDamage(int val){
		m_damage += val;
	}

	public void SetOnSpikes(bool val){
		// Several parts can be on spikes at once, so this counts them. IsOnSpikes stays true until
		// the last one leaves, and an exit without a matching enter cannot push the count below
		// zero.
		m_onSpikes += val ? 1 : -1;
		if(m_onSpikes < 0){
			m_onSpikes = 0;
		}
	}

	public bool IsOnSpikes(){
		return m_onSpikes > 0;
	}

	public bool isOnStake{
		get{
			return m_isOnStake;
		}
		set{
			m_isOnStake = value;
		}
	}

	public RagdollPart GetPartByType(int type){
		foreach(RagdollPart part in m_parts){
			// The first match in collection order is returned, or null if there is none.
			if((int)part.m_type == type){
				return part;
			}
		}
		return null;
	}

	public List<RagdollPart> parts{
		get{
			return m_parts;
		}
	}

	public int damage{
		get{
			return m_damage;
		}
	}

	public int health{
		get{
			return m_health;
		}
	}

	public bool dropped{
		get{
			return m_dropped;
		}
	}
}
