// Stand-in for 2D Toolkit's tk2dButton: the host delivers a press, with the message the scene wires
// to the button, only while this component is enabled.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
}
