/// <summary>
/// An internal class with only a parameterless constructor and no state.
/// </summary>
internal class MyClass
{
    public MyClass()
    {
    }
}
