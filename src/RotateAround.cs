/*
 * Orbits this object around obj at 200 degrees per second, about the world z axis when _IsYondo is
 * set and otherwise about the downward y axis.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour {
	public Transform obj;
	
	private Transform _Trans;
	
	public bool _IsYondo;
	void Start () {
		_Trans = GetComponent<Transform>();
	}
	
	void Update () {
		if(_IsYondo == true)
		{
			_Trans.RotateAround(obj.position, new Vector3(0,0,1), 200 * Time.deltaTime);
		}
		else
		{
			_Trans.RotateAround(obj.position, -Vector3.up, 200 * Time.deltaTime);
		}
	}
}
