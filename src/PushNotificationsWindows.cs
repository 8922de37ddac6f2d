/// <summary>
/// Subclasses Pushwoosh without adding or overriding any members.
/// </summary>
public class PushNotificationsWindows : Pushwoosh
{
    
}
