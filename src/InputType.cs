/// <summary>Where InputHelper reads the pointer from.</summary>
public enum InputType
{
    Mouse,
    Touch,
}
