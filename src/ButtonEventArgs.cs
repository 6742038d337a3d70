/*
 * An EventArgs subclass with a public parameterless constructor and no data of its own.
 */
using System;

public class ButtonEventArgs : EventArgs
{
    public ButtonEventArgs()
    {
    }
}
