// Stand-in for the Unity engine's Transform: only the rotation, kept as Euler angles.
namespace UnityEngine
{
    public class Transform
    {
        public Vector3 eulerAngles;

        public void Rotate(Vector3 axis, float angle)
        {
            eulerAngles = new Vector3(eulerAngles.x + axis.x * angle, eulerAngles.y + axis.y * angle, eulerAngles.z + axis.z * angle);
        }
    }
}
