/*
 * A serializable UnityEvent with one bool argument, wired in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
namespace TalroDor.Internal
{
    [System.Serializable]
    public class OnContinueScreenSuccess : UnityEvent<bool>
    {
    }
}
