using UnityEngine;

/// <summary>
/// Singleton holding the sprite font, one glyph sprite named after its character, and the teams.
/// </summary>
public class Model : MonoBehaviour {
	
	public static Model instance;
	
	public Sprite[] font;
	public Codes[] teams;
	
	void Awake () {
		instance = this;
	}
	
	public Sprite GetChar(string ch){
		foreach(Sprite s in font){
			if(s.name == ch) return s;
		}
		return null;
	}
	
	public Codes GetTeamByName(string name){
		foreach(Codes team in teams){
			if(team.name == name) return team;
		}
		return null;
	}
}
