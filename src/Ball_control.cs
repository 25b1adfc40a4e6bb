/*
 * Drives the ball from the two button flags and decides when a round ends. FixedUpdate does
 * nothing until a button is pressed. The first press frees the body, enables its collider and
 * hides the listed objects, and later steps push left or right, or brake while both are held. The
 * round ends once, either by falling 20 units below the last brick landed on or by a hazard hit,
 * and settle then shows the result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ball_control : MonoBehaviour
{
    public Text text_score;
    public GameObject play_again;
    public List<GameObject> need_close_object_list;
    private bool isStart;
    /// <summary>
    /// Until the first landing, the fall limit is -1 - 20 = -21.
    /// </summary>
    public float now_brick_y=-1;
    public bool is_game_end;

    public bool add_speed_button;
    public bool del_speed_button;

    public int jump_brick_num;

    private bool is_brake;

    void FixedUpdate()
    {
        if (is_game_end==true){
            return;
        }
        if (add_speed_button==false && del_speed_button==false){
            return;
        }else{
            if (isStart==false){
                GetComponent<Rigidbody2D>().constraints =RigidbodyConstraints2D.None;
                GetComponent<CircleCollider2D>().enabled=true;
                isStart =true;
                for (var i =0;i<need_close_object_list.Count;i++){
                    need_close_object_list[i].SetActive(false);
                }
            }
            // Holding both buttons brakes: rotation is frozen and no force is applied. Releasing
            // one button restores free rotation before pushing resumes.
            if (add_speed_button==true && del_speed_button==true){
                GetComponent<Rigidbody2D>().constraints =RigidbodyConstraints2D.FreezeRotation;
                is_brake=true;
                return ;
            }else if (is_brake==true){
                is_brake=false;
                GetComponent<Rigidbody2D>().constraints =RigidbodyConstraints2D.None;
            }
            int j;
            if (add_speed_button==true){
                j=1;
            }else{
                j=-1;
            }
            GetComponent<Rigidbody2D>().AddForce(new Vector2(3.84f*j,0));
        }
        
    }

    public void settle(){
        var t = PlayerPrefs.GetInt("best_num",0);
        // Only a strictly higher count is stored, so matching the best shows just the plain
        // number.
        if (jump_brick_num>t){
            PlayerPrefs.SetInt("best_num",jump_brick_num);
            text_score.text =  "恭喜: "+jump_brick_num +"个，新的最高记录";
        }else{
            text_score.text =  jump_brick_num+"";
        }
        text_score.gameObject.SetActive(true);
        play_again.SetActive(true);
        
    }

    void Update(){
        if (gameObject.transform.position.y <= now_brick_y-20 ){
            GetComponent<Rigidbody2D>().constraints =RigidbodyConstraints2D.FreezeRotation|RigidbodyConstraints2D.FreezePositionY |RigidbodyConstraints2D.FreezePositionX;
            if (is_game_end==false){
                is_game_end=true;
                settle();
            }
        }
    }
}
