/*
 * Spins its transform about axis by rotSpeed degrees per second while rot is set; Go and Stop
 * switch rot, and ONFixedUpdate applies the turn when another script calls it.
 */
using UnityEngine;

public class ConstantRotation : MonoBehaviour
{
    public float rotSpeed;
    public Vector3 axis;
    public bool rot = false;
    public bool randomizeDirection;

    
    private void OnEnable()
    {
        if (randomizeDirection)
        {
            // The int overload of Random.Range excludes its upper bound, so test is 0 or 1 and the
            // sign flips on half of all enables.
            int test = Random.Range(0,2);
            if(test== 0)
            {
                rotSpeed *= -1;
            }
        }
    }

    public void Go()
    {
        rot = true;
    }

    public void Stop()
    {
        rot = false;
    }

    public void SetSpeed(float aSpeed)
    {
        rotSpeed = aSpeed;
    }

    public void ONFixedUpdate(bool b)
    {
        if(rot)
        {
            transform.Rotate(axis * rotSpeed * Time.deltaTime);
        }
    }
}
