// Plain stand-in for InternetReachabilityVerifier (for the device's network): the component that tells whether the
// internet is reachable. It checks nothing: its verdict is SimulatedVerdict (NetVerified = reachable by default);
// setting status to PendingVerification re-verifies at once and reports Pending then the verdict through
// statusChangedDelegate.
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
    public enum Status
    {
        Offline,
        PendingVerification,
        Error,
        Mismatch,
        NetVerified
    }

    public delegate void StatusChangedDelegate(Status newStatus);

    /// <summary>The stand-in's verdict for every verification (tests may set Offline, Error...).</summary>
    public static Status SimulatedVerdict = Status.NetVerified;

    private static InternetReachabilityVerifier instance;
    private Status currentStatus = SimulatedVerdict;

    [System.NonSerialized]
    public StatusChangedDelegate statusChangedDelegate;

    /// <summary>The verifier in the scene; one is created (kept across scenes) when there is none.</summary>
    public static InternetReachabilityVerifier Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<InternetReachabilityVerifier>();
                if (instance == null)
                {
                    GameObject go = new GameObject("InternetReachabilityVerifier");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<InternetReachabilityVerifier>();
                }
            }
            return instance;
        }
    }

    public Status status
    {
        get { return currentStatus; }
        set
        {
            Change(value);
            if (value == Status.PendingVerification) Change(SimulatedVerdict);
        }
    }

    private void Awake()
    {
        if (instance == null) instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this) instance = null;
    }

    private void Change(Status newStatus)
    {
        if (currentStatus == newStatus) return;
        currentStatus = newStatus;
        if (statusChangedDelegate != null) statusChangedDelegate(newStatus);
    }
}
