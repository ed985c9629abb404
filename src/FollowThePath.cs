using UnityEngine;

/// <summary>
/// This class is responsible to moving a game object, along
/// a set of waypoints, incrementing towards the next waypoint
/// in the array once we reach our first destination.
/// </summary>
public class FollowThePath : MonoBehaviour
{
    // Move this transform along a set of waypoints.
    [SerializeField] private Transform[] waypoints;

    // Travel speed of the moving object.
    [SerializeField] private float moveSpeed = 2f;

    // Current waypoint that we are travelling to.
    private int waypointIndex = 0;

    // Move this object to the position of the first waypoint.
    private void Start()
    {
        // Starts at the first waypoint; an empty waypoint array throws here.
        transform.position = waypoints[waypointIndex].transform.position;
    }

    // Update is called once per frame.
    private void Update()
    {
        // Moves one step per frame, scaled by frame time.
        Move();
    }

    /// <summary>
    /// Moves toward the current waypoint and advances once it is reached exactly; MoveTowards never
    /// overshoots, so equality is reached. After the last waypoint the object stays put.
    /// </summary>
    private void Move()
    {
        // Are there any waypoints left?
        if (waypointIndex <= waypoints.Length - 1)
        {
            // Move the object's position to the current waypoint.
            transform.position = Vector2.MoveTowards(transform.position, waypoints[waypointIndex].transform.position, moveSpeed * Time.deltaTime);

            // If the game object is at the waypoint position, then recalculate.
            if (transform.position == waypoints[waypointIndex].transform.position)
            {
                // Once the index passes the last waypoint, the bounds check stops all further
                // movement.
                waypointIndex += 1;
            }
        }
    }
}
