/*
 * Handles the ball's 2D collisions. Bricks bounce it upward and, on the first landing, advance the
 * score and the brick chain in Brick_control, while hazard balls end the round.
 */
using UnityEngine;
using UnityEngine.UI;
public class Ball_collider : MonoBehaviour
{
    public Camera main_camera;
    public Text jump_num;
    void OnCollisionEnter2D(Collision2D collision){
        switch (collision.collider.tag)
        {
            // Each brick hit adds an upward force of 250 plus 50 per unit of the brick's g above
            // 1, so g = 3.5 gives 375. This applies on repeat hits as well.
            case "brick":GetComponent<Rigidbody2D>().AddForce(new Vector2(0,250+(collision.gameObject.GetComponent<Brick_data>().g -1)*50));
                // is_arrive lets this block run once per brick. It records the brick number as the
                // score and the height for Ball_control's fall check, then shifts the chain.
                if (collision.gameObject.GetComponent<Brick_data>().is_arrive==false){
                    collision.gameObject.GetComponent<Brick_data>().is_arrive=true;
                    GetComponent<Ball_control>().jump_brick_num=collision.gameObject.GetComponent<Brick_data>().num;
                    GetComponent<Ball_control>().now_brick_y=gameObject.transform.position.y;
                    jump_num.text=collision.gameObject.GetComponent<Brick_data>().num+"";
                    main_camera.GetComponent<Brick_control>().update_brick(collision.gameObject.GetComponent<Brick_data>().num);
                }
                break;                  
            // Hitting a hazard ball turns the ball black, makes it heavier and ends the round
            // through settle, once.
            case "die_ball":
                GetComponent<SpriteRenderer>().color =new Color(0,0,0,1);
                GetComponent<Rigidbody2D>().mass=10;
                if (GetComponent<Ball_control>().is_game_end==false){
                    GetComponent<Ball_control>().is_game_end=true;
                    GetComponent<Ball_control>().settle();
                }
                break;
            default:break;
        }
    }
}
