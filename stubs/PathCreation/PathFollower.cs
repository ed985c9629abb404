// Stand-in for the third-party PathCreation asset's PathFollower: travels its path at `speed`; with no
// path to draw here, it keeps the distance travelled.
using UnityEngine;

namespace PathCreation.Examples
{
    public class PathFollower : MonoBehaviour
    {
        public float speed = 5;
        public float distanceTravelled;

        void Update()
        {
            distanceTravelled += speed * Time.deltaTime;
        }
    }
}
