using UnityEngine;

/// <summary>
/// Pushes the music cube forward. gamemanager enables it when a game starts.
/// </summary>
public class Forwardpush : MonoBehaviour
{
}
