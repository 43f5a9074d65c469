using UnityEngine;

/// <summary>
/// A background layer. gamemanager sets scroll when a game starts.
/// </summary>
public class BgCubes : MonoBehaviour
{
    public bool scroll;
}
