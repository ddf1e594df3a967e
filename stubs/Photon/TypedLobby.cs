// Stand-in for PUN's TypedLobby: the lobby a room is listed in (the stand-in has only the default one).
public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();

    public string Name = "";
}
