using UnityEngine;

/// <summary>
/// One line of the top-10 table: flag, country name and score.
/// </summary>
public class TOP10Line : MonoBehaviour {
	
	public TextLabel countryNames;
	public TextLabel scores;
	public SpriteRenderer flags;
}
