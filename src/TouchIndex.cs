/*
 * Stores the board index a touch collider stands for, which BoardView reads on hit.
 */
using UnityEngine;

public class TouchIndex : MonoBehaviour
{
    public int index { get; set; }
}
