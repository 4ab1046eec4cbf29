// Stand-in for the game engine's MonoBehaviour (see DESIGN.md): script base with coroutines, invokes and messages.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Script base that hands coroutines and delayed calls to Engine; a coroutine started by name
	/// is looked up as messages are.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Engine.LogError("Coroutine '" + methodName + "' couldn't be started! (" + GetType().Name + ")");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)m.Invoke(this, args);
			}
			catch (TargetInvocationException e)
			{
				Engine.LogException(e.InnerException);
				return null;
			}
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, methodName);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time);
		}
	}
}
