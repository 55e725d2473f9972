public static partial class SortieScene
{
    static void BuildCombat()
    {
    }
}
