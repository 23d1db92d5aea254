using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

    public AudioClip _click;

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    //Clicking on Play Button
    void playButton()
    {
        // The menu scene needs an object named "Sound" with an AudioSource.
        GameObject.Find("Sound").GetComponent<AudioSource>().PlayOneShot(_click);
        SceneManager.LoadScene("levelSelection");
    }
}
