// The example host: plays the engine's part for a script of typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Lookups with these flags reach public and private, instance and static members, plus static
	/// members inherited from base types; Invoke removes either Instance or Static depending on
	/// whether it has a target.
	/// </summary>
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
	/// <summary>
	/// Script variables are stored under their bare name, and commands refer to them as "$name". A
	/// value may be a GameObject, a Component or any plain object, and Obj, IsVar and Parse treat
	/// these kinds differently.
	/// </summary>
	static readonly Dictionary<string, object> Vars = new Dictionary<string, object>();

	public static int Main(string[] args)
	{
		// The script comes from the file named by the first argument, or from standard input
		// otherwise; the exit code is 1 when any line failed.
		var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		int failures = 0, n = 0;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			// n counts every line read, blank and "#" lines included, so the number in an error
			// message matches the script file.
			n++;
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			// The last engine exception is captured before the command runs. Any exception thrown
			// later by a frame, a coroutine or a message then shows up as a different reference
			// and is reported against this line.
			var thrown = EngineHost.LastException;
			try
			{
				Run(Split(line));
				if (EngineHost.LastException != thrown) throw new Exception("raised in a frame, a coroutine or a message: " + EngineHost.LastException.GetType() + ": " + EngineHost.LastException.Message);
			}
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Console.WriteLine("error (line " + n + "): " + e.Message);
				failures++;
			}
			// Once the application has asked to quit, the remaining script lines are not run.
			if (EngineHost.QuitRequested) { Console.WriteLine("application quit"); break; }
		}
		return failures == 0 ? 0 : 1;
	}

	static void Run(List<string> t)
	{
		switch (t[0])
		{
			case "load":
				var prefab = Resources.Load<GameObject>(t[1]) ?? throw new Exception("no prefab at Resources/" + t[1]);
				var go = UnityEngine.Object.Instantiate(prefab);
				// "load path as Name" renames the instance; without "as" it takes the prefab's
				// name, so it does not get Unity's "(Clone)" suffix.
				go.name = t.Count > 3 && t[2] == "as" ? t[3] : prefab.name;
				break;
			case "new":
				// "new A/B/C Comp1,Comp2" creates C under the existing object A/B and adds the
				// listed components. Passing false to SetParent keeps C's local position as it was
				// at creation.
				var parts = t[1].Split('/');
				var made = new GameObject(parts[^1]);
				if (parts.Length > 1) made.transform.SetParent(Obj(string.Join("/", parts[..^1])).transform, false);
				if (t.Count > 2) foreach (var c in t[2].Split(',')) made.AddComponent(Type(c));
				break;
			case "new-object":
				var ty = Type(t[2]);
				// With only a name and a type, the parameterless constructor is used, even a
				// non-public one; with more tokens, Create picks a constructor whose parameters
				// the tokens can be parsed into.
				Vars[t[1]] = t.Count == 3 ? Activator.CreateInstance(ty, true) : Create(ty, t.Skip(3).ToList());
				break;
			case "call": Print(Call(t.Skip(1).ToList())); break;
			case "static": Print(Static(t.Skip(1).ToList())); break;
			// A target that starts with "$" or has no dot is an object path followed by
			// "Component.member" (Call). Otherwise it is a dotted static path (Static), e.g.
			// "UnityEngine.Time.time".
			case "let": Vars[t[1]] = t[2][0] == '$' || !t[2].Contains('.') ? Call(t.Skip(2).ToList()) : Static(t.Skip(2).ToList()); break;
			case "set":
				// A variable holding a plain object (not a GameObject or Component) goes through
				// SetVar, so a struct changed along the way is written back into the variable.
				if (IsVar(t[1])) { SetVar(Vars[t[1].Substring(1)], t[2], t[3]); break; }
				var (owner, name) = Member(t[1], t[2]);
				Set(owner, name, t[3]);
				break;
			// Each input command is followed by one frame, so handlers see the input before the
			// next script line.
			case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(t[1], true)); EngineHost.Frame(); break;
			case "touch": EngineHost.Touch(new Vector2(F(t[1]), F(t[2]))); EngineHost.Frame(); break;
			case "click": EngineHost.Click(F(t[1]), F(t[2]), t.Count > 3 ? (int)F(t[3]) : 0); EngineHost.Frame(); break;
			case "tap": EngineHost.Tap(Obj(t[1])); break;
			case "frames": EngineHost.Frames(int.Parse(t[1], Inv)); break;
			case "seconds": EngineHost.Seconds(F(t[1])); break;
			case "dump": Console.Write(EngineHost.Dump(t.Count > 1 ? Obj(t[1]) : null)); break;
			case "echo": Console.WriteLine(string.Join(" ", t.Skip(1))); break;
			default: throw new Exception("unknown command " + t[0]);
		}
	}

	static object Call(List<string> t)
	{
		var (target, member) = Member(t[0], t[1]);
		// When the target is a MonoBehaviour it also runs any coroutine that the method returns.
		return Invoke(target.GetType(), target, member, t.Skip(2).ToList(), target as MonoBehaviour);
	}

	static object Static(List<string> t)
	{
		// A generic argument is split off first: "UnityEngine.Object.FindObjectOfType<Camera>"
		// gives the path "UnityEngine.Object.FindObjectOfType" and the type argument Camera.
		var g = t[0].Split('<', '>');
		var dot = g[0].Split('.');
		int k = dot.Length - 1;
		while (k > 1 && EngineHost.FindType(string.Join(".", dot[..k])) == null) k--;
		object obj = null; var type = Type(string.Join(".", dot[..k]));
		// Segments between the type and the last one are read as static, then instance, properties
		// or fields, e.g. "Game.Instance.Start" reads Instance before calling Start.
		foreach (var m in dot[k..^1]) { obj = Get(type, obj, m); type = obj.GetType(); }
		return Invoke(type, obj, dot[^1], t.Skip(1).ToList(), obj as MonoBehaviour, g.Length > 1 ? Type(g[1]) : null);
	}

	/// <summary>
	/// Splits on whitespace, with double quotes grouping spaces into one token and no escapes; an
	/// unclosed quote runs to the end of the line. Example: echo "a b" c gives [echo, a b, c].
	/// </summary>
	static List<string> Split(string line)
	{
		var r = new List<string>();
		int i = 0;
		while (i < line.Length)
		{
			if (char.IsWhiteSpace(line[i])) { i++; continue; }
			if (line[i] == '"')
			{
				int end = line.IndexOf('"', i + 1);
				if (end < 0) end = line.Length;
				r.Add(line.Substring(i + 1, end - i - 1));
				i = end + 1;
			}
			else
			{
				int end = i;
				while (end < line.Length && !char.IsWhiteSpace(line[end])) end++;
				r.Add(line.Substring(i, end - i));
				i = end;
			}
		}
		return r;
	}

	static float F(string s) => float.Parse(s, Inv);

	/// <summary>
	/// True only for a $-variable holding something other than a GameObject or Component. An
	/// unknown variable name throws KeyNotFoundException from the dictionary indexer.
	/// </summary>
	static bool IsVar(string path) => path[0] == '$' && !(Vars[path.Substring(1)] is GameObject || Vars[path.Substring(1)] is Component);

	/// <summary>
	/// A $-variable yields its GameObject, or the gameObject of the Component it holds; any other
	/// path is looked up in the scene and must exist.
	/// </summary>
	static GameObject Obj(string path) => path[0] == '$' ? Vars[path.Substring(1)] as GameObject ?? ((Component)Vars[path.Substring(1)]).gameObject
		: EngineHost.Find(path) ?? throw new Exception("no object " + path);

	/// <summary>
	/// "Name&lt;A,B&gt;" becomes "Name`2", with the arity taken from the comma count, and is then
	/// closed over the types A and B. Plain names try the engine's types first and then
	/// Type.GetType.
	/// </summary>
	static Type Type(string name) => name.IndexOf('<') is int i && i > 0 ? Type(name[..i] + "`" + (name.Count(c => c == ',') + 1)).MakeGenericType(name[(i + 1)..^1].Split(',').Select(Type).ToArray())
		: EngineHost.FindType(name) ?? System.Type.GetType(name) ?? throw new Exception("no type " + name);

	static (object, string) Member(string path, string compDotMember)
	{
		int i = compDotMember.LastIndexOf('.');
		if (i < 0) throw new Exception("expected <Component>.<member>, got " + compDotMember);
		if (IsVar(path))
		{
			object v = Vars[path.Substring(1)];
			var ms = VarPath(v, compDotMember);
			foreach (var m in ms[..^1]) v = Get(v.GetType(), v, m);
			return (v, ms[^1]);
		}
		var go = Obj(path);
		var cname = compDotMember.Substring(0, i);
		// Because ?? binds tighter than ?:, the missing-component error applies only to the
		// GetComponent branch; the name "GameObject" picks the object itself.
		object target = cname == "GameObject" ? go : (object)go.GetComponent(Type(cname)) ?? throw new Exception(path + " has no " + cname);
		return (target, compDotMember.Substring(i + 1));
	}

	// `$var Type.A.B.c`: the members after the var's type name (or only the last one); structs on the way are written back by set.
	static string[] VarPath(object v, string s)
	{
		var d = s.Split('.');
		// Example: for a variable of type Foo, "Foo.pos.x" gives [pos, x]. "Bar.x", or "Foo" as
		// the last segment, gives only the last segment.
		int k = Array.FindLastIndex(d, x => x == v.GetType().Name.Split('`')[0]);
		return k >= 0 && k < d.Length - 1 ? d[(k + 1)..] : d[^1..];
	}

	static void SetVar(object v, string s, string value)
	{
		var ms = VarPath(v, s);
		// chain[0] is the variable's value and each later entry is the member read from the entry
		// before it, so chain[j] came from the member name ms[j-1].
		var chain = new List<object> { v };
		foreach (var m in ms[..^1]) chain.Add(Get(chain[^1].GetType(), chain[^1], m));
		Set(chain[^1], ms[^1], value);
		// Reading a struct member returns a boxed copy, so after the leaf is set, each value-type
		// link is written back into its parent. Example: for "$t Foo.pos.x" with a Vector3 pos, x
		// is set on the copy, and that copy is then assigned back to t.pos.
		for (int j = chain.Count - 1; j > 0 && chain[j].GetType().IsValueType; j--) Set(chain[j - 1], ms[j - 1], null, chain[j]);
	}

	static object Get(Type type, object obj, string name)
	{
		// A property is preferred over a field of the same name.
		var p = type.GetProperty(name, Any);
		if (p != null) return p.GetValue(obj);
		var f = type.GetField(name, Any) ?? throw new Exception(type.Name + " has no " + name);
		return f.GetValue(obj);
	}

	static object Invoke(Type type, object target, string name, List<string> args, MonoBehaviour runner, Type targ = null)
	{
		var flags = Any & ~(target == null ? BindingFlags.Instance : BindingFlags.Static);
		// Generic method definitions are considered only when a type argument was given, and are
		// closed with it.
		var methods = type.GetMethods(flags).Where(m => m.Name == name && m.IsGenericMethodDefinition == (targ != null)).Select(m => targ != null ? m.MakeGenericMethod(targ) : m).ToList();
		// A name with no matching method and no arguments is read as a property or field; a null
		// result becomes the string "null" so that Print shows it.
		if (methods.Count == 0 && args.Count == 0) return Get(type, target, name) ?? "null";
		if (methods.Count == 0) throw new Exception(type.Name + " has no method " + name);
		var m = (MethodInfo)Pick(methods, args, out var values) ?? throw new Exception(type.Name + "." + name + " takes no " + args.Count + " arguments");
		var r = m.Invoke(target, values);
		// Invoke writes out-parameter results back into values, so they are printed from there.
		foreach (var p in m.GetParameters().Where(p => p.IsOut)) { Console.Write("out " + p.Name + " "); Print(values[p.Position]); }
		// A returned IEnumerator is started as a coroutine on the runner, and the result is null
		// so nothing is printed.
		if (r is IEnumerator e && runner != null) { runner.StartCoroutine(e); return null; }
		return m.ReturnType == typeof(void) ? null : r ?? "null";
	}

	static object Create(Type type, List<string> args) =>
		((ConstructorInfo)Pick(type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance), args, out var values) ?? throw new Exception(type.Name + " has no constructor for " + args.Count + " arguments")).Invoke(values);

	/// <summary>
	/// Candidates are those whose parameter count equals the argument count, or is larger with only
	/// optional extras; these are filled from their defaults. Candidates with fewer filled-in
	/// defaults come first (100 per default), and then those with fewer string/object (2) or enum
	/// (1) parameters. The first whose arguments all parse wins. Example: for "3", f(int) scores 0
	/// and is tried before f(string), which scores 2; "abc" fails on int and falls through to
	/// f(string). If nothing parses, the last parse error is rethrown; if no count fits, null is
	/// returned.
	/// </summary>
	static MethodBase Pick(IEnumerable<MethodBase> methods, List<string> args, out object[] values)
	{
		object[] vals = null;
		Exception err = null;
		var m = methods.Where(x => x.GetParameters().Length == args.Count || x.GetParameters().Length > args.Count && x.GetParameters().Skip(args.Count).All(p => p.IsOptional))
			.OrderBy(x => (x.GetParameters().Length - args.Count) * 100 + x.GetParameters().Sum(p => p.ParameterType == typeof(string) || p.ParameterType == typeof(object) ? 2 : p.ParameterType.IsEnum ? 1 : 0))
			.FirstOrDefault(x =>
			{
				try { vals = x.GetParameters().Select((p, k) => k < args.Count ? Parse(args[k], p.ParameterType) : p.DefaultValue).ToArray(); return true; }
				catch (Exception e) { err = e; return false; }
			});
		if (m == null && err != null) throw err;
		values = vals;
		return m;
	}

	/// <summary>
	/// Base types are walked with DeclaredOnly so that private members declared in a base class are
	/// found too. A non-null raw value is stored as it is, without parsing; SetVar uses this for
	/// write-back.
	/// </summary>
	static void Set(object target, string name, string value, object raw = null)
	{
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var p = t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
			if (p != null && p.CanWrite) { p.SetValue(target, raw ?? Parse(value, p.PropertyType)); return; }
			var f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, raw ?? Parse(value, f.FieldType)); return; }
		}
		throw new Exception(target.GetType().Name + " has no " + name);
	}

	static object Parse(string s, Type type)
	{
		// ref and out parameters are parsed as their element type.
		if (type.IsByRef) type = type.GetElementType();
		// A known $-variable is passed as it is, but only if it fits the target type.
		if (s.StartsWith("$") && Vars.TryGetValue(s.Substring(1), out var v))
			return v == null || type.IsInstanceOfType(v) ? v : throw new Exception(s + " is no " + type.Name);
		if (s == "null" && !type.IsValueType) return null;
		// The word "log" turns into a delegate of the wanted type that prints its arguments
		// through Callback.
		if (s == "log" && typeof(Delegate).IsAssignableFrom(type)) return Log(type);
		if (type == typeof(DateTime)) return DateTime.Parse(s, Inv);
		if (type == typeof(string) || type == typeof(object)) return s;
		if (type.IsEnum) return Enum.Parse(type, s, true);
		if (type.IsArray)
		{
			var items = s.Split(',');
			var arr = Array.CreateInstance(type.GetElementType(), items.Length);
			for (int j = 0; j < items.Length; j++) arr.SetValue(Parse(items[j], type.GetElementType()), j);
			return arr;
		}
		if (type == typeof(bool)) return bool.Parse(s);
		if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(s, type, Inv);
		// Vector and color text is comma-separated floats; a part that fails to parse counts as 0.
		// A missing z is 0 and a missing alpha is 1.
		var n = s.Split(',').Select(x => float.TryParse(x, NumberStyles.Float, Inv, out var v) ? v : 0).ToArray();
		if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
		if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
		if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
		// Since && binds tighter than ||, a plain UnityEngine.Object with a ":" in its text skips
		// the scene lookup and is loaded from Resources, e.g. "res:Materials/Red".
		if (type == typeof(GameObject) || type == typeof(UnityEngine.Object) && !s.Contains(':')) return Obj(s);
		if (typeof(Component).IsAssignableFrom(type)) return Obj(s).GetComponent(type) ?? throw new Exception(s + " has no " + type.Name);
		if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return Resources.Load(s.Replace("res:", ""), type) ?? throw new Exception("no resource " + s);
		throw new Exception("cannot read " + s + " as " + type.Name);
	}

	static Delegate Log(Type type)
	{
		// The delegate type's Invoke signature supplies the parameter and return types of the
		// lambda that is built.
		var inv = type.GetMethod("Invoke");
		var ps = inv.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
		Expression call = Expression.Call(typeof(Program).GetMethod(nameof(Callback), Any), Expression.Constant(inv.ReturnType),
			Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
		// Callback's object result is converted to the delegate's return type, except when the
		// return type is void.
		return Expression.Lambda(type, inv.ReturnType == typeof(void) ? call : Expression.Convert(call, inv.ReturnType), ps).Compile();
	}

	static object Callback(Type ret, object[] args)
	{
		Console.WriteLine("-> callback(" + string.Join(", ", args.Select(Brief)) + ")");
		// Callback answers true for bool, the default value for other value types, and null for
		// reference types and void.
		return ret == typeof(bool) ? true : ret.IsValueType && ret != typeof(void) ? Activator.CreateInstance(ret) : null;
	}

	/// <summary>
	/// Value types, and types that override ToString, are printed through Convert.ToString with the
	/// invariant culture. Other objects are shown as {name=value, ...} over their public fields and
	/// non-indexed properties.
	/// </summary>
	static string Brief(object a) => a == null ? "null" : a is ValueType || a.GetType().GetMethod("ToString", System.Type.EmptyTypes).DeclaringType != typeof(object) ? Convert.ToString(a, Inv)
		: "{" + string.Join(", ", a.GetType().GetFields().Select(f => f.Name + "=" + (f.GetValue(a) ?? "null"))
			.Concat(a.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + (p.GetValue(a) ?? "null")))) + "}";

	static void Print(object r)
	{
		if (r == null) return;
		// Any enumerable except a string is printed as a bracketed list of its items.
		if (r is IEnumerable list && !(r is string)) r = "[" + string.Join(", ", list.Cast<object>()) + "]";
		// Floats are printed with at most three decimals; a destroyed Unity object fails Unity's
		// bool test and prints as "null".
		Console.WriteLine("-> " + (r is float f ? f.ToString("0.###", Inv) : r is UnityEngine.Object o && !o ? "null" : r));
	}
}
