// Stand-in for Unity's LightningBolt example script, which draws the beam; here it draws nothing.
using UnityEngine;

public class LightningBolt : MonoBehaviour
{
}
