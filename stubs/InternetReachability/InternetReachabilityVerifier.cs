// Stand-in for the Internet Reachability Verifier plugin: no network probe here; the check
// passes on the first frame (status NetVerified) and the change is reported to the delegate.
using UnityEngine;

public partial class InternetReachabilityVerifier : MonoBehaviour
{
    public enum Status { Offline, PendingVerification, Error, Mismatch, NetVerified }
    public delegate void StatusChangedDelegate(Status newStatus);

    public Status status = Status.PendingVerification;
    public event StatusChangedDelegate statusChangedDelegate;

    void Start()
    {
        status = Status.NetVerified;
        statusChangedDelegate?.Invoke(status);
    }
}
