using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of the BasicBlock table: an 8x8 shape (1 = cube) with its grid type and pin flag.
/// </summary>
[System.Serializable]
public class BasicBlockData
{
    // [row, column], filled row by row from item0..item63
    public int[,] BasicList;
    // 1 = pin shape, drawn only when EnemySpawner forces one (never on 3x3)
    public int ispin;
    // smallest grid side the shape fits in (3~7)
    public int type;
}

/// <summary>
/// One row of the GameText table; _LTexts is indexed by LANGUAGE.
/// </summary>
[System.Serializable]
public class GameTextData
{
    public int _index;
    public List<string> _LTexts;
}

/// <summary>
/// A cell of a block shape: X is the row, Y the column.
/// </summary>
[System.Serializable]
public struct BlockIndex
{
    public int X;
    public int Y;
}

/// <summary>
/// Target size and local position of one pad tile while the pad grows to the next grid.
/// </summary>
[System.Serializable]
public class TempControllerInfo
{
    public int _size;
    public Vector3 _pos;
}
