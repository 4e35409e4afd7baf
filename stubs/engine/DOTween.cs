// Stand-in for DOTween (DG.Tweening), which no registry serves: only the calls the game makes.
// A tween moves localPosition to its target over its duration as the engine's frames run.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum LogBehaviour { Verbose }

	public static class DOTween
	{
		static readonly List<Func<float, bool>> tweens = new List<Func<float, bool>>();

		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

		internal static void Add(Func<float, bool> stepUntilDone) => tweens.Add(stepUntilDone);

		internal static void Step(float deltaTime) => tweens.RemoveAll(step => step(deltaTime));
	}

	public static class ShortcutExtensions
	{
		public static void DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = target.localPosition;
			float elapsed = 0;
			DOTween.Add(deltaTime =>
			{
				elapsed += deltaTime;
				float t = Math.Min(1, elapsed / duration);
				target.localPosition = Vector3.Lerp(from, endValue, t);
				return t >= 1;
			});
		}
	}
}
