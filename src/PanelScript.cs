using UnityEngine;

public class PanelScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	/// <summary>
	/// Opens the links only; unlike CoinsManager this gives no coins and sets no flags.
	/// </summary>
	public void OpenFacebookPage()
	{
		Application.OpenURL("http://www.facebook.com/examplegamesstudio");
	}

    public void OpenImprovisation()
    {
        Application.OpenURL("https://itunes.apple.com/ru/app/example-app/id0000000000");

    }

    public void OpenSelriVanPage()
    {
        Application.OpenURL("http://www.facebook.com/examplepartnerpage");

    }
}
