using UnityEngine;

/// <summary>
/// Empty behaviour with no fields or logic; nothing in the shop depends on it.
/// </summary>
public class Shoptest : MonoBehaviour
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
