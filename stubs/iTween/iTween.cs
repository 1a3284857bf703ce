// Stand-in for iTween (the tweening library for Unity). As in iTween, each tween is a component on
// the object it moves, run by its Update on game time (Time.deltaTime) and destroyed when done;
// callbacks are called by method name on the target object's components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType {
		linear,
		easeOutExpo,
		easeOutCubic,
		easeInBack,
		easeOutBack
	}

	private static readonly List<iTween> tweens = new List<iTween>();

	private string type;
	private Hashtable args;
	private float time;
	private float delay;
	private EaseType easeType;
	private bool isLocal;
	private bool isRunning;
	private bool isStopped;
	private float runningTime;
	private Vector3 from;
	private Vector3 to;
	private float valueFrom;
	private float valueTo;

	/// <summary>
	/// Keys are taken in lower case; int and double values are taken as float.
	/// </summary>
	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) {
			object value = args[i + 1];
			if (value is int || value is double) {
				value = Convert.ToSingle(value);
			}
			hash[((string)args[i]).ToLowerInvariant()] = value;
		}
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args) {
		Launch(target, "scale", args);
	}

	/// <summary>
	/// The target takes the given scale at once and goes back to its own.
	/// </summary>
	public static void ScaleFrom(GameObject target, Hashtable args) {
		Vector3 own = target.transform.localScale;
		Vector3 given = Axes(args, "scale", own);
		target.transform.localScale = given;
		Hashtable to = (Hashtable)args.Clone();
		to.Remove("x");
		to.Remove("y");
		to.Remove("z");
		to["scale"] = own;
		Launch(target, "scale", to);
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, "move", args);
	}

	public static void ShakePosition(GameObject target, Hashtable args) {
		Launch(target, "shake", args);
	}

	public static void ValueTo(GameObject target, Hashtable args) {
		Launch(target, "value", args);
	}

	/// <summary>
	/// Stops every tween.
	/// </summary>
	public static void Stop() {
		foreach (iTween tween in tweens.ToArray()) {
			tween.Dispose();
		}
	}

	private static void Launch(GameObject target, string type, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = args;
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.easeType = args.Contains("easetype") ? ToEaseType(args["easetype"]) : EaseType.easeOutExpo;
		tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		tweens.Add(tween);
	}

	private static EaseType ToEaseType(object value) {
		if (value is string) {
			return (EaseType)Enum.Parse(typeof(EaseType), (string)value, true);
		}
		return (EaseType)value;
	}

	private void Update() {
		if (isStopped) {
			return;
		}
		if (!isRunning) {
			delay -= Time.deltaTime;
			if (delay > 0f) {
				return;
			}
			Begin();
			if (isStopped) {
				return;
			}
		}
		runningTime += Time.deltaTime;
		float percentage = time <= 0f ? 1f : Mathf.Clamp01(runningTime / time);
		Apply(percentage);
		if (percentage >= 1f) {
			Dispose();
			CallBack("oncomplete", null);
		}
	}

	private void OnDestroy() {
		tweens.Remove(this);
	}

	private void Begin() {
		isRunning = true;
		if (type != "value") {
			// A newer tween of the same kind replaces a running one, unless it asks for the same.
			foreach (iTween other in GetComponents<iTween>()) {
				if (other == this || !other.isRunning || other.isStopped || other.type != type) {
					continue;
				}
				if (SameArgs(other.args)) {
					Dispose();
					return;
				}
				other.Dispose();
			}
		}
		Transform t = transform;
		switch (type) {
		case "scale":
			from = t.localScale;
			to = Axes(args, "scale", from);
			break;
		case "move":
			from = isLocal ? t.localPosition : t.position;
			to = Axes(args, "position", from);
			break;
		case "shake":
			from = isLocal ? t.localPosition : t.position;
			to = Axes(args, "amount", Vector3.zero);
			break;
		case "value":
			valueFrom = Convert.ToSingle(args["from"]);
			valueTo = Convert.ToSingle(args["to"]);
			break;
		}
	}

	private bool SameArgs(Hashtable other) {
		if (other.Count != args.Count) {
			return false;
		}
		foreach (DictionaryEntry e in args) {
			if (!other.Contains(e.Key) || !Equals(other[e.Key], e.Value)) {
				return false;
			}
		}
		return true;
	}

	private void Apply(float percentage) {
		Transform t = transform;
		float eased = Ease(easeType, percentage);
		switch (type) {
		case "scale":
			t.localScale = from + (to - from) * eased;
			break;
		case "move":
			SetPosition(t, from + (to - from) * eased);
			break;
		case "shake":
			// Shakes around the start within the amount, less and less, and ends at the start.
			float left = 1f - percentage;
			SetPosition(t, from + new Vector3(
				UnityEngine.Random.Range(-to.x * left, to.x * left),
				UnityEngine.Random.Range(-to.y * left, to.y * left),
				UnityEngine.Random.Range(-to.z * left, to.z * left)));
			break;
		case "value":
			CallBack("onupdate", valueFrom + (valueTo - valueFrom) * eased);
			break;
		}
	}

	private void SetPosition(Transform t, Vector3 position) {
		if (isLocal) {
			t.localPosition = position;
		} else {
			t.position = position;
		}
	}

	private void Dispose() {
		isStopped = true;
		tweens.Remove(this);
		Destroy(this);
	}

	/// <summary>
	/// Calls the method named by args[name] on the components of args[name + "target"] (default:
	/// this object), the value converted to the method's parameter type.
	/// </summary>
	private void CallBack(string name, object value) {
		string method = args[name] as string;
		if (method == null) {
			return;
		}
		GameObject target = args[name + "target"] as GameObject;
		if (target == null) {
			target = gameObject;
		}
		foreach (MonoBehaviour component in target.GetComponents<MonoBehaviour>()) {
			MethodInfo m = FindMethod(component.GetType(), method);
			if (m == null) {
				continue;
			}
			ParameterInfo[] ps = m.GetParameters();
			m.Invoke(component, ps.Length == 0 ? null : new object[] { ConvertTo(value, ps[0].ParameterType) });
		}
	}

	private static MethodInfo FindMethod(Type type, string name) {
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (m.Name == name && m.GetParameters().Length <= 1) {
					return m;
				}
			}
		}
		return null;
	}

	private static object ConvertTo(object value, Type type) {
		if (value == null || type.IsInstanceOfType(value)) {
			return value;
		}
		switch (Type.GetTypeCode(type)) {
		case TypeCode.SByte:
		case TypeCode.Byte:
		case TypeCode.Int16:
		case TypeCode.UInt16:
		case TypeCode.Int32:
		case TypeCode.UInt32:
		case TypeCode.Int64:
		case TypeCode.UInt64:
			value = Math.Truncate(Convert.ToDouble(value));
			break;
		}
		return Convert.ChangeType(value, type);
	}

	/// <summary>
	/// args[vectorKey] when given, else the current vector with the axes given by "x", "y", "z".
	/// </summary>
	private static Vector3 Axes(Hashtable args, string vectorKey, Vector3 current) {
		if (args.Contains(vectorKey)) {
			return (Vector3)args[vectorKey];
		}
		if (args.Contains("x")) {
			current.x = Convert.ToSingle(args["x"]);
		}
		if (args.Contains("y")) {
			current.y = Convert.ToSingle(args["y"]);
		}
		if (args.Contains("z")) {
			current.z = Convert.ToSingle(args["z"]);
		}
		return current;
	}

	private static float Ease(EaseType ease, float t) {
		const float s = 1.70158f;
		switch (ease) {
		case EaseType.easeOutExpo:
			return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		case EaseType.easeOutCubic:
			t -= 1f;
			return t * t * t + 1f;
		case EaseType.easeInBack:
			return t * t * ((s + 1f) * t - s);
		case EaseType.easeOutBack:
			t -= 1f;
			return t * t * ((s + 1f) * t + s) + 1f;
		default:
			return t;
		}
	}
}
