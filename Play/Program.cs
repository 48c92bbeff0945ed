// The host's part: starts on SplashScene, then taps the object that each typed line names.
using UnityEngine.SceneManagement;

SceneManager.LoadScene("SplashScene");
Scene.Follow();
for (string line; (line = System.Console.ReadLine()) != null;)
    Scene.Tap(line.Trim());
