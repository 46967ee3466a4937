using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the tables TableDataLoder reads: block shapes (all rows, and grouped by grid size) and
/// the game texts.
/// </summary>
public class GameDataManager : MonoSingleton<GameDataManager>
{
    // 테이블 행 순서 → 블럭 모양
    public Dictionary<int, BasicBlockData> _BasicBlockData = new Dictionary<int, BasicBlockData>();

    // 그리드 크기별 모양 (크기 n 리스트 = type n 이하 모양 전부)
    public List<BasicBlockData> _ThreeBlockData = new List<BasicBlockData>();
    public List<BasicBlockData> _FourBlockData = new List<BasicBlockData>();
    public List<BasicBlockData> _FiveBlockData = new List<BasicBlockData>();
    public List<BasicBlockData> _SixBlockData = new List<BasicBlockData>();
    public List<BasicBlockData> _SevenBlockData = new List<BasicBlockData>();

    // key: grid side 3~7 (the int value of BUNDLE_TYPE)
    public Dictionary<int, List<BasicBlockData>> _ArrangeBlockData = new Dictionary<int, List<BasicBlockData>>();

    // key: GameText index
    public Dictionary<int, GameTextData> _GameTextData = new Dictionary<int, GameTextData>();

    /// <summary>
    /// The text of that index in the language saved in the user data.
    /// </summary>
    public string GetTextLanguage(int index)
    {
        return _GameTextData[index]._LTexts[(int)MonoSingleton<UserDataManager>.instance.userInfo._language];
    }

    public bool CheckInternet()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
