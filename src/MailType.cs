namespace LanraRen
{
    public enum MailType
    {
        AM,
        EIDAS,
        ALL
    }
}
