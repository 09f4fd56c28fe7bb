using UnityEngine;

/// <summary>
/// The ice gun: in play it fires an ice bullet every m_fireTime seconds along its barrel; a bullet
/// that sticks to a ragdoll part makes the gun deal its damage.
/// </summary>
public class icegun : BaseWeapon {
	[SerializeField]
	private GameObject m_bulletPref;

	[SerializeField]
	private float m_fireTime = 1.0f;

	[SerializeField]
	private float m_bulletSpeed = 12.0f;

	[SerializeField]
	private int m_damage = 150;

	float m_timer = 0f;

	void Update(){
		if(!isPlaying || Game.state != Game.PLAY_MODE){
			return;
		}
		m_timer += Time.deltaTime;
		if(m_timer >= m_fireTime){
			m_timer = 0f;
			Fire();
		}
	}

	public override void BuildingMode(){
		base.BuildingMode();
		m_timer = 0f;
	}

	public GameObject Fire(){
		GameObject bullet = Instantiate(m_bulletPref, transform.TransformPoint(new Vector3(1.0f, 0f, 0f)), transform.rotation);
		bullet.name = "ice_bullet";
		bullet.GetComponent<Rigidbody2D>().velocity = transform.rotation * new Vector3(m_bulletSpeed, 0f, 0f);
		bullet.GetComponent<IceCollision>().SetGun(this);
		GameObject.Find("Managers").GetComponent<RocketBulletManager>().Add(bullet);
		return bullet;
	}

	public void DealDamage(RagdollPart part){
		if(part != null){
			part.TakeDamage(m_damage);
		}
	}
}
