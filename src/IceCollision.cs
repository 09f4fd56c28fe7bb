/*
 * Handles an ice projectile's hits. On a "walls" hit, it stops, switches to its stuck look and
 * spawns frost. On a "Player" hit, it attaches to the body part and deals damage through the
 * icegun set by SetGun. Both cases schedule the same delayed cleanup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceCollision : MonoBehaviour {

    [SerializeField]
    private GameObject m_frostPref;

    private BulletStat m_bulletStat;
    private icegun m_icegun;
    private GameObject m_frost;
    private float m_timeToDestroy = 1.5f;

	// Use this for initialization
	void Start () {
		m_bulletStat = gameObject.GetComponent<BulletStat>();
        // The stuck look stays hidden until a wall hit shows it.
        transform.Find("stick").gameObject.SetActive(false);
	}
	
	void OnTriggerEnter2D(Collider2D _collider)
    {
        if (_collider.gameObject.tag == "walls")
        {
            // Removing the body and collider stops movement and further trigger calls, so each
            // projectile reacts to one hit.
            Destroy(gameObject.GetComponent<Rigidbody2D>());
            Destroy(gameObject.GetComponent<BoxCollider2D>());

            StartCoroutine(Dispose());

            CreateFrost(_collider.bounds);

            transform.Find("full").gameObject.SetActive(false);            
            transform.Find("stick").gameObject.SetActive(true);
        }

        if (_collider.gameObject.tag == "Player")
        {
            Destroy(gameObject.GetComponent<Rigidbody2D>());
            Destroy(gameObject.GetComponent<BoxCollider2D>());

            StartCoroutine(Dispose());

            // Parenting to the part makes the projectile follow the ragdoll until it is disposed.
            transform.parent = _collider.gameObject.transform;
                        
            // SetGun must have been called before a player hit, or m_icegun is null here.
            m_icegun.DealDamage(_collider.gameObject.GetComponent<RagdollPart>());
        }
    }

    public void SetGun(icegun _gun)
    {
        m_icegun = _gun;
    }

    private void CreateFrost(Bounds _bounds)
    {
        // The integer overload of Random.Range excludes its upper bound, so one of children 0 to 2
        // stays visible.
        int _randomChilds = Random.Range(0, 3);
        m_frost = Instantiate(m_frostPref);
        for (int iter = 0; iter < m_frost.transform.childCount; ++iter)
        {
            if (iter != _randomChilds)
                m_frost.transform.GetChild(iter).gameObject.SetActive(false);
        }
        
        m_frost.transform.position = transform.TransformPoint(new Vector3(0.1f, 0.0f, 0.0f));
        // A wall to the left or right gives 180 degrees, and a wall above or below gives 270. If
        // the projectile is inside the bounds, the frost keeps the prefab's rotation.
        if (_bounds.min.x > transform.position.x)
        {
            m_frost.transform.eulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
        }
        else if  (_bounds.max.x < transform.position.x)
        {
            m_frost.transform.eulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
        }
        else if (_bounds.min.y > transform.position.y)
        {
            m_frost.transform.eulerAngles = new Vector3(0.0f, 0.0f, 270.0f);
        }
        else if (_bounds.max.y < transform.position.y)
        {
            m_frost.transform.eulerAngles = new Vector3(0.0f, 0.0f, 270.0f);
        }
    }

    private IEnumerator Dispose()
    {
        // The frost and the projectile are removed together after m_timeToDestroy, 1.5 seconds by
        // default.
        yield return new WaitForSeconds(m_timeToDestroy);
        Destroy(m_frost);
        Destroy(gameObject);
    }
}
