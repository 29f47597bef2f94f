namespace SS
{
    // What a screen gets when it is activated.
    public class Data
    {
    }
}
