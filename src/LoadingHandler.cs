using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Loads the "Game" scene by name, so it must be in the build under exactly that name.
        SceneManager.LoadScene("Game");
	}
}
