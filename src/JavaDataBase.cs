/// <summary>
/// One call for JavaInterface.CallJavaMethed.
/// </summary>
public class JavaDataBase
{
    public JavaDataBase(JavaClassName name)
    {
    }
}
