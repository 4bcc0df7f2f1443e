namespace LanraRen
{
    public enum RecipientOption
    {
        ALL,
        CC,
        BCC,
        NONE
    }
}
