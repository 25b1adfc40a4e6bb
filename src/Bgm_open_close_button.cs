/*
 * Toggles the background music by reading its own label. One fixed label means pause through
 * open_close(true) and anything else means resume, and the label is swapped on each click.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bgm_open_close_button : MonoBehaviour
{
    public GameObject bgm_gameObject;

    public void click(){
        if (gameObject.GetComponentInChildren<Text>().text.Equals("声音：开")){
            gameObject.GetComponentInChildren<Text>().text = "声音：关";
            bgm_gameObject.GetComponent<Audio_control>().open_close(true);
        }else{
            gameObject.GetComponentInChildren<Text>().text = "声音：开";
            bgm_gameObject.GetComponent<Audio_control>().open_close(false);
        }
    }
}
