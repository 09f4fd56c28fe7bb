using UnityEngine;

/// <summary>
/// The rune icon on a weapon that a rune can be put on.
/// </summary>
public class RuneIcon : MonoBehaviour {
}
