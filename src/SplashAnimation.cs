/*
 * Shows the splash screen for two seconds, then loads the categories scene from a coroutine
 * started in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashAnimation : MonoBehaviour {
    public GameObject Img1;
    public GameObject Img2;
    public GameObject Img3;
    public GameObject Img4;
    public GameObject Text;
    // Use this for initialization
    private void Awake()
    {
        // Asks Unity to render up to 600 frames per second.
        Application.targetFrameRate = 600;
    }
	private void Start () {
	    StartCoroutine (Wait ());
    }

    public System.Collections.IEnumerator Wait()
    {
	    yield return new WaitForSeconds(2.0f);
        SceneManager.LoadScene("CategoriesScene");
    }
	
	// Update is called once per frame
	private void Update () {
		
	}
}
