using UnityEngine;

/// <summary>
/// One line of the path; number is the line id the hero's stepTile reports.
/// </summary>
public class Tile : MonoBehaviour {
    public int number;
    public bool isOver;
    public bool isInverse;
}
