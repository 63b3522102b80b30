using UnityEngine;

namespace BelvaTo
{
	/// <summary>
	/// Base of the app-wide components: the instance registers itself when it wakes.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		protected static T mInstance;

		public static T Instance
		{
			get { return mInstance; }
			set { mInstance = value; }
		}

		protected virtual void Awake()
		{
			mInstance = this as T;
		}
	}
}
