/*
 * Plays the clips in bgm_list one after another in a loop and keeps playing across scene loads.
 * Update starts the next clip whenever the source is idle while is_play is true, and open_close
 * pauses or resumes that cycle.
 */
using System.Collections.Generic;
using UnityEngine;

public class Audio_control : MonoBehaviour
{
    public List<AudioClip> bgm_list;

    private int n;

    public bool is_play=true;
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this);
    }

    public void open_close(bool o_c){
        // Passing false resumes play, but a paused source reports not playing, so this starts the
        // next clip instead of continuing the paused one.
        if (o_c==false){
            is_play=true;
            if (gameObject.GetComponent<AudioSource>().isPlaying==false){
                n++;
                if (n>=bgm_list.Count){
                    n=0;
                }
                gameObject.GetComponent<AudioSource>().clip = bgm_list[n];
                gameObject.GetComponent<AudioSource>().Play();
            }
        }else{
            is_play=false;
            if (gameObject.GetComponent<AudioSource>().isPlaying==true){
                gameObject.GetComponent<AudioSource>().Pause();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (is_play==true){
            if (gameObject.GetComponent<AudioSource>().isPlaying==false){
                // n is advanced before use, so with n starting at 0 the first clip played is
                // bgm_list[1] when the list holds more than one clip.
                n++;
                if (n>=bgm_list.Count){
                    n=0;
                }
                gameObject.GetComponent<AudioSource>().clip = bgm_list[n];
                gameObject.GetComponent<AudioSource>().Play();
            }
        }
    }
}
