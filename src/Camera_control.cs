/*
 * Gives the camera a random light background and eases it toward a point between the oldest brick
 * and the ball.
 */
using UnityEngine;

public class Camera_control : MonoBehaviour
{
    public GameObject ball;
    private float x;
    private float y;
    // Start is called before the first frame update
    void Start()
    {
        
        Color color =new Color();
        // Each channel falls in 160..255 out of 255, so it is always at least about 0.63.
        color.r = Random.Range(160,256)/255f;
        color.g = Random.Range(160,256)/255f;
        color.b = Random.Range(160,256)/255f;
        color.a = 1;
        gameObject.GetComponent<Camera>().backgroundColor = color;
    }

    // Update is called once per frame
    void Update()
    {
        // Moves 5% of the remaining distance each frame toward the target computed on the previous
        // frame, keeping z at -10.
        gameObject.transform.position = new Vector3(gameObject.transform.position.x*0.95f+x*0.05f,gameObject.transform.position.y*0.95f+y*0.05f,-10);
        // The target x is the midpoint of the oldest brick and the ball plus 1.92, and the target
        // y is one unit above that brick's top.
        x = (gameObject.GetComponent<Brick_control>().brick_list[0].transform.position.x+ball.transform.position.x)/2 +1.92f;
        y = gameObject.GetComponent<Brick_control>().brick_list[0].transform.position.y + gameObject.GetComponent<Brick_control>().brick_list[0].GetComponent<Brick_data>().g/2+1;
    }
}
