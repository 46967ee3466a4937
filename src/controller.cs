/*
 * Moves a drag target under the finger and hands the release to the launcher. Update passes every
 * touch to TouchLogic, which places target at the touch's world point. On a touch start it shows
 * the collider and sprite only when InGameManager allows clicking and no next phase is possible.
 * On release it recentres target, runs ControllManager.OnLauncherLogic during play, then hides and
 * resets like ResetController.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Drag Object")]
public class controller : MonoSingleton<controller>
{
	public Transform target;
	
	private BoxCollider _BoxCollider;
	private UISprite _UISprite;
	private Transform _Trans;
	private Camera _currentCamera;
	
	public bool _IsPressed = false;
	private Vector3 _pos = Vector3.zero;
	private int i = 0;
	
	public int _MultiScore = 2;
	
	private void Start()
	{
		_BoxCollider = GetComponent<BoxCollider>();
		_UISprite = GetComponent<UISprite>();
		_Trans = GetComponent<Transform>();
		_currentCamera = UICamera.currentCamera;
	}
	
	private void OnEnable()
	{
		target.localPosition = Vector3.zero;
		
		/* 효과 초기화 */
		ResetController();
	}
	
	private void Update()
	{
		// Outside x in [-0.4, 0.4] or y in [-0.9, -0.2] world units, this marks the next touch as
		// first and resets the multiplier; for example, x = 0.5 triggers it.
		if(_Trans.position.x < -0.4f || _Trans.position.x > 0.4f || _Trans.position.y > -0.2f || _Trans.position.y < -0.9f)
		{
			MonoSingleton<InGameManager>.instance._IsfirstTouch = true;
			_MultiScore = 2;
		}
		
		Touch[] touches = Input.touches;
		// Touches are handled in array order, so with two fingers the last one handled sets
		// target.
		for(int index = 0; index < Input.touchCount; index++)
		{
			TouchLogic(touches[index]);
		}
	}
	
	void TouchLogic(Touch touch)
	{
		switch(touch.phase)
		{
		case TouchPhase.Began:
			if(!MonoSingleton<InGameManager>.instance._IsNextPhasePossible)
			{
				if(MonoSingleton<InGameManager>.instance._IsClickable)
				{
					_BoxCollider.enabled = true;
					_UISprite.enabled = true;
					_IsPressed = true;
				}
			}
			
			_pos = touch.position;
			
			_pos = _currentCamera.ScreenToWorldPoint(_pos);
			// Zeroing z after conversion keeps target on the z = 0 plane whatever the camera
			// depth.
			_pos.z = 0f;
			target.position = _pos;
			break;
		case TouchPhase.Stationary:

			break;
		case TouchPhase.Ended:
			_pos = Vector3.zero;
			target.position = _pos;
			
			if(MonoSingleton<InGameManager>.instance._isGaming)
			{
				MonoSingleton<ControllManager>.instance.OnLauncherLogic();
			}
			
			_BoxCollider.enabled = false;
			_UISprite.enabled = false;
			_IsPressed = false;
			_MultiScore = 2;
			
			MonoSingleton<InGameManager>.instance._IsfirstTouch = true;
			MonoSingleton<ControllManager>.instance.InitControllRect();
			break;
		case TouchPhase.Moved:
			_pos = touch.position;
			
			_pos = _currentCamera.ScreenToWorldPoint(_pos);
			_pos.z = 0f;
			target.position = _pos;
			break;
		case TouchPhase.Canceled:
			ResetController();
			break;
		}
	}
	
	public void ResetController()
	{
		// These null checks cover OnEnable running before Start has cached the components.
		if(_BoxCollider != null)
		{
			_BoxCollider.enabled = false;
		}
		
		if(_UISprite != null)
		{
			_UISprite.enabled = false;
		}
		
		_IsPressed = false;
		_MultiScore = 2;
		
		MonoSingleton<InGameManager>.instance._IsfirstTouch = true;
		MonoSingleton<ControllManager>.instance.InitControllRect();
	}
}
