using UnityEngine;
using UnityEngine.UI;

public class GameVersion : MonoBehaviour
{
    /// <summary>
    /// Shown as-is in the attached Text; independent of the numeric save version in GameData.
    /// </summary>
    const string GAME_VERSION = "1.2.1";

    private Text m_version;

    // Use this for initialization
    void Start ()
    {
        // Requires a Text component on the same object, otherwise the next line throws.
        m_version = GetComponent<Text>();
        m_version.text = GAME_VERSION;
    }

    // Update is called once per frame
    void Update ()
    {

    }
}
