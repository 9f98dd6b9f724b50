using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashController : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Runs before either scene so the book list and the current book are ready.
        GameManager.load();
        // The story plays only until it has been finished once.
        if (PrefUtils.loadOpeningFinished()) {
            SceneManager.LoadScene("HomeScene");
        } else {
            SceneManager.LoadScene("StoryScene");
        }
       
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
