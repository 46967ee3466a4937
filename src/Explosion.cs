/*
 * Breaks an enemy cube into a single layer of pooled FragmentCube pieces, _ExplosionCubesInRow
 * squared, tinted with the cube's CurColor. It then reports the cube's position to
 * InGameManager.EnemyBlockExplosion.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    private float cubesPivotDistance;

    private Vector3 cubesPivot;

    protected InGameManager _gameManagerInstance;

    private Transform _Trans;

    void Start()
    {
        _gameManagerInstance = MonoSingleton<InGameManager>.instance;

        // The pivot is half the fragments' total span on each axis; for example, size 0.5 with 4
        // per row gives 1.
        cubesPivotDistance = _gameManagerInstance._ExplosionCubeSize * _gameManagerInstance._ExplosionCubesInRow / 2f;
        cubesPivot = new Vector3(cubesPivotDistance, cubesPivotDistance, cubesPivotDistance);
    }

    Color temp_color = new Color();

    public void explode()
    {
        temp_color = this.gameObject.GetComponent<EnemyCube>().CurColor;

        gameObject.SetActive(false);
        _Trans = transform;

        // Start must have run first, because the grid size comes from the manager it caches. z
        // stays 0 for every piece.
        for (int x = 0; x < _gameManagerInstance._ExplosionCubesInRow; x++)
        {
            for (int y = 0; y < _gameManagerInstance._ExplosionCubesInRow; y++)
            {
                createPiece(x, y, 0);
            }
        }

        MonoSingleton<InGameManager>.instance.EnemyBlockExplosion(_Trans.position);
    }

    void createPiece(int x, int y, int z)
    {
        GameObject piece = MonoSingleton<ObjectPool>.instance.PopFromPool("FragmentCube");
        
        piece.GetComponent<FragmentCube>().OnActive(_Trans.position, x, y, z, cubesPivot, temp_color);
    }
}
