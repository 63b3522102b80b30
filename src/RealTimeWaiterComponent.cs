using UnityEngine;

/// <summary>
/// Broadcasts a message on its object after waitTime seconds of real time, then removes itself.
/// </summary>
public class RealTimeWaiterComponent : MonoBehaviour
{
	public float waitTime;
	public string broadcastMessage;

	private float waited;

	void Update()
	{
		waited += RealTime.deltaTime;
		if (waited >= waitTime)
		{
			Destroy(this);
			BroadcastMessage(broadcastMessage, SendMessageOptions.DontRequireReceiver);
		}
	}
}
