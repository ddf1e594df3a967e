// Stand-in for PUN's DisconnectCause: why a connection failed or ended.
public enum DisconnectCause
{
    ExceptionOnConnect,
    Exception,
    DisconnectByServer,
    DisconnectByServerUserLimit,
    TimeoutDisconnect,
    InvalidAuthentication,
    MaxCcuReached
}
