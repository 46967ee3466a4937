/*
 * Loads two game tables through VT_GameData queries into the GameDataManager singleton. Awake
 * prepares the VT_GameData source, and DataLoadToAll must be called afterwards: it caches the
 * GameDataManager reference before running the two loaders, because DataLoadToBasicBlock reads
 * only that cached field. Basic block rows become 8x8 grids grouped into cumulative lists by type,
 * and text rows become per-index lists of strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TableDataLoder : MonoSingleton<TableDataLoder>
{

    GameDataManager _gameDataManagerInstance;
    void Awake()
    {
        MonoSingleton<VT_GameData>.instance.InitGD();
    }

    public void DataLoadToAll()
    {
        if(_gameDataManagerInstance == null)
        {
            _gameDataManagerInstance = MonoSingleton<GameDataManager>.instance;
        }
        DataLoadToBasicBlock();
        DataLoadToGameText();
    }
    public void DataLoadToBasicBlock()
    {

        // 테이블 데이터 불러오기.
        List<Hashtable> BBResult = MonoSingleton<VT_GameData>.instance.GetGameData("select * from BasicBlock");
        int _iCnt = BBResult.Count;

        // 64 cells fill one 8x8 grid, read from the columns item0 through item63.
        int PSsize = 64; // int값으로 주어져있는 item의 총 크기

        List<int> SPList = new List<int>();
        BasicBlockData _basicData;
        // 코드를 짜면서 만든 임시 저장 데이터
        int _cuttingXValue = 0;
        int _cuttingZValue = 0;
        for (int i = 0; i < _iCnt; ++i)
        {
            
            // SPList is reused across rows, so it is cleared first; otherwise each row's 64 values
            // would be appended after the previous row's.
            SPList.Clear();
            _basicData = new BasicBlockData();
            _basicData.BasicList = new int[8, 8];
            _basicData.ispin = System.Convert.ToInt32(BBResult[i]["pin"]);
            _basicData.type = System.Convert.ToInt32(BBResult[i]["type"]);

            for (int ii = 0; ii < PSsize; ++ii)
            {
                SPList.Add(System.Convert.ToInt32(BBResult[i][string.Format("item{0}", ii)]));
            }

            for (int j =0; j < SPList.Count; ++j)
            {
                // Cells are filled row by row: j = 19 gives 19 / 8 = 2 and 19 % 8 = 3, so item19
                // lands at BasicList[2, 3].
                _cuttingXValue = j / 8;
                _cuttingZValue = j % 8;
                _basicData.BasicList[_cuttingXValue, _cuttingZValue] = SPList[j];
            }
            // The key is the row's position in the query result, not a column of the table.
            _gameDataManagerInstance._BasicBlockData.Add(i, _basicData);
        }
        // Grouping is cumulative: a block of type t is added to every list from size t up to
        // seven. A type 5 block goes into the five, six and seven lists, so the seven list holds
        // every block of types 3 to 7. Rows of any other type stay in _BasicBlockData but join no
        // list.
        foreach(KeyValuePair<int, BasicBlockData> tempData in _gameDataManagerInstance._BasicBlockData)
        {
            if(tempData.Value.type == 3)
            {
                _gameDataManagerInstance._ThreeBlockData.Add(tempData.Value);
                _gameDataManagerInstance._FourBlockData.Add(tempData.Value);
                _gameDataManagerInstance._FiveBlockData.Add(tempData.Value);
                _gameDataManagerInstance._SixBlockData.Add(tempData.Value);
                _gameDataManagerInstance._SevenBlockData.Add(tempData.Value);
            }
            else if (tempData.Value.type == 4)
            {
                _gameDataManagerInstance._FourBlockData.Add(tempData.Value);
                _gameDataManagerInstance._FiveBlockData.Add(tempData.Value);
                _gameDataManagerInstance._SixBlockData.Add(tempData.Value);
                _gameDataManagerInstance._SevenBlockData.Add(tempData.Value);
            }
            else if (tempData.Value.type == 5)
            {
                _gameDataManagerInstance._FiveBlockData.Add(tempData.Value);
                _gameDataManagerInstance._SixBlockData.Add(tempData.Value);
                _gameDataManagerInstance._SevenBlockData.Add(tempData.Value);
            }
            else if(tempData.Value.type == 6)
            {
                _gameDataManagerInstance._SixBlockData.Add(tempData.Value);
                _gameDataManagerInstance._SevenBlockData.Add(tempData.Value);
            }
            else if (tempData.Value.type == 7)
            {
                _gameDataManagerInstance._SevenBlockData.Add(tempData.Value);
            }
        }
       // Keys 3 to 7 map each size to its list, so looking up a size returns all blocks whose type
       // is that size or smaller.
       _gameDataManagerInstance._ArrangeBlockData.Add(3, _gameDataManagerInstance._ThreeBlockData);
       _gameDataManagerInstance._ArrangeBlockData.Add(4, _gameDataManagerInstance._FourBlockData);
       _gameDataManagerInstance._ArrangeBlockData.Add(5, _gameDataManagerInstance._FiveBlockData);
       _gameDataManagerInstance._ArrangeBlockData.Add(6, _gameDataManagerInstance._SixBlockData);
       _gameDataManagerInstance._ArrangeBlockData.Add(7, _gameDataManagerInstance._SevenBlockData);
    }
    public void DataLoadToGameText()
    {
        List<Hashtable> _GameTextResult = MonoSingleton<VT_GameData>.instance.GetGameData("select * from GameText");
        int _iCnt = _GameTextResult.Count;

        for (int i = 0; i < _iCnt; ++i)
        {
            GameTextData _GTData = new GameTextData();
            // The table's own index column becomes the dictionary key, unlike the row-position key
            // used for basic blocks.
            int _index = System.Convert.ToInt32(_GameTextResult[i]["index"]);
            List<string> _L_Text = new List<string>();
            // The list position selects the language: entry 1 holds the kor text, while entries 0
            // and 2 both hold the eng text.
            _L_Text.Add(System.Convert.ToString(_GameTextResult[i]["eng"]));
            _L_Text.Add(System.Convert.ToString(_GameTextResult[i]["kor"]));
            _L_Text.Add(System.Convert.ToString(_GameTextResult[i]["eng"]));
            _GTData._index = _index;
            _GTData._LTexts = _L_Text;
            MonoSingleton<GameDataManager>.instance._GameTextData.Add(_index, _GTData);
            
        }
    }
}
