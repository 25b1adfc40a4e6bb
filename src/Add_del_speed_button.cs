/*
 * Turns presses on a UI button into the add_speed_button or del_speed_button flag on the ball's
 * Ball_control, which reads the flags each physics step. The flag is raised on press and cleared
 * on release or exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Add_del_speed_button : MonoBehaviour
, IPointerDownHandler
, IPointerUpHandler
, IPointerExitHandler
{
    public bool add_or_del_speed;
    public GameObject ball;

    private Ball_control ball_Control;
    void Start()
    {
        ball_Control = ball.GetComponent<Ball_control>();
    }
    public void OnPointerDown( PointerEventData eventData )
    {
        if (add_or_del_speed){
            ball_Control.add_speed_button = true;
        }else{
            ball_Control.del_speed_button = true;
        }
    }
    public void OnPointerUp( PointerEventData eventData )
    {
        if (add_or_del_speed){
            ball_Control.add_speed_button = false;
        }else{
            ball_Control.del_speed_button = false;
            }
    }
    /// <summary>
    /// Clearing on exit stops the push when a held pointer slides off the button without a release.
    /// </summary>
    public void OnPointerExit( PointerEventData eventData )
    {
        if (add_or_del_speed){
            ball_Control.add_speed_button = false;
        }else{
            ball_Control.del_speed_button = false;
        }
    }
}
