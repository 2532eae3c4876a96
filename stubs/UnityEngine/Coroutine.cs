// Stand-in for the game engine (not on these machines): coroutines and what they can wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// A yielded IEnumerator runs nested at once; the routine waits for null (a frame), game time,
	/// the end of the frame, or another coroutine.
	public sealed class Coroutine : YieldInstruction
	{
		static readonly List<Coroutine> m_running = new List<Coroutine>();

		readonly MonoBehaviour m_owner;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		object m_wait;
		int m_waitFrame;
		double m_resumeTime;
		bool m_done;

		Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_stack.Push(routine);
		}

		internal static Coroutine start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine(owner, routine);
			m_running.Add(c);
			c.step();
			return c;
		}

		internal void stop() { m_done = true; }

		internal static void stop_all(MonoBehaviour owner)
		{
			foreach(var c in m_running) {
				if(c.m_owner == (object)owner) c.m_done = true;
			}
		}

		internal static void stop_under(GameObject go)
		{
			foreach(var c in m_running) {
				for(var t = c.m_owner.transform; t != null; t = t.parent) {
					if(t.gameObject == (object)go) { c.m_done = true; break; }
				}
			}
		}

		internal static void clear() { m_running.Clear(); }

		/// Steps every routine that is due: the frame's ones, or those waiting for its end.
		internal static void run_due(bool endOfFrame)
		{
			foreach(var c in m_running.ToArray()) {
				if(!c.m_done && c.is_due(endOfFrame)) c.step();
			}
			m_running.RemoveAll(c => c.m_done);
		}

		bool is_due(bool endOfFrame)
		{
			if(m_wait is WaitForEndOfFrame) return endOfFrame;
			if(endOfFrame || Time.frameCount <= m_waitFrame) return false;
			if(m_wait is WaitForSeconds) return Time.time_precise >= m_resumeTime - 1e-6;
			var other = m_wait as Coroutine;
			if(other != null) return other.m_done;
			return true;
		}

		void step()
		{
			while(!m_done) {
				var top = m_stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				}
				catch(Exception e) {
					Debug.LogException(e);
					m_done = true;
					return;
				}
				if(!moved) {
					m_stack.Pop();
					if(m_stack.Count == 0) m_done = true;
					continue;
				}
				var yielded = top.Current;
				var nested = yielded as IEnumerator;
				if(nested != null) {
					m_stack.Push(nested);
					continue;
				}
				m_wait = yielded;
				m_waitFrame = Time.frameCount;
				var seconds = yielded as WaitForSeconds;
				if(seconds != null) m_resumeTime = Time.time_precise + seconds.m_seconds;
				return;
			}
		}
	}
}
