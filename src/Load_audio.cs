using UnityEngine;

public class Load_audio : MonoBehaviour
{
    /// <summary>
    /// Static, so the music object made on first load is reused after each scene reload instead of
    /// being made again.
    /// </summary>
    public static GameObject bgm_audio;
    public GameObject bgm_button;
    // Start is called before the first frame update
    void Start()
    {
        if (bgm_audio==null){
            bgm_audio = Instantiate((GameObject) Resources.Load("bgm_audio"));
        }
        bgm_button.GetComponent<Bgm_open_close_button>().bgm_gameObject = bgm_audio;
    }
}
