using UnityEngine;

namespace ZenveRix
{
	/// <summary>
	/// Singleton made on first use from the Resources prefab named after the class: the prefab is
	/// instantiated and OnInit runs on its T.
	/// </summary>
	public class ResourcesInstance<T> : MonoBehaviour where T : ResourcesInstance<T>
	{
		static T m_instance;

		public static T instance
		{
			get
			{
				if (m_instance == null)
				{
					GameObject prb = Resources.Load(typeof(T).Name) as GameObject;
					if (prb == null)
					{
						Debug.LogWarning("Prefab not found in Resources: " + typeof(T).Name);
						m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
					}
					else
					{
						m_instance = Instantiate(prb).GetComponent<T>();
					}
					m_instance.OnInit();
				}
				return m_instance;
			}
		}

		protected virtual void OnInit()
		{
		}
	}
}
