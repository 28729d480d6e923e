// Stands in for the Godot engine: resources, textures, images read from PNG headers, shapes and packed scenes.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Godot;

public partial class Resource : GodotObject { }

public partial class ButtonGroup : Resource
{
	internal readonly List<BaseButton> Buttons = new();
}

public partial class Shape2D : Resource { }

public partial class RectangleShape2D : Shape2D
{
	public Vector2 Size { get; set; } = new(20, 20);
}

public partial class Texture2D : Resource
{
	private protected Vector2 Size;
	public Vector2 GetSize() => Size;
}

public partial class ImageTexture : Texture2D
{
	public static ImageTexture CreateFromImage(Image image) =>
		image == null ? null : new ImageTexture { Size = new(image.GetWidth(), image.GetHeight()) };
}

public partial class Image : Resource
{
	private static readonly byte[] PngSignature = [137, 80, 78, 71, 13, 10, 26, 10];
	private int _width, _height;

	public int GetWidth() => _width;
	public int GetHeight() => _height;

	/// <summary>Reads the width and height from a PNG's header; null for a missing or other file.</summary>
	public static Image LoadFromFile(string path)
	{
		var header = new byte[24];
		if (!File.Exists(path)) return null;
		using (var file = File.OpenRead(path))
		{
			if (file.Read(header) < header.Length || !header.AsSpan(0, 8).SequenceEqual(PngSignature)) return null;
		}
		return new Image
		{
			_width = BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16)),
			_height = BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20)),
		};
	}
}

/// <summary>Holds a node's type, name and [Export] values, and makes new nodes from them.</summary>
public partial class PackedScene : Resource
{
	private Type _type;
	private string _name;
	private readonly List<(PropertyInfo Property, object Value)> _values = new();

	public Error Pack(Node path)
	{
		if (path == null) return Error.InvalidParameter;
		_type = path.GetType();
		_name = path.Name;
		_values.Clear();
		foreach (var property in _type.GetProperties().Where(p => p.IsDefined(typeof(ExportAttribute)) && p.CanWrite))
		{
			_values.Add((property, property.GetValue(path)));
		}
		return Error.Ok;
	}

	public T Instantiate<T>() where T : class
	{
		if (_type == null) return null;
		var node = (Node)Activator.CreateInstance(_type);
		node.Name = _name;
		foreach (var (property, value) in _values) property.SetValue(node, value);
		return (T)(object)node;
	}
}
