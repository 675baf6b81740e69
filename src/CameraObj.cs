/*
 * Keeps a goal point within radius of the player on each axis, so the goal moves only when the
 * player drifts that far away. Each frame the camera then moves fraction t of the way toward the
 * goal.
 */
using UnityEngine;

public class CameraObj : MonoBehaviour
{
  public float radius = 10f;
  public Transform target;
  public float t;
  float goalX;
  float goalY;

  // Start is called before the first frame update
  void Start()
  {
    target = FindObjectOfType<Player_Main>().gameObject.transform;
    transform.position = target.position;
    goalX = target.position.x;
    goalY = target.position.y;
  }

  // Update is called once per frame
  void Update()
  {
    float x = target.position.x;
    float y = target.position.y;

    // With radius 10, goalX 12 and the player at x 25, goalX becomes 15.
    goalX = Mathf.Clamp(goalX, x - radius, x + radius);
    goalY = Mathf.Clamp(goalY, y - radius, y + radius);

    Vector3 fromPosition = transform.position;
    Vector3 toPosition = new Vector3(goalX, goalY, 0);

    transform.position = Vector3.Lerp(fromPosition, toPosition, t);
  }
}
