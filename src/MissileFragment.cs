/*
 * Drives a pooled missile fragment the same way as the explosion cube. OnActive positions it on a
 * grid offset from pos, colours it and starts a random spin. Update then shrinks it until its
 * scale hits zero, hides it, resets its transform and pushes it back to the pool under its
 * GameObject name. It starts at half a unit and shrinks at InGameManager's _FExplotionVanishSpeed.
 */
using UnityEngine;

public class MissileFragment : MonoBehaviour {

	public Transform _Trans;

	public Rigidbody _rigidBody;
	
	public Renderer _renderer;
	
	private Vector3 temp_dir = new Vector3();
	
	private bool _IsActive;
	
	private Vector3 ori_size = new Vector3(0.5f,0.5f,0.5f);
	
	private Vector3 temp_size = Vector3.zero;
	
	private float temp_dTime, temp_vanishspd, temp_val;

	protected InGameManager _gameManagerInstance;

	void Update()
	{
		if(!_IsActive)
			return;
			
		
		// At vanish speed 2 the half-unit start scale reaches zero after 0.25 seconds.
		temp_dTime = Time.deltaTime * temp_vanishspd;
		temp_val = temp_size.x - temp_dTime;
		temp_size.Set(temp_val, temp_val, temp_val);
		_Trans.localScale = temp_size;
		_Trans.Rotate(temp_dir * Time.deltaTime);
		
		if(_Trans.localScale.z <= 0.0f)
		{
			_IsActive = false;
			
			gameObject.SetActive(false);
			
			_Trans.position = Vector3.zero;
			_Trans.rotation = Quaternion.identity;
			_Trans.localScale = Vector3.one;
			MonoSingleton<ObjectPool>.instance.PushToPool(gameObject.name, gameObject);
		}
	}
	

	public void OnActive(Vector3 pos, int x, int y, int z, Vector3 cubesPivot, Color col)
	{
		if(_gameManagerInstance == null)
			_gameManagerInstance = MonoSingleton<InGameManager>.instance;
		
		// Grid example: cube size 0.2 with x, y, z of 1, 2, 0 gives pos + (0.2, 0.4, 0) minus
		// cubesPivot.
		_Trans.position = pos + new Vector3(_gameManagerInstance._ExplosionCubeSize * x, _gameManagerInstance._ExplosionCubeSize * y, _gameManagerInstance._ExplosionCubeSize * z) - cubesPivot;
		_Trans.localScale = new Vector3(_gameManagerInstance._ExplosionCubeSize,_gameManagerInstance._ExplosionCubeSize,_gameManagerInstance._ExplosionCubeSize);
		_rigidBody.mass = _gameManagerInstance._ExplosionCubeSize;
		_rigidBody.velocity = Vector3.zero;
		_renderer.material.color = col;
		
		temp_dir = new Vector3(Random.Range(1, 90), Random.Range(1, 90), Random.Range(1, 90));
		temp_size = ori_size;
		_Trans.localScale = temp_size;
		
		temp_dTime = 0.0f;
		temp_vanishspd = _gameManagerInstance._FExplotionVanishSpeed;
		temp_val = 0;
		
		_IsActive = true;
		gameObject.SetActive(true);
	}

}
