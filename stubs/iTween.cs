// Stand-in for iTween: MoveBy, RotateTo and Stop move the transform over game time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityHost;

public class iTween
{
	static readonly List<iTween> tweens = new List<iTween>();
	GameObject target;
	bool move;
	Hashtable args;
	double startAt;
	float time;
	bool pingPong;
	bool begun;
	Vector3 from;
	Vector3 to;
	float done;

	public static void MoveBy(GameObject target, Hashtable args) { Add(target, args, true); }

	public static void RotateTo(GameObject target, Hashtable args) { Add(target, args, false); }

	public static void Stop(GameObject target) { tweens.RemoveAll(t => t.target == target); }

	static void Add(GameObject target, Hashtable args, bool move)
	{
		tweens.Add(new iTween
		{
			target = target, move = move, args = args,
			startAt = Host.GameTime + Value(args, "delay", 0),
			time = Value(args, "time", 1),
			pingPong = "pingPong".Equals(args["looptype"])
		});
	}

	static float Value(Hashtable args, string key, float fallback) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback; }

	internal static void Step()
	{
		tweens.RemoveAll(t => t.target == null);
		foreach (iTween tween in tweens.ToArray())
		{
			if (Host.GameTime < tween.startAt)
				continue;
			Transform transform = tween.target.transform;
			if (!tween.begun)
			{
				tween.begun = true;
				tween.from = tween.move ? new Vector3() : transform.eulerAngles;
				tween.to = new Vector3(Value(tween.args, "x", tween.from.x), Value(tween.args, "y", tween.from.y), Value(tween.args, "z", tween.from.z));
			}
			// Progress is linear here and easetype is ignored. iTween eases by default with
			// easeOutExpo.
			float t = tween.time > 0 ? (float)(Host.GameTime - tween.startAt) / tween.time : 1;
			if (tween.pingPong)
				t = t % 2 > 1 ? 2 - t % 2 : t % 2;
			else if (t >= 1)
			{
				t = 1;
				tweens.Remove(tween);
			}
			// a move adds what it has gained since the last frame; a rotation is set
			if (tween.move)
				transform.position = transform.position + tween.to * (t - tween.done);
			else
				transform.eulerAngles = tween.from + (tween.to - tween.from) * t;
			tween.done = t;
		}
	}
}
