/*
 * Gives each subclass one shared instance: the getter searches the scene, otherwise creates a new
 * GameObject carrying T, while Awake claims the slot if it is empty, and disabling or quitting
 * clears it.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{

	private static T m_Instance;

	public static T instance{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(T)) as T;

				if (m_Instance == null)
				{
					m_Instance = new GameObject("Temp Instance of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
				}
				
				// Init runs only on this lazy path, not when Awake filled the slot.
				m_Instance.Init();

			}
			
			return m_Instance;
		}
		
		
	}

	protected virtual void Awake()
	{
		if(m_Instance == null){
			m_Instance = this as T;
		}
	}
	
	public virtual void Init(){}

	void OnApplicationQuit()
	{
		m_Instance = null;
	}
	
	public virtual void OnDisable()
	{
		m_Instance = null;
	}

	protected virtual void OnDestroy ()
	{

	}
}
