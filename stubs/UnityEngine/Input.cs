// Stand-in for UnityEngine's Input, Touch, TouchPhase, KeyCode and Gyroscope (no Unity here): touches and keys
// queued by the host (Host.Touch / Host.Key) are seen during one frame each.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	/// <summary>Unity's key numbers (a subset).</summary>
	public enum KeyCode
	{
		Return = 13,
		Escape = 27,
		Space = 32,
	}

	public struct Touch
	{
		internal int m_fingerId;
		internal TouchPhase m_phase;
		internal Vector2 m_position;
		internal Vector2 m_deltaPosition;

		public int fingerId { get { return m_fingerId; } }
		public TouchPhase phase { get { return m_phase; } }
		/// <summary>Screen pixels, origin bottom-left.</summary>
		public Vector2 position { get { return m_position; } }
		public Vector2 deltaPosition { get { return m_deltaPosition; } }
	}

	/// <summary>Device motion: nothing moves here, every value is zero (attitude is the identity).</summary>
	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get { return Quaternion.identity; } }
		public Vector3 gravity { get { return Vector3.zero; } }
		public Vector3 rotationRate { get { return Vector3.zero; } }
		public Vector3 userAcceleration { get { return Vector3.zero; } }
	}

	public static class Input
	{
		// Each queued batch is one frame's worth; an event for a finger or key already in a batch goes to the next one,
		// so Began then Ended queued together are seen in two frames.
		private static readonly List<List<Touch>> s_touchQueue = new List<List<Touch>>();
		private static readonly List<List<KeyValuePair<KeyCode, bool>>> s_keyQueue = new List<List<KeyValuePair<KeyCode, bool>>>();
		private static readonly Dictionary<int, Vector2> s_lastPosition = new Dictionary<int, Vector2>();
		private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
		private static readonly Gyroscope s_gyro = new Gyroscope();
		private static Touch[] s_touches = new Touch[0];

		public static int touchCount { get { return s_touches.Length; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }

		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static Gyroscope gyro { get { return s_gyro; } }

		internal static void QueueTouch(int fingerId, TouchPhase phase, float x, float y)
		{
			Touch t = new Touch();
			t.m_fingerId = fingerId;
			t.m_phase = phase;
			t.m_position = new Vector2(x, y);
			foreach (List<Touch> batch in s_touchQueue)
			{
				if (!batch.Exists(e => e.m_fingerId == fingerId))
				{
					batch.Add(t);
					return;
				}
			}
			s_touchQueue.Add(new List<Touch> { t });
		}

		internal static void QueueKey(KeyCode key, bool down)
		{
			KeyValuePair<KeyCode, bool> k = new KeyValuePair<KeyCode, bool>(key, down);
			foreach (List<KeyValuePair<KeyCode, bool>> batch in s_keyQueue)
			{
				if (!batch.Exists(e => e.Key == key))
				{
					batch.Add(k);
					return;
				}
			}
			s_keyQueue.Add(new List<KeyValuePair<KeyCode, bool>> { k });
		}

		/// <summary>Makes the next queued batch of touches and keys visible.</summary>
		internal static void BeginFrame()
		{
			if (s_touchQueue.Count > 0)
			{
				List<Touch> batch = s_touchQueue[0];
				s_touchQueue.RemoveAt(0);
				for (int i = 0; i < batch.Count; i++)
				{
					Touch t = batch[i];
					Vector2 last;
					if (t.m_phase != TouchPhase.Began && s_lastPosition.TryGetValue(t.m_fingerId, out last)) t.m_deltaPosition = t.m_position - last;
					if (t.m_phase == TouchPhase.Ended || t.m_phase == TouchPhase.Canceled) s_lastPosition.Remove(t.m_fingerId);
					else s_lastPosition[t.m_fingerId] = t.m_position;
					batch[i] = t;
				}
				s_touches = batch.ToArray();
			}
			if (s_keyQueue.Count > 0)
			{
				List<KeyValuePair<KeyCode, bool>> batch = s_keyQueue[0];
				s_keyQueue.RemoveAt(0);
				foreach (KeyValuePair<KeyCode, bool> k in batch)
				{
					if (k.Value) s_down.Add(k.Key);
					else s_up.Add(k.Key);
				}
			}
		}

		/// <summary>Clears what this frame saw.</summary>
		internal static void EndFrame()
		{
			s_touches = new Touch[0];
			s_down.Clear();
			s_up.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			s_touchQueue.Clear();
			s_keyQueue.Clear();
			s_lastPosition.Clear();
		}
	}
}
