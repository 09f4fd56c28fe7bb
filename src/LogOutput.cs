using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The in-game log of store messages.
/// </summary>
public class LogOutput : MonoBehaviour {
	static readonly List<string> m_lines = new List<string>();

	public static void LogAdd(string line){
		m_lines.Add(line);
	}

	public static List<string> lines{
		get{
			return m_lines;
		}
	}
}
