using UnityEngine;

/// <summary>
/// Moves the player. gamemanager enables it when a game starts.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
}
