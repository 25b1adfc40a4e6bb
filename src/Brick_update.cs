/*
 * Fades out a brick once is_Destroy is set, lowering alpha by 0.008 per frame. The brick is
 * destroyed when alpha reaches 0.005 or less, about 126 frames after starting from full opacity.
 */
using UnityEngine;

public class Brick_update : MonoBehaviour
{
    public bool is_Destroy=false;
    private float  single_del =0.008f;
    // Update is called once per frame
    void Update()
    {
        if (is_Destroy==true){
            des_self();
        }
    }

    private void des_self(){
        var t = gameObject.GetComponent<SpriteRenderer>().color;
        if (t.a<=0.005f){
            Object.Destroy(gameObject);
        }
        t.a -=  single_del;
        gameObject.GetComponent<SpriteRenderer>().color = t;
    }
}
