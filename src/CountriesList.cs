/*
 * Holds an array of country buttons assigned in the inspector and has no behaviour of its own.
 */
using UnityEngine;

public class CountriesList : MonoBehaviour {
	
	public CountryBtn[] list;
	

}
