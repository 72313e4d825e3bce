using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Менеджер игровых событий сцены: подписка по типу события и очередь,
/// которая разносится подписчикам в Update.
/// </summary>
public class GameEventManager : MonoBehaviour
{
	public delegate void EventDelegate<T>(T e) where T : GameEvent;
	private delegate void EventDelegate(GameEvent e);

	private static GameEventManager s_Instance;

	/// <summary>
	/// The scene's manager, or null when the scene has none.
	/// </summary>
	public static GameEventManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType<GameEventManager>();
			}
			return s_Instance;
		}
	}

	private readonly Dictionary<Type, EventDelegate> delegates = new Dictionary<Type, EventDelegate>();
	private readonly Dictionary<Delegate, EventDelegate> delegateLookup = new Dictionary<Delegate, EventDelegate>();
	private readonly Queue<GameEvent> eventQueue = new Queue<GameEvent>();

	void Awake()
	{
		s_Instance = this;
	}

	void OnDestroy()
	{
		if (s_Instance == this)
		{
			s_Instance = null;
		}
	}

	public void AddListener<T>(EventDelegate<T> del) where T : GameEvent
	{
		if (delegateLookup.ContainsKey(del))
		{
			return;
		}
		EventDelegate internalDelegate = (e) => del((T)e);
		delegateLookup[del] = internalDelegate;

		EventDelegate current;
		if (delegates.TryGetValue(typeof(T), out current))
		{
			delegates[typeof(T)] = current + internalDelegate;
		}
		else
		{
			delegates[typeof(T)] = internalDelegate;
		}
	}

	public void RemoveListener<T>(EventDelegate<T> del) where T : GameEvent
	{
		EventDelegate internalDelegate;
		if (!delegateLookup.TryGetValue(del, out internalDelegate))
		{
			return;
		}
		delegateLookup.Remove(del);

		EventDelegate current;
		if (delegates.TryGetValue(typeof(T), out current))
		{
			current -= internalDelegate;
			if (current == null)
			{
				delegates.Remove(typeof(T));
			}
			else
			{
				delegates[typeof(T)] = current;
			}
		}
	}

	/// <summary>
	/// Queues the event; it reaches the listeners of its type on the next Update.
	/// </summary>
	public void QueueEvent(GameEvent evt)
	{
		eventQueue.Enqueue(evt);
	}

	void Update()
	{
		// Events queued by listeners during this pass wait for the next frame.
		int count = eventQueue.Count;
		while (count-- > 0)
		{
			TriggerEvent(eventQueue.Dequeue());
		}
	}

	private void TriggerEvent(GameEvent evt)
	{
		EventDelegate del;
		if (delegates.TryGetValue(evt.GetType(), out del))
		{
			del.Invoke(evt);
		}
	}
}
