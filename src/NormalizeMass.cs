/*
 * On Start, walks the whole hierarchy and sets each connected Joint's massScale to connected mass
 * over own mass. For example, own mass 2 and connected mass 8 give 4.
 */
using UnityEngine;

public class NormalizeMass : MonoBehaviour
{
    void Apply(Transform root)
    {
        Joint jo = root.GetComponent<Joint>();
        if (jo && jo.connectedBody)
        {
            jo.massScale = jo.connectedBody.mass / root.GetComponent<Rigidbody>().mass;
            jo.connectedMassScale = 1;
        }

        for (int c = 0; c < root.childCount; c++)
        {
            Apply(root.GetChild(c));
        }
    }

    public void Start()
    {
        Apply(transform);
    }
}
