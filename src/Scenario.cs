using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the path one line (one tile) at a time. Segments alternate direction; a new segment starts
/// one row lower, two tiles back from the corner, so a hero who flips there drops onto it.
/// </summary>
public class Scenario : MonoBehaviour {
    public static Scenario obj;

    public Vector3 startPosition;
    public int firstSegmentLength = 12;
    public int segmentLength = 6;
    public int enemyIndex = 4;
    public int firstLines = 18;

    GameObject tilePrefab;
    GameObject enemyPrefab;
    List<Tile> tiles = new List<Tile>();
    List<Tile> pool = new List<Tile>();
    int nextLine;
    Vector3 nextPosition;
    bool inverse;

    public bool isCorner {
        get { return isLastOfSegment(Hero.obj.stepTile); }
    }

    void Awake() {
        obj = this;
    }

    public void generateScenarioAll(Dictionary<string, GameObject> _elements) {
        tilePrefab = _elements["Tile"];
        enemyPrefab = _elements["Enemy"];
        nextPosition = startPosition;

        for (int i = 0; i < firstLines; i++) {
            generateScenario();
        }
    }

    public void generateScenario() {
        Tile tile;
        if (pool.Count > 0) {
            tile = pool[0];
            pool.RemoveAt(0);
        }
        else {
            tile = ((GameObject)Instantiate(tilePrefab, nextPosition, Quaternion.identity)).GetComponent<Tile>();
        }

        tile.transform.position = nextPosition;
        tile.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        tile.number = nextLine;
        tile.isOver = false;
        tile.isInverse = inverse;
        // A pooled tile comes back through Jumpable.OnEnable, which makes it rest again.
        tile.gameObject.SetActive(true);
        tiles.Add(tile);

        if (nextLine >= firstSegmentLength && (nextLine - firstSegmentLength) % segmentLength == enemyIndex) {
            GameObject enemy = (GameObject)Instantiate(enemyPrefab, nextPosition, Quaternion.identity);
            enemy.transform.SetParent(tile.transform);
            enemy.transform.localPosition = new Vector3(0, 0.75f, 0);
            enemy.SetActive(true);
        }

        if (isLastOfSegment(nextLine)) {
            inverse = !inverse;
            nextPosition = nextPosition + new Vector3(inverse ? -2 : 2, -1, 0);
        }
        else {
            nextPosition = nextPosition + new Vector3(inverse ? -1 : 1, 0, 0);
        }

        nextLine++;
    }

    public void removeTilesByLineID(int _lineID) {
        foreach (Tile tile in tiles.FindAll(t => t.number == _lineID)) {
            // The only children a tile has are its enemy.
            for (int i = 0; i < tile.transform.childCount; i++) {
                Destroy(tile.transform.GetChild(i).gameObject);
            }
            tile.gameObject.SetActive(false);
            tiles.Remove(tile);
            pool.Add(tile);
        }
    }

    bool isLastOfSegment(int _lineID) {
        if (_lineID < firstSegmentLength) {
            return _lineID == firstSegmentLength - 1;
        }

        return (_lineID - firstSegmentLength) % segmentLength == segmentLength - 1;
    }
}
