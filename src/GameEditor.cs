/*
 * Builds box rooms from copies of tileDefault. One path works on the world grid, where -1 means
 * unset, 0 a carved void and 1 to 6 a wall on one side of a void: AddVoid carves cells, and Redraw
 * instantiates a tile for every wall cell, rotated by GetAngles. The other path, GenerateRoom,
 * places the walls of a room of defaultRoomSize directly, asking GetTileType which side each cell
 * lies on. Both paths are started from the OnGUI buttons.
 */
using UnityEngine;

public class GameEditor : MonoBehaviour {
    #region Generation
    private const int WORLD_SIZE = 40;
    public GameObject tileDefault;
    private int[,,] world = new int[WORLD_SIZE, WORLD_SIZE, WORLD_SIZE];
    public Vector3 defaultRoomSize = new Vector3(3, 3, 3);
    public Vector3 startGenerationPoint = new Vector3(20, 20, 20);
    public float tileStep = 3.0f;

    void Start() {
        Init();
    }

    /// <summary>
    /// Every cell must start at -1, because AddVoid only writes a wall into a neighbour that is
    /// still below zero.
    /// </summary>
    void Init() {
        for (int i = 0; i < WORLD_SIZE; i++) {
            for (int j = 0; j < WORLD_SIZE; j++) {
                for (int k = 0; k < WORLD_SIZE; k++) {
                    world[i, j, k] = -1;
                }
            }
        }
    }

    void Update() {

    }

    void OnGUI() {
        if (GUI.Button(new Rect(10, 10, 100, 20), "Generate room")) {
            GenerateRoom();
        }

        if (GUI.Button(new Rect(10, 40, 100, 20), "Add void")) {
            // Carves an L of three cells. The second call turns the wall value 2, left at
            // (11,10,10) by the first call, into a void, and no wall goes between neighbouring
            // voids because their cells are 0, not below zero.
            AddVoid(new Vector3(10, 10, 10));
            AddVoid(new Vector3(11, 10, 10));
            AddVoid(new Vector3(11, 11, 10));            
            Redraw();
        }
    }

    void GenerateRoom() {
        // The loops run from -1 to size inclusive, one cell wider than the room on each side; for
        // size 3 that is -1 to 3, so the outer layer holds the walls.
        for (int i = -1; i < defaultRoomSize.x + 1; i++) {
            for (int j = -1; j < defaultRoomSize.y + 1; j++) {
                for (int k = -1; k < defaultRoomSize.z + 1; k++) {                    
                    int type = GetTileType(i, j, k);
                    if (type > 0) {                  
                        // Positions are tileStep times the cell index with no offset, so with a
                        // step of 3 cell -1 sits at -3 and the room's first inner cell sits at the
                        // origin.
                        TileAdd(new Vector3(tileStep * i, tileStep * j, tileStep * k), Quaternion.Euler(GetAngles(type)));
                    }
                }
            }
        }
    }

    void Redraw() {
        for (int i = 0; i < WORLD_SIZE; i++) {
            for (int j = 0; j < WORLD_SIZE; j++) {
                for (int k = 0; k < WORLD_SIZE; k++) {
                    // Only wall cells are drawn; voids (0) and unset cells (-1) get no tile.
                    if (world[i, j, k] > 0) {                        
                        TileAdd(new Vector3(i * tileStep, j * tileStep, k * tileStep), Quaternion.Euler(GetAngles(world[i, j, k])));
                    }
                }
            }
        }
    }

    void AddVoid(Vector3 point) {
        if (point.x >= WORLD_SIZE || point.y >= WORLD_SIZE || point.z >= WORLD_SIZE) return;
        SetCell(point, 0);
        // A neighbour only gets a wall when it is unset, so walls already placed keep their type
        // and carved cells stay open.
        if (GetCell(point + Vector3.left) < 0) {
            // Wall numbers name the side of the void: 1 left, 2 right, 3 below, 4 above, 5 back, 6
            // forward. GetTileType uses the same numbering, and GetAngles turns each number into a
            // rotation.
            SetCell(point + Vector3.left, 1);
        }
        if (GetCell(point + Vector3.right) < 0) {
            SetCell(point + Vector3.right, 2);
        }
        if (GetCell(point + Vector3.down) < 0) {
            SetCell(point + Vector3.down, 3);
        }
        if (GetCell(point + Vector3.up) < 0) {
            SetCell(point + Vector3.up, 4);
        }
        if (GetCell(point + Vector3.back) < 0) {
            SetCell(point + Vector3.back, 5);
        }
        if (GetCell(point + Vector3.forward) < 0) {
            SetCell(point + Vector3.forward, 6);
        }
    }
        
