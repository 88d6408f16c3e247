/// <summary>
/// Distinguishes two kinds of user account: the owner and a SinaWeibo user.
/// </summary>
public enum UserType
{
    Owner,
    SinaWeibo,
}
