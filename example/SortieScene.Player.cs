public static partial class SortieScene
{
    static void BuildPlayerAndHud()
    {
    }
}
