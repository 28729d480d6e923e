// Stands in for the Godot engine: controls, containers, labels, buttons and spin boxes.
using System;

namespace Godot;

public partial class Control : CanvasItem
{
	public void GrabFocus() => GetViewport().Focus = this;
}

public partial class Container : Control { }
public partial class VBoxContainer : Container { }
public partial class HBoxContainer : Container { }
public partial class PanelContainer : Container { }
public partial class TabContainer : Container { }

public partial class Label : Control
{
	public string Text { get; set; } = "";
}

public partial class BaseButton : Control
{
	private bool _pressed;
	private ButtonGroup _group;

	public event Action Pressed
	{
		add => Connect("pressed", new Callable(value));
		remove => Disconnect("pressed", new Callable(value));
	}

	public bool ToggleMode { get; set; }

	/// <summary>Pressing a button of a group releases the others.</summary>
	public bool ButtonPressed
	{
		get => _pressed;
		// Unlike Godot, this stub emits no toggled signal and ignores ToggleMode.
		set
		{
			_pressed = value;
			if (!value || _group == null) return;
			foreach (var button in _group.Buttons)
			{
				if (button != this) button._pressed = false;
			}
		}
	}

	public ButtonGroup ButtonGroup
	{
		get => _group;
		set
		{
			_group?.Buttons.Remove(this);
			_group = value;
			_group?.Buttons.Add(this);
		}
	}
}

public partial class Button : BaseButton { }

public partial class Range : Control
{
	private double _value;

	public double Value
	{
		get => _value;
		set
		{
			// Unlike Godot, there is no clamping to MinValue and MaxValue and no rounding to Step.
			if (_value == value) return;
			_value = value;
			EmitSignal("value_changed", value);
		}
	}
}

public partial class SpinBox : Range { }
