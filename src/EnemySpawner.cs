/*
 * Builds fifty random target patterns for the current bundle size and feeds them to the field as
 * guide planes. SetEnemySpawner fills enemyList with keys 0 to 49, each a list of cell indices in
 * an 8-wide layout (row * 8 + column). CreateEnemyCube then repeatedly picks a random key and
 * waits until the tail enemy is within _EnemySpwanDistance. It then pops a GuidePlane, enqueues it
 * in InGameManager and makes it the new tail. StartEnemySpawn needs Start to have cached the
 * InGameManager first.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    private Dictionary <int , List<int>> enemyList = new Dictionary<int , List<int>>();

    private int currentPhaseNum;

    private float enemySpeed;

    protected InGameManager _gameManagerInstance;

    private List<int> SizeBlockList = new List<int>();

    /// <summary>
    /// Indexed by the bundle type's integer value, which the code also uses as the grid side. It
    /// gives how many neighbours may be grown around each extra seed cell.
    /// </summary>
    private readonly int[] blockStickInfo = new int[8]
    {
        0,
        0,
        0,
        2, // 3x3
        3, // 4x4
        5, // 5x5
        6, // 6x6
        7  // 7x7
    };

    private readonly float firecycleTime = 1f; // 생성 간격

    // Start is called before the first frame update
    void Start()
    {
        _gameManagerInstance = MonoSingleton<InGameManager>.instance;
    }

    /// <summary>
    /// Patterns are rebuilt on every start, so a change of bundle type takes effect here.
    /// </summary>
    public void StartEnemySpawn()
    {
        SetEnemySpawner();
        StartCoroutine("CreateEnemyCube");
    }

    public void SetEnemySpawner()
    {
        enemyList.Clear();
        int tempCnt = 0;
        // The value 999 marks that no pin threshold has been drawn yet.
        int tempPinCnt = 999;

        List<int> temp_InitList = new List<int>();

        int temp_BundleType = 0;
        List<BasicBlockData> temp_ArrangeBlockDataArray = null;
        BasicBlockData tempArrayBlockData = new BasicBlockData();

        List<BlockIndex> temp_IndexList = new List<BlockIndex>();
        BlockIndex tempBlockIndex = new BlockIndex();

        int temp_max_x = 0;
        int temp_max_y = 0;
        int temp_list_cnt = 0;

        int temp_maxMove_x = 0;
        int temp_maxMove_y = 0;
        int temp_randomMove_x = 0;
        int temp_randomMove_y = 0;
        int temp_shape_blockCount = 0;

        int temp_sticker_index = 0;
        int temp_block_max_cnt = 0;
        int temp_Array_index_X = 0;
        int temp_Array_index_Y = 0;

        int temp_blockSticker_cnt = 0;
        int temp_next_blockIndex = 0;
        int temp_direction_index = 0;

        List<bool> temp_direction_tf = new List<bool>();

        int count = 0;
        bool temp_direction_tf_check = false;
        int temp_direction_tf_check_cnt = 0;

        int temp_stickeridx_Array_index_X = 0;
        int temp_stickeridx_Array_index_Y = 0;

        for (int i = 0; i < 50; i++)
        {
            temp_InitList = new List<int>();
            temp_BundleType = (int)_gameManagerInstance._CurBundleType;
            temp_ArrangeBlockDataArray = MonoSingleton<GameDataManager>.instance._ArrangeBlockData[temp_BundleType];

            // Pin patterns are spaced by a threshold. tempPinCnt is drawn from 0 to 100, and each
            // accepted non-pin pattern adds 6 to tempCnt. Once tempCnt reaches the threshold,
            // patterns are redrawn until one with ispin 1 is found, and both counters reset. For
            // example, a threshold of 40 allows seven non-pin patterns (tempCnt 42) before a pin
            // is forced, and a threshold of 0 forces one at once. On 3x3 grids only non-pin
            // patterns are accepted.
            while (true)
            {
                if (tempPinCnt == 999)
                {
                    tempPinCnt = UnityEngine.Random.Range(0, 101);
                }

                if (tempPinCnt <= tempCnt && _gameManagerInstance._CurBundleType != BUNDLE_TYPE.T3X3)
                {
                    tempArrayBlockData = temp_ArrangeBlockDataArray[UnityEngine.Random.Range(0, temp_ArrangeBlockDataArray.Count)];

                    if (tempArrayBlockData.ispin == 1)
                    {
                        tempPinCnt = 999;
                        tempCnt = 0;
                        break;
                    }

                    continue;
                }
                else
                {
                    tempArrayBlockData = temp_ArrangeBlockDataArray[UnityEngine.Random.Range(0, temp_ArrangeBlockDataArray.Count)];
                    if (tempArrayBlockData.ispin != 1)
                    {
                        tempCnt += 6;
                        break;
                    }
                }
            }

            //IndexList 해당 철근 블럭만큼
            {
                // The 8x8 BasicList holds the shape, and its occupied cells are collected to find
                // the largest row and column it uses.
                temp_IndexList.Clear();

                for (int j = 0; j < 8; j++)
                {
                    for (int k = 0; k < 8; k++)
                    {
                        if (tempArrayBlockData.BasicList[j, k] == 1)
                        {
                            tempBlockIndex.X = j;
                            tempBlockIndex.Y = k;

                            temp_IndexList.Add(tempBlockIndex);
                        }

                    }
                }

                temp_max_x = 0;
                temp_max_y = 0;

                temp_list_cnt = temp_IndexList.Count;

                for (int k = 0; k < temp_list_cnt; k++)
                {
                    if (temp_max_x <= temp_IndexList[k].X)
                    {
                        temp_max_x = temp_IndexList[k].X;
                    }

                    if (temp_max_y <= temp_IndexList[k].Y)
                    {
                        temp_max_y = temp_IndexList[k].Y;
                    }
                }

                // The shape may be shifted by up to the free space left in the grid. For example,
                // on a 5x5 grid a shape that reaches row 2 can move down 0 to 2 rows; the top of
                // Range is exclusive, hence the + 1.
                temp_maxMove_x = temp_BundleType - 1 - temp_max_x;
                temp_maxMove_y = temp_BundleType - 1 - temp_max_y;

                temp_randomMove_x = UnityEngine.Random.Range(0, temp_maxMove_x + 1);
                temp_randomMove_y = UnityEngine.Random.Range(0, temp_maxMove_y + 1);

                temp_shape_blockCount = 0;

                for (int k = 0; k < 8; k++)
                {
                    for (int m = 0; m < 8; m++)
                    {
                        if (tempArrayBlockData.BasicList[k, m] == 1)
                        {
                            // Encodes the shifted cell as row * 8 + column, so row 2, column 3
                            // gives 19.
                            temp_sticker_index = (k + temp_randomMove_x) * 8 + (m + temp_randomMove_y);

                            temp_InitList.Add(temp_sticker_index);

                            temp_shape_blockCount++;
                        }
                    }
                }

                temp_block_max_cnt = 0;

                switch (_gameManagerInstance._CurBundleType)
                {
                    case BUNDLE_TYPE.T3X3:
                        // Random.Range with ints excludes the top, so MAX + 1 keeps the inclusive
                        // maximum; 3x3 targets 2 to 6 cells in total.
                        temp_block_max_cnt = UnityEngine.Random.Range(AdditionBlockCount.T3X3_MIN, AdditionBlockCount.T3X3_MAX + 1);
                        break;
                    case BUNDLE_TYPE.T4X4:
                        temp_block_max_cnt = UnityEngine.Random.Range(AdditionBlockCount.T4X4_MIN, AdditionBlockCount.T4X4_MAX + 1);
                        break;
                    case BUNDLE_TYPE.T5X5:
                        temp_block_max_cnt = UnityEngine.Random.Range(AdditionBlockCount.T5X5_MIN, AdditionBlockCount.T5X5_MAX + 1);
                        break;
                    case BUNDLE_TYPE.T6X6:
                        temp_block_max_cnt = UnityEngine.Random.Range(AdditionBlockCount.T6X6_MIN, AdditionBlockCount.T6X6_MAX + 1);
                        break;
                    case BUNDLE_TYPE.T7X7:
                        temp_block_max_cnt = UnityEngine.Random.Range(AdditionBlockCount.T7X7_MIN, AdditionBlockCount.T7X7_MAX + 1);
                        break;
                }

                // Extra seed cells are added until the pattern holds temp_block_max_cnt cells. A
                // shape that already has that many gets none.
                while (true)
                {
                    if (temp_shape_blockCount >= temp_block_max_cnt)
                    {
                        break;
                    }

                    // (side - 1) * 9 equals (side - 1) * 8 + (side - 1), the index of the
                    // bottom-right cell, for example 36 on a 5x5 grid. Indices in that range whose
                    // column lies beyond the grid, such as 7 on a 5x5 grid, are rejected by the
                    // next check.
                    temp_sticker_index = UnityEngine.Random.Range(0, (temp_BundleType - 1) * 9 + 1);

                    if (temp_sticker_index < 0 || temp_sticker_index > ((temp_BundleType - 1) * 9))
                    {
                        continue;
                    }

                    temp_Array_index_X = temp_sticker_index / 8;
                    temp_Array_index_Y = temp_sticker_index % 8;

                    if (temp_Array_index_X >= temp_BundleType || temp_Array_index_Y >= temp_BundleType)
                    {
                        continue;
                    }

                    if (!temp_InitList.Contains(temp_sticker_index))
                    {
                        temp_InitList.Add(temp_sticker_index);

                        temp_shape_blockCount++;

                        if (temp_shape_blockCount >= temp_block_max_cnt)
                        {
                            break;
                        }

                        temp_blockSticker_cnt = blockStickInfo[temp_BundleType];

                        temp_next_blockIndex = 0;

                        temp_direction_tf.Clear();

                        temp_direction_tf.Add(false);
                        temp_direction_tf.Add(false);
                        temp_direction_tf.Add(false);
                        temp_direction_tf.Add(false);

                        // Growth always starts from the seed, never from cells just added, so it
                        // can add at most the seed's four orthogonal neighbours. The
                        // blockStickInfo budget therefore stops it earlier only on 3x3 and 4x4
                        // grids.
                        while (true)
                        {
                            if (temp_blockSticker_cnt <= 0 || temp_shape_blockCount >= temp_block_max_cnt)
                            {
                                break;
                            }

                            temp_direction_index = UnityEngine.Random.Range(0, 4);

                            // Directions 0 and 1 step one column and directions 2 and 3 step one
                            // row in the 8-wide layout.
                            if (temp_direction_index == 0)
                            {
                                temp_next_blockIndex = temp_sticker_index + 1;
                            }
                            else if (temp_direction_index == 1)
                            {
                                temp_next_blockIndex = temp_sticker_index - 1;
                            }
                            else if (temp_direction_index == 2)
                            {
                                temp_next_blockIndex = temp_sticker_index + 8;
                            }
                            else if (temp_direction_index == 3)
                            {
                                temp_next_blockIndex = temp_sticker_index - 8;
                            }

                            // A direction counts as tried even if it fails; once all four have
                            // been tried the growth stops, so a seed hemmed in on every side
                            // cannot loop forever.
                            temp_direction_tf_check = true;

                            temp_direction_tf_check_cnt = temp_direction_tf.Count;

                            for (int check = 0; check < temp_direction_tf_check_cnt; check++)
                            {
                                if (temp_direction_tf[check] == false)
                                {
                                    temp_direction_tf_check = false;
                                }
                            }
                            ////////////////////////////블럭 생성할 공간이 없는경우//////////
                            if (temp_direction_tf_check)//다음블럭으로 이동
                            {
                                break;
                            }

                            temp_direction_tf[temp_direction_index] = true;

                            // A -1 step from column 0 lands in column 7 of the previous row, and a
                            // +1 step from the last column lands in column side. Both fail the
                            // column check below, because no grid in blockStickInfo is wider than
                            // 7.
                            if (temp_next_blockIndex < 0 || temp_next_blockIndex > ((temp_BundleType - 1) * 9))
                            {
                                continue;
                            }

                            temp_stickeridx_Array_index_X = temp_next_blockIndex / 8;
                            temp_stickeridx_Array_index_Y = temp_next_blockIndex % 8;

                            if (temp_stickeridx_Array_index_X >= temp_BundleType || temp_stickeridx_Array_index_Y >= temp_BundleType)
                            {
                                continue;
                            }

                            // A cell that is already used leaves the budget unchanged, and its
                            // direction stays marked as tried.
                            if (!temp_InitList.Contains(temp_next_blockIndex))
                            {
                                temp_InitList.Add(temp_next_blockIndex);
                                temp_shape_blockCount++;
                                temp_blockSticker_cnt--;
                            }
                            else // 현재 방향이 중복방향일때 다른방향으로 설정
                            {
                                continue;
                            }
                        }
                    }
                }
            }
            //IndexList 해당 철근 블럭만큼

            temp_InitList = temp_InitList.Distinct().ToList();

            // Keys run from 0 to 49, because enemyList is cleared above and filled once per
            // iteration.
            enemyList.Add(i, temp_InitList);
        }
    }

    /// <summary>
    /// Stopping by name works because the coroutine was started with the same string.
    /// </summary>
    public void StopSpawn()
    {
        StopCoroutine("CreateEnemyCube");
    }

    private IEnumerator CreateEnemyCube()
    {
        int temp_enemyIndex = 0;
        while (true)
        {
            // The int overload of Range excludes its top, so any key from 0 to 49 can be drawn.
            temp_enemyIndex = UnityEngine.Random.Range(0, enemyList.Keys.Count);

            if (_gameManagerInstance.theTailEnemy != null)
            {
                Transform temp_trans = _gameManagerInstance.theTailEnemy.transform;

                while (true)
                {
                    // Spawning waits frame by frame until the last spawned plane has moved to or
                    // below the spawn distance on z, or has been cleared.
                    if (temp_trans.position.z <= _gameManagerInstance._EnemySpwanDistance || _gameManagerInstance.theTailEnemy == null) break;

                    yield return null;
                }
            }
            
            // An empty pattern is skipped, and another key is drawn in the same frame without
            // yielding.
            if (enemyList[temp_enemyIndex].Count == 0)
            {
                continue;
            }

            GameObject temp_guidePlane = MonoSingleton<ObjectPool>.instance.PopFromPool("GuidePlane_UI");

            temp_guidePlane.GetComponent<GuidePlane>().SetCreateGuidePlane(enemyList, temp_enemyIndex);
            temp_guidePlane.GetComponent<GuidePlane>()._IsDestroyReady = false;

            _gameManagerInstance.enemyQueue.Enqueue(temp_guidePlane);

            _gameManagerInstance.theTailEnemy = temp_guidePlane;

            // A count of 1 means the queue was empty before this plane. The plane becomes head and
            // lock-on target, dash is turned on, and its guide plane is reset.
            if (_gameManagerInstance.enemyQueue.Count == 1)
            {
                _gameManagerInstance._isDash = true;
                _gameManagerInstance.theHeadEnemey = _gameManagerInstance.enemyQueue.Peek();
                _gameManagerInstance.theLockOnEnemy = temp_guidePlane;

                _gameManagerInstance.theLockOnEnemy.GetComponent<GuidePlane>().ResetGuidePlane();
            }

            temp_guidePlane.SetActive(true);

            // Yielding here limits spawning to at most one guide plane per frame.
            yield return null;
        }
    }
}
