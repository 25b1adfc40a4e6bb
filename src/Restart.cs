/*
 * Reloads the scene at build index 0, while the music object persists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Restart : MonoBehaviour
{

    public void click(){
        SceneManager.LoadScene(0);
    }
}
