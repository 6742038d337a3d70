/// <summary>
/// One call for JavaInterface.CallJavaMethed.
/// </summary>
public class JavaDataBase
{
    public JavaClassName className;

    public JavaDataBase(JavaClassName name)
    {
        className = name;
    }
}
