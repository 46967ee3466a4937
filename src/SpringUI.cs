/*
 * Slides this object between two positions set in the Inspector by retargeting its SpringPosition
 * and enabling it; Start needs that component on this GameObject.
 */
using UnityEngine;

public class SpringUI : MonoBehaviour {

    SpringPosition _springPosition;
    public Vector3 InPosition;
    public Vector3 OutPosition;

    void Start(){
        _springPosition = GetComponent<SpringPosition>();
    }

    public void StartInSpringPanel()
    {
        _springPosition.target = InPosition;
        _springPosition.enabled = true;
    }
    public void StartOutSpringPanel()
    {
        _springPosition.target = OutPosition;
        _springPosition.enabled = true;
    }
}
