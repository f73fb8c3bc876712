/*
 * Data for one restaurant client: a copy of its mood queue, patience values that start at zero,
 * its current order, an idle time from the caller, and a bar waiting time that starts at 1.0.
 */
using System.Collections.Generic;

public class ClientModel : BaseModel
{
	private float m_maxPatience;
	private float m_currentPatience;

	private Queue<ClientMood> m_moodsData;
	private OrderData m_OrderData;

	private float m_iddleTime;
	private float m_waitingAtBarTime;

	public ClientModel(int id, string model3D, Queue<ClientMood> clientStates, float iddleTime) : base(id, model3D)
	{
		// The queue is copied, so dequeuing moods here leaves the caller's queue untouched.
		m_moodsData = new Queue<ClientMood>(clientStates);
		m_maxPatience = CurrentPatience = 0.0f;
		m_iddleTime = iddleTime;
		m_waitingAtBarTime = 1.0f;
	}

	public float MaxPatience { get => m_maxPatience; set => m_maxPatience = value; }
	public float CurrentPatience { get => m_currentPatience; set => m_currentPatience = value; }
	public Queue<ClientMood> MoodsData { get => m_moodsData; private set { } }
	public OrderData OrderData { get => m_OrderData; set => m_OrderData = value; }
	public float IddleTime { get => m_iddleTime; set => m_iddleTime = value; }
	public float WaitingAtBarTime { get => m_waitingAtBarTime; set => m_waitingAtBarTime = value; }
}
