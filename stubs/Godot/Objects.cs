// Stands in for the Godot engine: attributes, objects, names, and signals connected to callables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Godot;

[AttributeUsage(AttributeTargets.Class)] public class ToolAttribute : Attribute { }
[AttributeUsage(AttributeTargets.Class)] public class GlobalClassAttribute : Attribute { }
[AttributeUsage(AttributeTargets.Property)] public class ExportAttribute : Attribute { }
[AttributeUsage(AttributeTargets.Delegate)] public class SignalAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Property)]
public class ExportGroupAttribute : Attribute
{
	public ExportGroupAttribute(string name) { }
}

public enum Error { Ok, InvalidParameter }

public sealed class StringName
{
	private readonly string _name;
	public StringName(string name) => _name = name ?? "";
	public static implicit operator StringName(string name) => new(name);
	public static implicit operator string(StringName name) => name?._name;
	public override bool Equals(object obj) => obj is StringName other && other._name == _name;
	public override int GetHashCode() => _name.GetHashCode();
	public override string ToString() => _name;
}

/// <summary>A method of a target object named as a scene file names it, or a delegate.</summary>
public readonly record struct Callable
{
	private readonly GodotObject _target;
	private readonly string _method;
	private readonly Delegate _delegate;

	public Callable(GodotObject target, StringName method) => (_target, _method) = (target, method);
	internal Callable(Delegate @delegate) => _delegate = @delegate;

	internal void Call(object[] args)
	{
		string name = _method;
		MethodBase method = _delegate?.Method
			?? _target.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length)
			?? throw new MissingMethodException(_target.GetType().Name, _method);
		var types = method.GetParameters().Select(p => p.ParameterType).ToArray();
		// Signal arguments are converted to the handler's types, as a double reaches a float parameter.
		var values = args.Select((a, i) => a is IConvertible && types[i].IsPrimitive ? Convert.ChangeType(a, types[i]) : a).ToArray();
		method.Invoke(_delegate?.Target ?? _target, BindingFlags.DoNotWrapExceptions, null, values, null);
	}
}

public class GodotObject
{
	private readonly Dictionary<string, List<Callable>> _connections = new();

	public Error Connect(StringName signal, Callable callable, uint flags = 0)
	{
		if (!_connections.TryGetValue(signal, out var list)) _connections[signal] = list = new();
		// Godot rejects a callable already connected to the signal, but this stub adds the
		// duplicate, which then runs once more per emit.
		list.Add(callable);
		return Error.Ok;
	}

	public void Disconnect(StringName signal, Callable callable)
	{
		if (_connections.TryGetValue(signal, out var list)) list.Remove(callable);
	}

	public Error EmitSignal(StringName signal, params object[] args)
	{
		// Any signal name gives Ok here, while Godot reports an error for a signal the object does
		// not have.
		if (_connections.TryGetValue(signal, out var list))
		{
			foreach (var callable in list.ToArray()) callable.Call(args);
		}
		return Error.Ok;
	}
}
