/*
 * Keeps a rolling chain of platforms in brick_list, oldest first, which must already hold a brick
 * with Brick_data when Start runs. Start appends five bricks, each placed relative to the last.
 * update_brick then drops one brick from the front and appends one per newly reached number,
 * sometimes adding hazard balls on wide bricks. Camera_control follows brick_list[0].
 */
using System.Collections.Generic;
using UnityEngine;

public class Brick_control : MonoBehaviour
{

    public List<GameObject> brick_list;

    public GameObject brick;
    public GameObject die_ball;
    /// <summary>
    /// Number last passed to update_brick, so repeated or lower numbers add no bricks.
    /// </summary>
    public int old_num=0;

    
    // Start is called before the first frame update
    void Start()
    {
        for (var i= 1; i<=5;i++){
            GameObject t = Object.Instantiate(brick);
            t.GetComponent<SpriteRenderer>().color = random_color();
            // k sets the width and g the height, scaled by 0.2. Integer Random.Range excludes its
            // upper bound, so k falls in [1, 4) and g in [1, 5).
            var k = Random.Range(1,4)+Random.value;
            var g = Random.Range(1,5)+Random.value;
            Brick_data l = brick_list[brick_list.Count-1].GetComponent<Brick_data>();
            // The gap to the right is the two half widths plus a float from 1 to l.g+1, plus up to
            // 1 more.
            var x = Random.Range(1,l.g+1)+Random.value +(l.k+k)/2+brick_list[brick_list.Count-1].transform.position.x;
            // Keeps y + g/2 level with the previous brick's, then shifts it by a random amount
            // between -1 and 1.
            var y = brick_list[brick_list.Count-1].transform.position.y+l.g/2-g/2 +(Random.value * Random.Range(-1,2));
            t.GetComponent<Brick_data>().x=x;
            t.GetComponent<Brick_data>().y=y;
            t.GetComponent<Brick_data>().k=k;
            t.GetComponent<Brick_data>().g=g;
            t.GetComponent<Brick_data>().num =i;

            t.transform.localScale =  new Vector3((float)(k*0.2),(float)(g*0.2),0);
            t.transform.position = new Vector3(x,y,0);
            
            brick_list.Add(t);
        }
    }

    public void update_brick(int num){
        // One brick is recycled per number gained: landing on 3 when old_num is 1 removes two
        // bricks and adds two.
        for (var i=0;i<num-old_num;i++){
            var p = brick_list[0];
            brick_list.Remove(brick_list[0]);
            p.GetComponent<Brick_update>().is_Destroy=true;

            GameObject t = Object.Instantiate(brick);
            t.GetComponent<SpriteRenderer>().color = random_color();
            var k = Random.Range(0,4)+Random.value;
            // Here k starts from 0, so narrow draws are raised to 0.5.
            if (k<0.5f){
                k=0.5f;
            }
            var g = Random.Range(1,5)+Random.value;
            Brick_data l = brick_list[brick_list.Count-1].GetComponent<Brick_data>();
            var x = Random.Range(1,l.g+1)+Random.value +(l.k+k)/2+brick_list[brick_list.Count-1].transform.position.x;
            var y = brick_list[brick_list.Count-1].transform.position.y+l.g/2-g/2 +(Random.value * Random.Range(-1,2));

            t.GetComponent<Brick_data>().x=x;
            t.GetComponent<Brick_data>().y=y;
            t.GetComponent<Brick_data>().k=k;
            t.GetComponent<Brick_data>().g=g;
            t.GetComponent<Brick_data>().num =brick_list[brick_list.Count-1].GetComponent<Brick_data>().num +1;
            t.transform.localScale =  new Vector3((float)(k*0.2),(float)(g*0.2),0);
            t.transform.position = new Vector3(x,y,0);
            // Bricks wider than 3.5 get two independent hazard rolls at 2 in 3 each. Widths above
            // 2.5 get one roll at 1 in 2.
            if (k>3.5f){
                var j = Random.Range(1,4);
                if (j<3){
                    GameObject die_ball_gameobject = Object.Instantiate(die_ball);
                    // Places the hazard on the top surface, at a random x between half a unit
                    // inside each edge.
                    die_ball_gameobject.transform.position = new Vector3(t.transform.position.x-k/2+0.5f+(k-1)*Random.value,t.transform.position.y+g/2,0);
                }
                j = Random.Range(1,4);
                if (j<3){
                    GameObject die_ball_gameobject = Object.Instantiate(die_ball);
                    die_ball_gameobject.transform.position = new Vector3(t.transform.position.x-k/2+0.5f+(k-1)*Random.value,t.transform.position.y+g/2,0);
                }

            }else if (k>2.5f){
                var j = Random.Range(1,3);
                if (j<2){
                    GameObject die_ball_gameobject = Object.Instantiate(die_ball);
                    die_ball_gameobject.transform.position = new Vector3(t.transform.position.x-k/2+0.5f+(k-1)*Random.value,t.transform.position.y+g/2,0);
                }
            }
            brick_list.Add(t);
        }
        old_num =num;
    }


    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// Each channel is uniform in 0..1, with full opacity.
    /// </summary>
    private Color random_color(){
        Color color = new Color();
        color.r = Random.value;
        color.g = Random.value;
        color.b = Random.value;
        color.a = 1;
        return color;
    }
}
