/*
 * Removes this script component from a hazard ball once its speed exceeds 3.
 */
using UnityEngine;

public class Die_ball_update : MonoBehaviour
{
    void Update()
    {
       if (GetComponent<Rigidbody2D>().velocity.magnitude >3){
           Object.Destroy(this);
       } 
    }
}
