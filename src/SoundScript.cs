using UnityEngine;

public class SoundScript : MonoBehaviour
{
    public AudioSource CorrectSound;
    public AudioSource ErrorSound;
    public AudioSource ClickSound;
    // Use this for initialization
    private void Start()
    {
        
    }
    
    public void Correct()
    {
        // Plays whichever AudioSource was assigned in the inspector.
        CorrectSound.Play();
    }
    
    public void Error()
    {
        ErrorSound.Play();
    }
    
    public void Click()
    {
        ClickSound.Play();
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
