/// <summary>
/// Mail box tabs; the value is the mail type sent with the mail list request.
/// </summary>
public enum MailType
{
    System = 0,
    Personal = 1,
    Events = 2,
    SpecialOffer = 3,
    TestSpecialOffer = 4
}
