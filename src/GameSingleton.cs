/*
 * Provides one lazily created MonoBehaviour per type T: the first Singleton access makes a hidden
 * GameObject that survives scene loads, while an instance placed in a scene takes over in Awake;
 * quitting destroys it and clears the slot.
 */
using UnityEngine;

public abstract class GameSingleton<T> : MonoBehaviour where T : GameSingleton<T> {
	private static T m_instance = default(T);
	private static readonly object m_locker = new object();

	protected GameSingleton() { }

	public static T Singleton {
		get
		{
			if (m_instance == null) {
				// Re-checked inside the lock so two threads cannot both create an object.
				lock (m_locker) {
					if (m_instance == null) {
						GameObject singleton_obj = new GameObject (typeof(T).FullName);
						singleton_obj.hideFlags = HideFlags.HideAndDontSave;

						DontDestroyOnLoad (singleton_obj);

						m_instance = singleton_obj.AddComponent (typeof(T)) as T;
					}
				}
			}

			return m_instance;
		}
	}

	protected void Awake()
	{
		if (m_instance != this) {
			Destroy (m_instance);
			m_instance = default(T);
		}

		m_instance = this as T;
	}

	public virtual void Initialize() { }

	void OnApplicationQuit()
	{
		if (m_instance != null) {
			Destroy (m_instance);
			Destroy (this.gameObject);
		}

		m_instance = default(T);
	}
}
