using UnityEngine;

/// <summary>
/// Shows the music's spectrum. gamemanager enables it a second after a game starts.
/// </summary>
public class Spectrum : MonoBehaviour
{
}
