/*
 * Runs one pooled explosion fragment. OnActive places and colours it, sets its mass, picks a
 * random spin and switches it on. From then on, Update shrinks it every frame until its scale
 * reaches zero. At that point it hides itself, resets its transform and returns to the object pool
 * under its GameObject name. The shared InGameManager supplies the cube size and the shrink speed.
 */
using UnityEngine;

public class FragmentCube : MonoBehaviour {
	
	public Transform _Trans;
	
	public MeshRenderer _meshRenderer;
	
	public Rigidbody _rigidBody;
	
	public Renderer _renderer;
	
	/// <summary>
	/// Spin rate in degrees per second on each axis, picked anew in OnActive.
	/// </summary>
	private Vector3 temp_dir = new Vector3();
	
	private bool _IsActive;
	
	private Vector3 ori_size = new Vector3(1,1,1);
	
	private Vector3 temp_size = Vector3.zero;

	private float temp_offset, temp_vanishspd, temp_dTime, temp_val;

	protected InGameManager _gameManagerInstance;

	void Update()
	{
		if(!_IsActive)
			return;


		// Each frame's shrink is deltaTime times the vanish speed; at speed 2 the fragment goes
		// from scale 1 to 0 in half a second.
		temp_dTime = Time.deltaTime * temp_vanishspd;
		temp_val = temp_size.x - temp_dTime;
		temp_size.Set(temp_val, temp_val, temp_val);
		_Trans.localScale = temp_size;
		_Trans.Rotate(temp_dir * Time.deltaTime);

		if(_Trans.localScale.z <= 0.0f)
		{
			// Update does nothing once _IsActive is false, and the transform is put back to
			// defaults before pooling so the next OnActive starts from a known state.
			_IsActive = false;

			gameObject.SetActive(false);

			_Trans.position = Vector3.zero;
			_Trans.rotation = Quaternion.identity;
			_Trans.localScale = Vector3.one;
			MonoSingleton<ObjectPool>.instance.PushToPool(gameObject.name, gameObject);
		}
	}

	public void SetColor(Color color)
	{
		_meshRenderer.material.color = color;
	}

	public void OnActive(Vector3 pos, int x, int y, int z, Vector3 cubesPivot, Color col)
	{
		if(_gameManagerInstance == null)
			_gameManagerInstance = MonoSingleton<InGameManager>.instance;
		
		//set the cube to its relative position in the wall, inside a square
		_Trans.position = pos + new Vector3(_gameManagerInstance._ExplosionCubeSize * x, _gameManagerInstance._ExplosionCubeSize * y, _gameManagerInstance._ExplosionCubeSize * z) - cubesPivot;
		_Trans.localScale = new Vector3(_gameManagerInstance._ExplosionCubeSize,_gameManagerInstance._ExplosionCubeSize,_gameManagerInstance._ExplosionCubeSize);
		_rigidBody.mass = _gameManagerInstance._ExplosionCubeSize;
		_rigidBody.velocity = Vector3.zero;
		_renderer.material.color = col;

		// Integer Random.Range excludes the upper bound, so each axis spins at 1 to 89 degrees per
		// second.
		temp_dir = new Vector3(Random.Range(1, 90), Random.Range(1, 90), Random.Range(1, 90));
		// The start scale ends as ori_size, one unit, replacing the cube-size scale set above, and
		// shrinking always starts from this value.
		temp_size = ori_size;
		_Trans.localScale = temp_size;

		temp_vanishspd = _gameManagerInstance._ExplotionVanishSpeed;
		temp_dTime = 0;
		temp_val = 0;

		_IsActive = true;
		gameObject.SetActive(true);
	}
}
