/*
 * Start and Update are empty, so attaching this component adds no behaviour.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
