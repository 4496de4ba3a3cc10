// Effects of the chaos tile just opened: HP recovered (percent) and clear time change (seconds).
public class LiveChaosTileEffect
{
	public int RecoverHpPercent;
	public int ClearTime;
}
