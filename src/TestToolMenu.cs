using UnityEngine;

/// <summary>
/// The test tool screen; UIManager only shows and hides it.
/// </summary>
public class TestToolMenu : MenuBase
{
}
