namespace ObriRen.ERP
{
    /// <summary>
    /// One key/value detail row of a filter scheme (xt_ICSchemeSub).
    /// </summary>
    public class Clsxt_ICSchemeSub
    {
        public long HInterID;
        public long HEntryID;
        public string HKey;
        public string HValue;
    }
}
