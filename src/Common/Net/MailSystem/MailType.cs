/*
 * Tells whether a mail is incoming (0) or outgoing (1).
 */
namespace Common.Net.MailSystem
{
    public enum MailType
    {
        INCOMING = 0,
        OUTGOING = 1,
    }
}
