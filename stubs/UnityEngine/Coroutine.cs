// Stand-in for the game engine's Coroutine (see DESIGN.md): a running IEnumerator owned by a MonoBehaviour.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal bool blocked;
		internal int resumeFrame;
		internal double resumeTime;
		internal object poll;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			stack.Push(routine);
		}
	}
}
