/*
 * Lists four authentication schemes as enum constants; their underlying values follow declaration
 * order, starting with Bearer at 0.
 */
namespace NORDALIN
{
    public enum EcmAuthType
    {
        Bearer,
        Basic,
        Negotiate,
        OAuthImplicit
    }
}
