/*
 * Builds and streams an endless tile world of 5-by-5-tile rooms around the ship. Start resets Data
 * and fills an 8-by-8 grid of rooms. When the ship leaves a window around the current grid
 * position, ChangePos adds a new row or column of eight rooms on that side, clears a 40-by-5 strip
 * of tiles and shifts autoPosX or autoPosY by one. Each room's layout is picked at random, and its
 * cells set ground, collision and decoration tiles and may spawn enemies whose odds depend on
 * Data.Level. FixedUpdate destroys listed robots that drift too far from the ship.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using Random = System.Random;

public class EndlessRandom : MonoBehaviour
{
    private readonly Random zufall = new Random();
    public GameObject goShip;
    public GameObject StartPos;
    public int roomCount = 10;

    /// <summary>
    /// Offset of the streamed grid in rooms relative to the start, changed by one per ChangePos
    /// step; ChangePos compares it, times five, against the ship's rounded position.
    /// </summary>
    private int autoPosY;
    private int autoPosX;

    public Vector2Int offset;
    public int[,] matrix;
    public TileBase tWasser;
    public TileBase tWasser2;
    public TileBase tG1;
    public TileBase tG2;
    public TileBase tB1;
    public TileBase tB2;
    public TileBase tB3;
    public TileBase tB4;
    public TileBase tB5;
    public TileBase tB6;
    public TileBase tO;
    public TileBase tU;
    public TileBase tR;
    public TileBase tL;
    public TileBase tI;
    public TileBase tRO;
    public TileBase tRU;
    public TileBase tLO;
    public TileBase tLU;
    public TileBase tIRO;
    public TileBase tIRU;
    public TileBase tILO;
    public TileBase tILU;
    public TileBase tRO2;
    public TileBase tRU2;
    public TileBase tLO2;
    public TileBase tLU2;
    public Tilemap tilmapBoden;
    public Tilemap tilmapKolidier;
    public Tilemap tilmapExtra;
    /// <summary>
    /// Tile position of StartPos truncated to int; room coordinates are added to it in steps of
    /// five.
    /// </summary>
    private int startX;
    private int startY;
    /// <summary>
    /// Scratch list for FixedUpdate, so GoList is not altered while it is being indexed.
    /// </summary>
    private List<GameObject> removeGo = new List<GameObject>();
    /// <summary>
    /// Culling distance in world units, checked per axis, so the kept area is a square rather than
    /// a circle.
    /// </summary>
    private int entfernung = 21;
    public GameObject goEnemy1;
    public GameObject goEnemy2;
    public GameObject goEnemy3;

    /// <summary>
    /// Exclusive upper bound of the room id roll: ids run 1 to 31 and only 2 to 5 have an island
    /// layout, so about 4 rooms in 31 hold an island.
    /// </summary>
    private int InselChance = 32;

    private void Start()
    {
        offset = new Vector2Int(0, 0);
        startX = (int)StartPos.transform.position.x;
        startY = (int) StartPos.transform.position.y;
        // Data is reset here, so each start of this scene begins a new run with Level 1 and 100
        // hp.
        Data.ReSetData();
        StartRaum();
    }

    private void StartRaum()
    {
        // Rooms -4 to 3 on each axis give 64 rooms, 40 by 40 tiles, with room (0,0) starting at
        // the start position.
        for (int x = -4; x < 4; x++)
        {
            for (int y = -4; y < 4; y++)
            {
                var type = zufall.Next(1, InselChance);
                Raum(x, y, type);
            }
        }
    }

    public void Raum(int x, int y, int id)
    {
        // Converts room coordinates to the tile of the room's lower-left cell; for example, room
        // (-1, 2) with start (3, 0) starts at tile (-2, 10).
        x = startX + (5 * x);
        y = startY + (5 * y);
        var room = GetRaum(id);

        int enemy = 0;
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                var pos = new Vector3Int(x + i, y + j, 0);
                // Layout arrays are written top row first, so row 4 - j turns array rows into
                // rising y and column i into rising x.
                if (room[4 - j, i] == tWasser)
                {
                    // back is 0 to 39: 0 places tG1 and 1 places tG2, so each appears on 1 in 40
                    // tWasser cells, and the rest stay empty on the collision map.
                    var back = zufall.Next(0, 40);
                    if (room[4 - j, i] == tWasser)
                    {
                        if(back < 1)
                            tilmapKolidier.SetTile(pos, tG1);
                        else if(back < 2)
                            tilmapKolidier.SetTile(pos, tG2);
                        enemy++;
                    }
                        
                }else if (room[4 - j, i] == tWasser2)
                {
                    // The enemy rolls are chained, so a later type is only tried when the earlier
                    // rolls fail. Next(1, 400) yields 1 to 399, so at Level 1 the first type
                    // appears on 4 in 399 tWasser2 cells; a chance of -1 can never be met and
                    // switches a type off.
                    if (zufall.Next(1, 400) <= GetFeind1Chance())
                    {
                        CreateEnemy(pos, goEnemy1);
                    }
                    else if (zufall.Next(1, 400) <= GetFeind2Chance())
                    {
                        CreateEnemy(pos, goEnemy2);
                    }
                    else if (zufall.Next(1, 200) <= GetFeind3Chance())
                    {
                        // The third type rolls against 1 to 199 instead of 1 to 399, so each point
                        // of its chance weighs about twice as much.
                        CreateEnemy(pos, goEnemy3);
                    }
                }
                else
                {
                    // Any other layout tile is an island piece and goes onto the collision map as
                    // it is.
                    tilmapKolidier.SetTile(pos, room[4 - j, i]);
                    if (room[4 - j, i] != tWasser2 && room[4 - j, i] != tWasser)
                    {
                        // chance is 1 to 9, and values 1 to 6 put one of six decorations on the
                        // extra map, so about two thirds of island cells are decorated.
                        int chance = zufall.Next(1, 10);
                        if(chance == 1)
                            tilmapExtra.SetTile(pos, tB1);
                        else if(chance == 2)
                            tilmapExtra.SetTile(pos, tB2);
                        else if(chance == 3)
                            tilmapExtra.SetTile(pos, tB3);
                        else if(chance == 4)
                            tilmapExtra.SetTile(pos, tB4);
                        else if(chance == 5)
                            tilmapExtra.SetTile(pos, tB5);
                        else if(chance == 6)
                            tilmapExtra.SetTile(pos, tB6);
                    }

                }
                // Every cell, island or not, gets tWasser2 on the ground map, so the floor under
                // the whole room is filled.
                tilmapBoden.SetTile(pos, tWasser2);

            }
        }
    }

    /// <summary>
    /// Chance out of 399 for the first enemy type: it rises from 4 at Level 1 to 9 at Levels 6 and
    /// 7, falls back to 2 for Levels 14 to 16, and is 1 from Level 17 on and for any level below 1.
    /// </summary>
    private int GetFeind1Chance()
    {
        switch (Data.Level)
        {
            case 1:
                return 4;
            case 2:
                return 5;
            case 3:
                return 6;
            case 4:
                return 7;
            case 5:
                return 8;
            case 6:
                return 9;
            case 7:
                return 9;
            case 8:
                return 8;
            case 9:
                return 7;
            case 10:
                return 6;
            case 11:
                return 5;
            case 12:
                return 4;
            case 13:
                return 3;
            case 14:
                return 2;
            case 15:
                return 2;
            case 16:
                return 2;
            default:
                return 1;
        }
    }
    /// <summary>
    /// Second type: off (-1) below Level 8, then 1 at Level 8 rising by one per level to 9 at Level
    /// 16, and 10 for every higher level.
    /// </summary>
    private int GetFeind2Chance()
    {
        if(Data.Level < 8)
            return -1;
        switch (Data.Level)
        {
            case 8:
                return 1;
            case 9:
                return 2;
            case 10:
                return 3;
            case 11:
                return 4;
            case 12:
                return 5;
            case 13:
                return 6;
            case 14:
                return 7;
            case 15:
                return 8;
            case 16:
                return 9;
            default:
                return 10;
        }
    }
    /// <summary>
    /// Third type, out of 199: off below Level 15, 1 for Levels 15 to 29, then one more per ten
    /// levels, up to 8 from Level 90 on.
    /// </summary>
    private int GetFeind3Chance()
    {
        if(Data.Level < 15)
            return -1;
        if (Data.Level < 30)
            return 1;
        if (Data.Level < 40)
            return 2;
        if (Data.Level < 50)
            return 3;
        if (Data.Level < 60)
            return 4;
        if (Data.Level < 70)
            return 5;
        if (Data.Level < 80)
            return 6;
        if (Data.Level < 90)
            return 7;
        return 8;
    }
    
    /// <summary>
    /// The enemy is parented to the ground tilemap and placed with the cell coordinate as its local
    /// position. Its spawn cell is stored on the robot, and the object is listed in GoList so
    /// FixedUpdate can cull it. The prefab must carry a RoboPrefab, or the field writes fail on
    /// null.
    /// </summary>
    private void CreateEnemy(Vector3Int pos, GameObject goEnemy)
    {
        GameObject goNeu = Instantiate(goEnemy);
        goNeu.transform.parent = tilmapBoden.transform;
        goNeu.transform.localPosition = pos;
        RoboPrefab robo = goNeu.GetComponent<RoboPrefab>();
        robo.posX = pos.x;
        robo.posY = pos.y;
        Data.GoList.Add(goNeu);
    }
    
    /// <summary>
    /// Each call returns a fresh 5-by-5 layout. Ids 2 to 5 are island shapes; every other id gives
    /// an open room with a 3-by-3 tWasser centre. In all layouts the outer ring is tWasser2, so
    /// enemy spawns sit only on room borders.
    /// </summary>
    private TileBase[,] GetRaum(int id)
    {
        switch (id)
        {
            case 2:
                return new TileBase[,]
                {
                    {tWasser2, tWasser2, tWasser2, tWasser2, tWasser2},
                    {tWasser2, tLO, tO, tRO, tWasser2},
                    {tWasser2, tLU, tILU, tR, tWasser2},
                    {tWasser2, tWasser, tLU2, tRU2, tWasser2},
                    {tWasser2, tWasser2, tWasser2, tWasser2, tWasser2},
                };
            case 3:
                return new TileBase[,]
                {
                    {tWasser2, tWasser2, tWasser2, tWasser2, tWasser2},
                    {tWasser2, tLO, tRO2, tWasser2, tWasser2},
                    {tWasser2, tLU, tRU, tWasser2, tWasser2},
                    {tWasser2, tWasser2, tWasser2, tWasser2, tWasser2},
                    {tWasser2, tWasser2, tWasser2, tWasser2, tWasser2},
                };
            case 4:
                return new TileBase[,]
                {
                    {tWasser2, tWasser2, tWasser2, tWasser2, tWasser2},
                    {tWasser2, tWasser, tLO, tRO, tWasser2},
                    {tWasser2, tLO2, tILO, tR, tWasser2},
                    {tWasser2, tLU2, tU, tRU, tWasser2},
                    {tWasser2, tWasser2, tWasser2, tWasser2, tWasser2},
                };
            case 5:
                return new TileBase[,]
                {
                    {tWasser2, tWasser2, tWasser2, tWasser2, tWasser2},
                    {tWasser2, tLO2, tRO, tWasser, tWasser2},
                    {tWasser2, tL, tIRO, tRO2, tWasser2},
                    {tWasser2, tLU, tU, tRU, tWasser2},
                    {tWasser2, tWasser2, tWasser2, tWasser2, tWasser2},
                };
            default:
                return new TileBase[,]
                {
                    {tWasser2, tWasser2, tWasser2, tWasser2, tWasser2},
                    {tWasser2, tWasser, tWasser, tWasser, tWasser2},
                    {tWasser2, tWasser, tWasser, tWasser, tWasser2},
                    {tWasser2, tWasser, tWasser, tWasser, tWasser2},
                    {tWasser2, tWasser2, tWasser2, tWasser2, tWasser2},
                };
        }
    }

    /// <summary>
    /// Moves the streamed grid by at most one room per call, and horizontal checks come first, so a
    /// diagonal move takes two calls. The ship stays in the window while its rounded x is within
    /// autoPosX*5 to autoPosX*5+7 and its y is within autoPosY*5-1 to autoPosY*5+5.
    /// </summary>
    public void ChangePos()
    {
        float offsetX = Mathf.Round(goShip.transform.position.x);
        float offsetY = Mathf.Round(goShip.transform.position.y);
        
        // Leaving on the left builds the room column at autoPosX - 5 (rooms autoPosY - 4 to
        // autoPosY + 3), then clears tiles x = autoPosX*5 + 17 to +21 over 40 rows. Example at
        // autoPosX 0, autoPosY 0: rooms (-5, -4..3) are built, and tiles x 17..21, y -19..20 are
        // cleared.
        if (offsetX < autoPosX * 5)
        {
            for (int i = 0; i < 8; i++)
            {
                var type = zufall.Next(1, InselChance);
                Raum(-5 + autoPosX,i - 4 + autoPosY, type);
            }

            for (int y = -19; y < 21; y++)
            {
                for (int x = 0; x < 5; x++)
                {
                    Vector3Int posDelete = new Vector3Int(21 - x + (autoPosX * 5), y + (autoPosY * 5), 0);

                    tilmapBoden.SetTile(posDelete, null);
                    tilmapKolidier.SetTile(posDelete, null);
                    tilmapExtra.SetTile(posDelete, null);
                }
            }

            // Only tiles are cleared here; enemies on the cleared strip stay until the distance
            // cull in FixedUpdate removes them.
            autoPosX--;
        }
        else if (offsetX > 7 + autoPosX * 5)
        {
            // Leaving on the right builds the column at room autoPosX + 4 and clears the strip x =
            // autoPosX*5 - 18 to -14.
            for (int i = 0; i < 8; i++)
            {
                var type = zufall.Next(1, InselChance);
                Raum(4 + autoPosX, i - 4 + autoPosY, type);
            }

            for (int y = -19; y < 21; y++)
            {
                for (int x = 0; x < 5; x++)
                {
                    Vector3Int posDelete = new Vector3Int(-14 - x + (autoPosX * 5), y + (autoPosY * 5), 0);

                    tilmapBoden.SetTile(posDelete, null);
                    tilmapKolidier.SetTile(posDelete, null);
                    tilmapExtra.SetTile(posDelete, null);
                }
            }

            autoPosX++;
        }
        else if (offsetY < -1 + autoPosY * 5)
        {
            // Leaving downward builds the row at room autoPosY - 5 across rooms autoPosX - 4 to
            // +3, and clears y = autoPosY*5 + 16 to +20 over x = autoPosX*5 - 18 to +21.
            for (int i = 0; i < 8; i++)
            {
                var type = zufall.Next(1, InselChance);
                Raum(-4 + autoPosX + i, -5 + autoPosY, type);
            }

            for (int x = -18; x < 22; x++)
            {
                for (int y = 0; y < 5; y++)
                {
                    Vector3Int posDelete = new Vector3Int(x + (autoPosX * 5), y + (autoPosY * 5) + 16, 0);

                    tilmapBoden.SetTile(posDelete, null);
                    tilmapKolidier.SetTile(posDelete, null);
                    tilmapExtra.SetTile(posDelete, null);
                }
            }

            autoPosY--;
        }
        else if (offsetY > 5 + autoPosY * 5)
        {
            for (int i = 0; i < 8; i++)
            {
                // Leaving upward builds the row at room autoPosY + 4 and clears y = autoPosY*5 -
                // 19 to -15.
                var type = zufall.Next(1, InselChance);
                Raum(-4 + autoPosX + i, 4 + autoPosY, type);
            }

            for (int x = -18; x < 22; x++)
            {
                for (int y = 0; y < 5; y++)
                {
                    Vector3Int posDelete = new Vector3Int(x + (autoPosX * 5), y + (autoPosY * 5) - 19, 0);

                    tilmapBoden.SetTile(posDelete, null);
                    tilmapKolidier.SetTile(posDelete, null);
                    tilmapExtra.SetTile(posDelete, null);
                }
            }

            autoPosY++;
        }

    }

    private void FixedUpdate()
    {
        // Robots more than entfernung units from the ship on either axis are collected first and
        // removed after the loop, since removing from GoList while indexing it would skip the next
        // entry. Example: with the ship at (0, 0) and a robot at (22, 5), dx = -22 < -21, so the
        // robot is destroyed.
        Vector3 posSchiff = goShip.transform.position;
        for (int i = 0; i < Data.GoList.Count; i++)
        {
            // Entries without a RoboPrefab are left in the list by this pass.
            RoboPrefab robo = Data.GoList[i].GetComponent<RoboPrefab>();
            if (robo != null)
            {
                Vector3 posRobo = robo.transform.position;
                float entfernungX = posSchiff.x - posRobo.x;
                float entfernungY = posSchiff.y - posRobo.y;

                if (entfernungX - entfernung > 0 || entfernungX + entfernung < 0 || entfernungY - entfernung > 0 ||
                    entfernungY + entfernung < 0)
                {
                    removeGo.Add(Data.GoList[i]);
                }
            }
        }

        if (removeGo.Count > 0)
        {
            foreach (var goRemove in removeGo)
            {
                Data.GoList.Remove(goRemove);
                Destroy(goRemove);
            }
            removeGo = new List<GameObject>();
        }
    }
}