    int GetCell(Vector3 point) {
        // Coordinates are cast to int, dropping any fractional part.
        return world[(int)point.x, (int)point.y, (int)point.z];
    }

    void SetCell(Vector3 point, int value) {
        world[(int)point.x, (int)point.y, (int)point.z] = value;
    }

    void GenerateRoom(int dummy) {
        Debug.Log("generating...");
        for (int i = 0; i < defaultRoomSize.x; i++) {

            Vector3 p = new Vector3(tileStep * i + 1.5f, -1.5f, 1.5f);
            Quaternion a = Quaternion.Euler(270, 0, 0);
            TileAdd(p, a);

            for (int j = 0; j < defaultRoomSize.y; j++) {

                p = new Vector3(-1.5f, tileStep * i + 1.5f, 1.5f);
                a = Quaternion.Euler(0, 90, 0);
                TileAdd(p, a);

                for (int k = 0; k < defaultRoomSize.z; k++) {

                    p = new Vector3(0, 0, tileStep * i + 1.5f);
                    a = Quaternion.Euler(0, 90, 0);
                    TileAdd(p, a);


                }
            }
        }
    }

    /// <summary>
    /// Cells outside the room on two axes at once are edges or corners and get 0. Cells outside on
    /// one axis get that side's wall number, and inside cells get -1. For size 3, (-1,1,1) gives 1,
    /// (3,1,1) gives 2, (-1,-1,1) gives 0 and (1,1,1) gives -1.
    /// </summary>
    int GetTileType(int x, int y, int z) {
        if (x < 0 && y < 0) return 0;
        if (x < 0 && z < 0) return 0;
        if (y < 0 && z < 0) return 0;
        if (x > defaultRoomSize.x - 1 && y > defaultRoomSize.y - 1) return 0;
        if (x > defaultRoomSize.x - 1 && z > defaultRoomSize.z - 1) return 0;
        if (y > defaultRoomSize.y - 1 && z > defaultRoomSize.z - 1) return 0;

        if (x < 0 && y > defaultRoomSize.y - 1) return 0;
        if (x < 0 && z > defaultRoomSize.z - 1) return 0;
        if (y < 0 && z > defaultRoomSize.z - 1) return 0;
        if (x > defaultRoomSize.x - 1 && y < 0) return 0;
        if (x > defaultRoomSize.x - 1 && z < 0) return 0;
        if (y > defaultRoomSize.y - 1 && z < 0) return 0;

        if (x < 0) return 1;
        if (x > defaultRoomSize.x - 1) return 2;
        if (y < 0) return 3;
        if (y > defaultRoomSize.y - 1) return 4;
        if (z < 0) return 5;
        if (z > defaultRoomSize.z - 1) return 6;

        return -1;
    }

    Vector3 GetAngles(int type) {        
        if (type == 1) return new Vector3(0, 90, 0);
        if (type == 2) return new Vector3(0, -90, 0);
        if (type == 3) return new Vector3(270, 0, 0);
        if (type == 4) return new Vector3(90, 0, 0);
        if (type == 5) return new Vector3(0, 0, 0);
        if (type == 6) return new Vector3(0, 180, 0);
        // Type 0, -1 or any other value gets no rotation.
        return Vector3.zero;
    }

    void TileAdd(Vector3 position) {
        GameObject go = (GameObject)Instantiate(tileDefault);
        go.transform.position = position;
    }

    void TileAdd(Vector3 position, Quaternion rotation) {
        GameObject go = (GameObject)Instantiate(tileDefault);
        go.transform.position = position;
        go.transform.rotation = rotation;
    }

    void MultiTileAdd(Vector3 position, int type) {
        switch (type) {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
            default:
                break;
        }
    }
    #endregion

}
