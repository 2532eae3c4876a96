// Stand-in for the game engine (not on these machines): UnityEvent with runtime listeners and the
// persistent calls that the inspector would wire (copied by Instantiate, their targets mapped).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class PersistentCall
	{
		[SerializeField] public Object m_Target;
		[SerializeField] public string m_MethodName;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		/// What the inspector wires: a public method of the target, called on Invoke.
		public void add_persistent_listener(Object target, string methodName)
		{
			m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = methodName });
		}

		protected void invoke_persistent(object[] args)
		{
			foreach(var call in m_PersistentCalls.ToArray()) {
				if(call.m_Target == null) continue;
				foreach(var m in call.m_Target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)) {
					int n = m.GetParameters().Length;
					// Picks the first public method of that name with no more parameters than
					// arguments, and gives a zero-parameter one no arguments; Unity fixes the
					// method and its arguments when the call is wired.
					if(m.Name == call.m_MethodName && n <= args.Length) {
						invoke(m, call.m_Target, n == 0 ? new object[0] : args);
						break;
					}
				}
			}
		}

		static void invoke(MethodInfo m, object target, object[] args)
		{
			try { m.Invoke(target, args); }
			catch(TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> m_calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { m_calls.Add(call); }

		public void Invoke()
		{
			invoke_persistent(new object[0]);
			foreach(var call in m_calls.ToArray()) {
				try { call(); }
				catch(Exception e) { Debug.LogException(e); }
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { m_calls.Add(call); }

		public void Invoke(T0 arg0)
		{
			invoke_persistent(new object[] { arg0 });
			foreach(var call in m_calls.ToArray()) {
				try { call(arg0); }
				catch(Exception e) { Debug.LogException(e); }
			}
		}
	}
}
