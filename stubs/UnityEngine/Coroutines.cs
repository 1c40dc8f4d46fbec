// Stand-in for the engine's coroutine types: Coroutine, yield instructions and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	/// <summary>Resumes after the given seconds of scaled game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Resumes at the end of the current frame.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>Progress of a scene load; a coroutine yielding it resumes once isDone.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		internal int frames;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	/// <summary>A running routine: a stack of nested enumerators and what it waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, endOfFrame;
		internal int steppedFrame;
		Coroutine waiter;
		double resumeAt;
		object waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}

		internal void Stop() { done = true; }

		/// <summary>True when a normal (not end-of-frame) step is due.</summary>
		internal bool Due => !done && !endOfFrame && steppedFrame != Time.frameCount && Time.timeD >= resumeAt - 1e-6
			&& (waitFor == null || (waitFor is Coroutine c ? c.done : ((AsyncOperation)waitFor).isDone));

		/// <summary>Runs the routine up to its next yield.</summary>
		internal void Step()
		{
			steppedFrame = Time.frameCount;
			endOfFrame = false;
			waitFor = null;
			resumeAt = 0;
			while (!done)
			{
				IEnumerator e = stack.Peek();
				bool moved;
				try { moved = e.MoveNext(); }
				catch (Exception ex)
				{
					Debug.LogException(ex);
					done = true;
					return;
				}
				if (done) return;
				if (!moved)
				{
					stack.Pop();
					if (stack.Count > 0) continue;
					done = true;
					if (waiter != null && !waiter.done) waiter.Step();
					return;
				}
				switch (e.Current)
				{
					case IEnumerator nested: stack.Push(nested); continue;
					case WaitForSeconds w: resumeAt = Time.timeD + w.seconds; return;
					case WaitForEndOfFrame _: endOfFrame = true; return;
					case Coroutine c when !c.done:
						c.waiter = this;
						waitFor = c;
						return;
					case AsyncOperation op: waitFor = op; return;
					default: return;
				}
			}
		}
	}
}
