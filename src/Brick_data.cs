/*
 * Per-brick values written by Brick_control and read on collisions.
 */
using UnityEngine;

public class Brick_data : MonoBehaviour
{
    public int num;
    public float x;
    public float y;
    public float k;
    public float g;
    public bool is_arrive=false;

}
