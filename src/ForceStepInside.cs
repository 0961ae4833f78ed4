using UnityEngine;

public class ForceStepInside : MonoBehaviour{
}
