/*
 * Each frame, yaws turnSpeed degrees per second while moving forward, so it circles.
 */
using UnityEngine;

public class SeagullBehaviour : MonoBehaviour
{
  public float speed = 0.7f;
  public int turnSpeed = 33;

  void Update()
  {
    transform.Rotate(new Vector3(0,Time.deltaTime * turnSpeed,0));
    transform.Translate(Vector3.forward * Time.deltaTime * speed);
  }
}
