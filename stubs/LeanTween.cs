// Replacement for the LeanTween tween library (not the library itself): an LTRect's position, size
// or alpha tweened over the engine's frames, eased, with onComplete called with its parameter. Once an
// alpha tween has set an LTRect's alpha, reading its rect puts that alpha into GUI.color.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTRect
{
	internal Rect current;
	internal bool alphaTweened;
	public float alpha = 1;
	public LTRect(float x, float y, float width, float height) { current = new Rect(x, y, width, height); }

	public Rect rect
	{
		get
		{
			if (alphaTweened) { Color color = GUI.color; color.a = alpha; GUI.color = color; }
			return current;
		}
	}
}

public enum LeanTweenType { easeOutQuad, easeOutBack }

public static class LeanTween
{
	private class Tween
	{
		public Action<float[]> apply;
		public float[] from, to;
		public float time, elapsed;
		public LeanTweenType ease;
		public Delegate onComplete;
		public object onCompleteParam;
	}

	private static readonly List<Tween> tweens = new List<Tween>();

	public static void move(LTRect target, Vector2 to, float time, params object[] options)
	{
		Add(v => { target.current.x = v[0]; target.current.y = v[1]; }, new[] { target.current.x, target.current.y }, new[] { to.x, to.y }, time, options);
	}

	public static void scale(LTRect target, Vector2 to, float time, params object[] options)
	{
		Add(v => { target.current.width = v[0]; target.current.height = v[1]; }, new[] { target.current.width, target.current.height }, new[] { to.x, to.y }, time, options);
	}

	public static void alpha(LTRect target, float to, float time, params object[] options)
	{
		Add(v => { target.alpha = v[0]; target.alphaTweened = true; }, new[] { target.alpha }, new[] { to }, time, options);
	}

	/// <summary>Options come in name/value pairs: "ease", "onComplete", "onCompleteParam".</summary>
	private static void Add(Action<float[]> apply, float[] from, float[] to, float time, object[] options)
	{
		Tween tween = new Tween { apply = apply, from = from, to = to, time = time };
		for (int i = 0; i + 1 < options.Length; i += 2)
		{
			if ((string)options[i] == "ease") tween.ease = (LeanTweenType)options[i + 1];
			else if ((string)options[i] == "onComplete") tween.onComplete = (Delegate)options[i + 1];
			else if ((string)options[i] == "onCompleteParam") tween.onCompleteParam = options[i + 1];
		}
		tweens.Add(tween);
	}

	private static float Ease(LeanTweenType ease, float t)
	{
		if (ease == LeanTweenType.easeOutQuad) return 1 - (1 - t) * (1 - t);
		const float overshoot = 1.70158f;
		t -= 1;
		return t * t * ((overshoot + 1) * t + overshoot) + 1;
	}

	/// <summary>Advances every tween by one frame; one that reaches its time ends exactly at its target.</summary>
	internal static void Step(float deltaTime)
	{
		foreach (Tween tween in tweens.ToArray())
		{
			tween.elapsed += deltaTime;
			if (tween.elapsed < tween.time)
			{
				float eased = Ease(tween.ease, tween.elapsed / tween.time);
				float[] value = new float[tween.to.Length];
				for (int i = 0; i < value.Length; i++) value[i] = tween.from[i] + (tween.to[i] - tween.from[i]) * eased;
				tween.apply(value);
				continue;
			}
			tween.apply(tween.to);
			tweens.Remove(tween);
			if (tween.onComplete != null) tween.onComplete.DynamicInvoke(tween.onComplete.Method.GetParameters().Length == 0 ? null : new[] { tween.onCompleteParam });
		}
	}

	internal static void Clear() { tweens.Clear(); }
}
