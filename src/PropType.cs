/// <summary>Prop kinds; each name is the prefab name under Resources/Prop.</summary>
public enum PropType
{
    PLANK,
    LANDMINE,
    TapFallBall,
    OILBARREL,
    SIGNONLY,
    ACTIVESIGNONLY,
}
