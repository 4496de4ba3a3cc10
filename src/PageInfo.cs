// Pages a scroll list has asked for at each end, and the last page received.
public class PageInfo
{
    public int LastHeadPage;
    public int LastTailPage;
    public int ReceivePage;
}
