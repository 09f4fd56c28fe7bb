using UnityEngine;

/// <summary>
/// Marks a bullet; IceCollision looks it up. It keeps nothing.
/// </summary>
public class BulletStat : MonoBehaviour {
}
