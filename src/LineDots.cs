using UnityEngine;

/// <summary>
/// Draws a line between the objects named "1" and "2". Both must exist while this runs, since their
/// positions are read every frame.
/// </summary>
public class LineDots : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        GetComponent<LineRenderer>().SetPosition(0, GameObject.Find("1").transform.position);
        GetComponent<LineRenderer>().SetPosition(1, GameObject.Find("2").transform.position);
    }
}
