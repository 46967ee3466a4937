using UnityEngine;

public class ExitPopup : MonoBehaviour
{
    public ExitPopup()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void OnExit()
    {
        // Application.Quit does nothing inside the editor.
        Application.Quit();
    }

    public void OnCancel()
    {
        // Only hides the popup. No page state changes here.
        this.gameObject.SetActive(false);
    }


}
