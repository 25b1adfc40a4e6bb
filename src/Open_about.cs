/*
 * Shows the about panel when its button calls click.
 */
using UnityEngine;

public class Open_about : MonoBehaviour
{
    public GameObject about_object;

    public void click(){
        about_object.SetActive(true);
    }
}
