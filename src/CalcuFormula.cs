/// <summary>
/// Declares no members of its own, so it offers only what Singleton&lt;CalcuFormula&gt; supplies.
/// </summary>
public class CalcuFormula : Singleton<CalcuFormula>
{
}
