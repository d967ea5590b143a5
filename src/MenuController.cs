using UnityEngine;

public class MenuController : MonoBehaviour {
    /// <summary>
    /// Public so Unity serializes it; null unless assigned in the Inspector.
    /// </summary>
    public GameObject menuObj;

    private void Start () {
    }

    // Update is called once per frame
    private void Update () {
    }
}
