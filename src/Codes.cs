using UnityEngine;

/// <summary>
/// A team: its name and flag sprite.
/// </summary>
[System.Serializable]
public class Codes {
	public string name;
	public Sprite sprite;
}
