// Stand-in for PUN's AuthenticationValues: the user id the client signs in with.
public class AuthenticationValues
{
    public string UserId { get; set; }
}
