using UnityEngine;

/// <summary>
/// A bullet's flight statistics.
/// </summary>
public class BulletStat : MonoBehaviour {
}
