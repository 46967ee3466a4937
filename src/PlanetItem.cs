/*
 * Carries a PLANET value on its GameObject; Start and Update are empty.
 */
using UnityEngine;

public class PlanetItem : MonoBehaviour
{
	public PLANET _planetType;
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
