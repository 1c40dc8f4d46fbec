using UnityEngine;

/// <summary>
/// Scene-placed manager reachable through a static instance. The newest Awake registers itself (a
/// reloaded scene replaces the destroyed one) and then runs Init.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	protected static T m_instance;

	public static T instance
	{
		get { return m_instance; }
	}

	protected virtual void Awake()
	{
		m_instance = this as T;
		Init();
	}

	/// <summary>
	/// Runs once when the instance is created, right after it is registered.
	/// </summary>
	protected virtual void Init()
	{
	}

	/// <summary>
	/// Subclasses that declare their own OnDestroy hide this one, and the instance then stays set.
	/// </summary>
	protected void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}
}
