/*
 * Shows a downloaded high-score table in eighteen prefab lines arranged in two columns of nine.
 * Awake builds and places the lines once. Each time the object is enabled, GetScore clears the
 * lines and shows the loading object while the request runs. It then parses the XML answer and
 * fills one line per "rate" element in order, resolving the name attribute to a team flag and name
 * through Model.instance.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml;
using System.Collections.Generic;

public class Top10 : MonoBehaviour {
	
	public GameObject linePrefab;
	
	public GameObject loading;
	
	private string[] flagsNameArray;
	
	private TOP10Line[] lines = new TOP10Line[18];
	
	public string url = "http://highscores.example/basket/display.php";
	
	private Dictionary<string, Sprite> flagsDict = new Dictionary<string, Sprite>();
	
	private Vector3 linesStartPos= new Vector3( -4.7f, 3.3f, 0);
	
	private Vector2 linesDistance= new Vector2( 5.0f, -0.65f);
	
	public Top10()
	{
	}
		
	void Awake () {
		
		for( int i=0; i< lines.Length; i++)
		{
			GameObject line = Instantiate( linePrefab) as GameObject;
			
			line.transform.parent = transform;
			line.transform.localScale = new Vector3(0.58f,0.58f,0.58f);
			// The modulo wraps the vertical step every nine lines, and i>8 shifts the rest right;
			// for example, i=10 lands 0.65 down in the second column, 5.0 to the right.
			line.transform.localPosition = linesStartPos + Vector3.up * (i* linesDistance.y %(linesDistance.y*9)) + Vector3.right*(i>8?linesDistance.x:0);
			
			lines[i] = line.GetComponent<TOP10Line>();
		}	
		
	}
	

	
	void OnEnable()
	{
		StartCoroutine("GetScore") ;
	}
	
	IEnumerator GetScore(){
		foreach( TOP10Line line in lines )
		{
			line.countryNames.SetText(string.Empty);
			line.scores.SetText(string.Empty);
			line.flags.sprite = null;
		}
		
		loading.SetActive(true);
		
		WWW hs_get = new WWW( url);
		
		yield return hs_get;
		
		loading.SetActive(false);
		
		int index=0;
		
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, the parser does not fetch external entities or DTDs that the answer
		// references.
		xmlDoc.XmlResolver = null;
		try{
			xmlDoc.LoadXml( hs_get.text );
		}catch( XmlException e ){
			// A failed request or an answer that is not XML leaves the cleared lines empty.
			print("highscores not read: " + e.Message);
			yield break;
		}
		XmlNodeList usersList = xmlDoc.GetElementsByTagName("rate");
		print("usersList.Count " + usersList.Count);
		foreach (XmlNode userInfo in usersList)
		{
			// Entries past the eighteenth are counted but not shown.
			if(index < lines.Length && lines[index]){
				Codes team = Model.instance.GetTeamByName( userInfo.Attributes["name"].InnerText );
				lines[index].flags.sprite = team.sprite;
				lines[index].countryNames.SetText(team.name);
				lines[index].scores.SetText(userInfo.InnerText);
			}
			
			index++;
			
	    }
		
	}
	
	void OnClose()
	{
		// Because enabling starts the download, reopening the table fetches fresh scores.
		gameObject.SetActive(false);
	}
}

[System.Serializable]
public class Props
{
	public string name;
	public int score;
}
